/*
 * Shows the game-over panel by sliding it from its editor position to the local origin while an
 * overlay fades to alpha 0.9, and reverses both on hide. Back and replay close it and broadcast
 * "LoadScene" with "menu", or "Restart". The move button plays a NEXT_SCENE rewarded video. When
 * "RVF" reports that video type, it waits a second, saves progress, closes and broadcasts
 * "NextScene", so the player skips the level. Animations and the wait use scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class PanelGameOver : MonoBehaviour 
{
	public delegate void Callback();
	private Transform m_panel;			// Hien thi panel game over
	
	private Button m_bt_back;			// Nút back level menu
	private Button m_bt_replay;			// Nút replay lại level này
	private Button m_bt_move;			// Nút xem video để qua level
	private Image m_img_fade;			// Fade

	/// <summary>
	/// Overwritten in Awake with the panel's starting local position, which becomes the off-screen
	/// spot it slides from and back to.
	/// </summary>
	private Vector3 m_hide_position = new Vector3(0, 0, 0);

	public void ShowPanel()
	{
		m_panel.gameObject.SetActive (true);

		// Active buttons
		m_bt_back.interactable = true;
		m_bt_replay.interactable = true;
		if (Singleton<AppodealManager>.Instance.IsLoadedRewardedVideo ()) 
		{
			m_bt_move.interactable = true;
		} 
		else 
		{
			m_bt_move.interactable = false;
		}

		// check ban rewarded video button
		if (Singleton<CommonStateGame>.Instance.isBanRewardedVideo ()) 
		{
			// When rewarded videos are banned, the button object is deactivated, not just made
			// non-interactable.
			m_bt_move.gameObject.SetActive (false);
		}

		// Chay hieu ung
		StartCoroutine(MovePanel(m_panel, m_hide_position, new Vector3(0, 0, 0)));
		StartCoroutine(ShowFade());
	}
	
	public void HidePanel()
	{
		// Active buttons
		m_bt_back.interactable = false;
		m_bt_replay.interactable = false;
		// All three buttons are off before the half-second slide-out starts, so clicks during the
		// animation do nothing.
		m_bt_move.interactable = false;

		// Chay hieu ung
		StartCoroutine(MovePanel(m_panel, new Vector3(0, 0, 0), m_hide_position, delegate {
			m_panel.gameObject.SetActive(false);
		}));
		StartCoroutine(HideFade());
	}

	private void Awake()
	{
        // Lay dia chi
		m_panel = transform.Find ("Panel");
		// Read before the panel is deactivated, so the editor placement defines the hidden
		// position.
		m_hide_position = m_panel.localPosition;
		
		m_bt_back = transform.Find ("Panel/ButtonBack").GetComponent<Button>();
		m_bt_replay = transform.Find ("Panel/ButtonReplay").GetComponent<Button>();
		m_bt_move = transform.Find ("Panel/ButtonMove").GetComponent<Button>();

		m_img_fade = transform.Find("Fade").GetComponent<Image>();

        // Thêm event cho nút
		m_bt_back.onClick.AddListener (delegate {
			HidePanel();
			// Run Event
			Messenger<string>.Broadcast ("LoadScene", "menu");
		});
		m_bt_replay.onClick.AddListener (delegate {
			HidePanel();
			// Run Event
			Messenger.Broadcast ("Restart");
		});
		m_bt_move.onClick.AddListener (delegate {
			if (Singleton<AppodealManager>.Instance.IsLoadedRewardedVideo())
			{
				Singleton<AppodealManager>.Instance.showRewardedVideo(AppodealManager.TypeRewarded.NEXT_SCENE);
			}
		});
		
		// Hidden until LevelManager calls ShowPanel.
		m_panel.gameObject.SetActive (false);
		m_img_fade.enabled = false;
	}

	private void OnEnable()
	{
		Messenger<int,string, AppodealManager.TypeRewarded>.AddListener ("RVF", RewardedVideoFinished);
	}
	
	private void OnDisable()
	{
		Messenger<int,string, AppodealManager.TypeRewarded>.RemoveListener ("RVF", RewardedVideoFinished);
	}

	private IEnumerator MovePanel(Transform panel, Vector3 pos_start, Vector3 pos_move, Callback callback = null)
	{
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) 
		{
			ElapsedTime += Time.deltaTime;
			panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
			yield return null;
		}
		
		if(callback != null)
		{
			callback();
		}
	}

	private IEnumerator ShowFade() 
	{
		m_img_fade.enabled = true;
		
		Color colorStart = m_img_fade.color;
		colorStart.a = 0;
		Color colorEnd = m_img_fade.color;
		colorEnd.a = 0.9f;
		
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) 
		{
			ElapsedTime += Time.deltaTime;
			m_img_fade.color = Color.Lerp (colorStart, colorEnd, (ElapsedTime / TotalTime));
			yield return null;
		}
	}
	
	private IEnumerator HideFade()
	{
		m_img_fade.enabled = true;
		
		Color colorStart = m_img_fade.color;
		colorStart.a = 0.9f;
		Color colorEnd = m_img_fade.color;
		colorEnd.a = 0;
		
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) 
		{
			ElapsedTime += Time.deltaTime;
			m_img_fade.color = Color.Lerp (colorStart, colorEnd, (ElapsedTime / TotalTime));
			yield return null;
		}
		
		m_img_fade.enabled = false;
	}

	private void RewardedVideoFinished(int amount, string name, AppodealManager.TypeRewarded type)
	{
		// Other reward types go to other listeners of the same message and are ignored here.
		if (type != AppodealManager.TypeRewarded.NEXT_SCENE) 
		{
			return;
		}
		StartCoroutine (CoroutineRewardedVideoFinished ());       
	}

	private IEnumerator CoroutineRewardedVideoFinished()
	{
		yield return new WaitForSeconds (1.0f);

		// SaveProgress must come before NextScene, because LevelManager.NextScene increments the
		// level number that SaveProgress compares. On level 4 with progress 4 this order stores 5;
		// the reverse would compare 5 with 4 and save nothing.
		Messenger.Broadcast ("SaveProgress");

		HidePanel ();
		Messenger.Broadcast ("NextScene");
	}
}

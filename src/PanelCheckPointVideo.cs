/*
 * Shows a checkpoint offer when a CheckPoint is broadcast as "ShowPanelChP", and pauses the game
 * by setting timeScale to 0 while the panel slides in and an overlay fades up. The back button
 * just closes it. The move button starts a TAKE_CHECKPOINT rewarded video when one is loaded, then
 * also closes it. The reward arrives later as an "RVF" message, and only then is Take called on
 * the checkpoint remembered from the last offer. All animations run on unscaled time so they still
 * play while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class PanelCheckPointVideo : MonoBehaviour 
{
	public delegate void Callback_v2();

	private Button m_button_back;
	private Button m_button_move;

	private Image m_img_fade;		// Fade
	private Transform m_panel;			// Hien thi panel checkpoint

	private CheckPoint m_curr_checkpoint;

	public float m_alpha_fade = 1f;
	/// <summary>
	/// The panel enters from x = 2000 and leaves to x = -2000, so it slides across from right to
	/// left.
	/// </summary>
	private Vector3 m_hide_position = new Vector3(-2000, 0, 0);
	private Vector3 m_start_position = new Vector3(2000, 0, 0);

	private void Awake()
	{
        // Lay dia chi
		m_button_back = transform.Find ("Panel/ButtonBack").GetComponent<Button>();
		m_button_move = transform.Find ("Panel/ButtonMove").GetComponent<Button>();
		m_img_fade = transform.Find ("Fade").GetComponent<Image>();
		m_panel = transform.Find ("Panel");

        // An panel
		m_img_fade.gameObject.SetActive (false);
		m_panel.gameObject.SetActive (false);

        // Thêm event cho nút
		m_button_back.onClick.AddListener (delegate {
			if (m_panel.gameObject.activeSelf) 
			{
				HidePanel ();		
			}
		});
		//next
		m_button_move.onClick.AddListener (delegate {
			if (Singleton<AppodealManager>.Instance.IsLoadedRewardedVideo ()) 
			{
				Singleton<AppodealManager>.Instance.showRewardedVideo (AppodealManager.TypeRewarded.TAKE_CHECKPOINT);
			}
			// Closes whether or not a video started; any reward comes back later through
			// RewardedVideoFinished.
			HidePanel();
		});
	}

	private void OnEnable()
	{
		Messenger<CheckPoint>.AddListener ("ShowPanelChP", CheckPointCall);
		Messenger<int,string, AppodealManager.TypeRewarded>.AddListener ("RVF", RewardedVideoFinished);	
	}

	private void OnDisable()
	{
		Messenger<CheckPoint>.RemoveListener ("ShowPanelChP", CheckPointCall);
		Messenger<int,string, AppodealManager.TypeRewarded>.RemoveListener ("RVF", RewardedVideoFinished);	
	}

	private void RewardedVideoFinished(int amount, string name, AppodealManager.TypeRewarded type)
	{
		if (type != AppodealManager.TypeRewarded.TAKE_CHECKPOINT) 
		{
			return;
		}
		// m_curr_checkpoint is kept after the panel closes, so a reward that arrives later still
		// reaches the checkpoint that was offered.
		if (m_curr_checkpoint != null) 
		{
			m_curr_checkpoint.Take ();
		}
	}
		
	private void CheckPointCall(CheckPoint chp)
	{
		// While the panel is open, further checkpoints are ignored and the first one offered stays
		// current.
		if (m_panel.gameObject.activeSelf)
			return;
		m_curr_checkpoint = chp;
		ShowPanel ();
	}

	public void ShowPanel()
	{
		//stop game
		Time.timeScale = 0;

		//disable button if video not available
		if (!Singleton<AppodealManager>.Instance.IsLoadedRewardedVideo()) 
		{
			// Availability is checked once per showing; the click handler checks again before
			// playing.
			m_button_move.interactable = false;
		} 
		else 
		{
			m_button_move.interactable = true;
		}

		StartCoroutine (ShowFade ());

		// Hien thi panel
		m_panel.gameObject.SetActive(true);
		StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));

	}

	public void HidePanel()
	{
		//start game
		Time.timeScale = 1;

		// timeScale is restored at once, before the slide-out finishes. HideFade deactivates the
		// fade object when it ends, and ShowFade reactivates it.
		StartCoroutine (HideFade ());

		// An panel
		StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, delegate {
			m_panel.gameObject.SetActive(false);
		}));
	}

	// con routine
	private IEnumerator ShowFade() 
	{
		// Hien fade
		m_img_fade.gameObject.SetActive(true);
		
		m_img_fade.enabled = true;
		
		Color colorStart = m_img_fade.color;
		colorStart.a = 0;
		Color colorEnd = m_img_fade.color;
		colorEnd.a = m_alpha_fade;
		
		float ElapsedTime = 0.0f;
		float TotalTime = .5f;
		while (ElapsedTime < TotalTime) 
		{
			// Unscaled time matters here: with timeScale 0, Time.deltaTime would stay 0 and the
			// fade would never end. Color.Lerp clamps the fraction, so a last frame past 0.5
			// seconds lands exactly on colorEnd.
			ElapsedTime += Time.unscaledDeltaTime;
			m_img_fade.color = Color.Lerp (colorStart, colorEnd, (ElapsedTime / TotalTime));
			yield return null;
		}
	}
	
	private IEnumerator HideFade()
	{
		m_img_fade.enabled = true;
		
		Color colorStart = m_img_fade.color;
		colorStart.a = m_alpha_fade;
		Color colorEnd = m_img_fade.color;
		colorEnd.a = 0;

		float ElapsedTime = 0.0f;
		float TotalTime = .5f;
		while (ElapsedTime < TotalTime) 
		{
			ElapsedTime += Time.unscaledDeltaTime;
			m_img_fade.color = Color.Lerp (colorStart, colorEnd, (ElapsedTime / TotalTime));
			yield return null;
		}
		
		m_img_fade.enabled = false;
		m_img_fade.gameObject.SetActive(false);
	}

	private IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null)
	{
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) 
		{
			ElapsedTime += Time.unscaledDeltaTime;
			panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
			yield return null;
		}
		
		if(callback != null)
		{
			callback();
		}
	}
}

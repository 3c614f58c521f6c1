/*
 * Shows the level-complete panel with the same slide-and-fade effect as the game-over panel, and
 * LevelManager opens it when a level finishes. Back and replay close it and broadcast "LoadScene"
 * with "menu", or "Restart". Next closes it and broadcasts "NextScene", except when
 * CommonStateGame.isBan() is true and PanelCollectStar rejects the stars collected so far. In that
 * case it opens that panel with the count still needed and stays open. Buttons are wired and the
 * panel hidden in Start, not Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class PanelLevelComplete : MonoBehaviour 
{
	public delegate void Callback();

	private Transform m_panel;			// Hien thi panel level complete
	
	private Button m_bt_back;			// Nút back level menu
	private Button m_bt_replay;			// Nút replay lại level này
	private Button m_bt_next;			// Nút dan toi level ke tiep
	
	private Image m_img_fade;			// Fade
	private PanelCollectStar m_panel_collect_star;

	private Vector3 m_hide_position = new Vector3(0, 0, 0);
	
	public void ShowPanel()
	{
		m_panel.gameObject.SetActive(true);

		// Active buttons
		m_bt_back.interactable = true;
		m_bt_replay.interactable = true;
		m_bt_next.interactable = true;
		
		// Chay hieu ung
		StartCoroutine(MovePanel(m_panel, m_hide_position, new Vector3(0, 0, 0)));
		StartCoroutine(ShowFade());
	}
	
	public void HidePanel()
	{
		// Active buttons
		m_bt_back.interactable = false;
		m_bt_replay.interactable = false;
		m_bt_next.interactable = false;
		
		// Chay hieu ung
		StartCoroutine(MovePanel(m_panel, new Vector3(0, 0, 0), m_hide_position, delegate {
			m_panel.gameObject.SetActive(false);
		}));
		StartCoroutine(HideFade());
	}

	private void Awake()
	{
        // Lay dia chi
		m_panel_collect_star = transform.parent.Find ("PanelCollectStar").GetComponent<PanelCollectStar>();
		m_panel = transform.Find ("Panel");
		// Captured in Awake before Start deactivates the panel; this starting spot is where it
		// slides from and back to.
		m_hide_position = m_panel.localPosition;

		m_bt_back = transform.Find ("Panel/ButtonBack").GetComponent<Button>();
		m_bt_replay = transform.Find ("Panel/ButtonReplay").GetComponent<Button>();
		m_bt_next = transform.Find ("Panel/ButtonNext").GetComponent<Button>();
		
		m_img_fade = transform.Find("Fade").GetComponent<Image>();
	}

	private void Start()
	{
        // Thêm event cho nút
        /*
         * 1. Back level menu
         * 2. Nut next level
         * 3. Replay fail fase
         */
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

		m_bt_next.onClick.AddListener (delegate {
			if(Singleton<CommonStateGame>.Instance.isBan()){
				//thu thap star
				int currLevel =  Singleton<CommonStateGame>.Instance.CurrLevel;
				int sumOfStarCollected = 0;
				string key = "StarLevel";
				for(int i=1;i<= currLevel;i++){
					if(PlayerPrefs.HasKey(key+i.ToString())){
						int starI = PlayerPrefs.GetInt(key+i.ToString());
						sumOfStarCollected += starI;
					}
				}
				int starNeedToCollect;
				if(!m_panel_collect_star.CheckCollectStar(sumOfStarCollected,currLevel*3, out starNeedToCollect)){
					m_panel_collect_star.ShowPanel(starNeedToCollect);
				    // Returning here leaves this panel open and does not advance.
				    return;				
				}
			}
			HidePanel();
			Messenger.Broadcast ("NextScene");
		});
		
		m_panel.gameObject.SetActive (false);
		m_img_fade.enabled = false;
	}

	private IEnumerator MovePanel(Transform panel, Vector3 pos_start, Vector3 pos_move, Callback callback = null)
	{
		float ElapsedTime = 0.0f;
		float TotalTime = 0.5f;
		while (ElapsedTime < TotalTime) 
		{
			// Scaled time, so the slide stalls if timeScale is 0. Vector3.Lerp clamps the fraction
			// past 1, ending exactly at pos_move.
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
		// The overlay tops out at alpha 0.9 rather than fully opaque, and HideFade starts from the
		// same 0.9.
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
}

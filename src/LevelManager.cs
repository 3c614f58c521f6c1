/*
 * Runs a level scene: it finds its UI panels, derives the level number from the scene name and
 * answers Messenger events for finishing, dying, loading and advancing. Finishing saves progress,
 * reports analytics and achievements at set levels, and shows the complete panel. On death it
 * waits, may show an interstitial ad, then shows the game-over panel. Every scene change goes
 * through FadeImage, so the screen fades to black before SceneManager loads the next scene.
 * Handlers are added in OnEnable and removed in OnDisable under the same names the panels
 * broadcast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text.RegularExpressions;

public class LevelManager : MonoBehaviour 
{
	private PanelLevelComplete m_panel_level_complete;
	private PanelGameOver m_panel_game_over;
	private PanelPause m_panel_pause;
	private FadeImage m_fade_image;

    private string m_level_name;
    private int m_curr_number_level;

	private Button m_button_pause;

	private void Awake () 
	{
        m_panel_level_complete = transform.Find("Canvas/PanelLevelComplete").GetComponent<PanelLevelComplete>();
        m_panel_game_over = transform.Find("Canvas/PanelGameOver").GetComponent<PanelGameOver>();
        m_panel_pause = transform.Find("Canvas/PanelPause").GetComponent<PanelPause>();
        m_fade_image = transform.Find("Canvas/FadeImage").GetComponent<FadeImage>();
		m_button_pause = transform.Find ("Canvas/ButtonPause").GetComponent<Button> ();

        Scene scene = SceneManager.GetActiveScene();
        m_level_name = scene.name;
        // Strips every run of non-digits and parses the rest, so "Level_12" gives 12; the scene
        // name must contain digits or the conversion throws. The number is shared through
        // CommonStateGame so PanelLevelComplete can read it.
        m_curr_number_level = System.Convert.ToInt32(Regex.Replace(m_level_name, @"[^\d]+", string.Empty));
		//lưu lại level hiện tại
		Singleton<CommonStateGame>.Instance.CurrLevel = m_curr_number_level;
	}

	private void Start()
	{
		m_fade_image.Black ();
		// Black first makes the overlay opaque, so the fade-out reveals the scene from black.
		m_fade_image.SetFade (false);
		m_button_pause.onClick.AddListener (delegate 
			{
				m_panel_pause.ShowPanel ();
			});

		Singleton<SoundManager>.Instance.PlayMusic ("Music_3", true);
	}

	private void OnEnable()
	{
		Messenger.AddListener ("Finish", FinishLevel);
		Messenger<string>.AddListener ("LoadScene", LoadLevel);
		Messenger.AddListener ("NextScene", NextScene);
		Messenger.AddListener ("DestroyPlayer", DestroyPlayer);
		Messenger.AddListener ("Restart", Restart);
        Messenger.AddListener("SaveProgress", SaveProgress);
    }

	private void OnDisable()
	{
        Messenger.RemoveListener ("Finish", FinishLevel);
		Messenger<string>.RemoveListener ("LoadScene", LoadLevel);
		Messenger.RemoveListener ("NextScene", NextScene);
		Messenger.RemoveListener ("DestroyPlayer", DestroyPlayer);
		Messenger.RemoveListener ("Restart", Restart);
        Messenger.RemoveListener("SaveProgress", SaveProgress);
    }

    private void SaveProgress()
    {
        // Lay progress
        int progress = 1;
        if (PlayerPrefs.HasKey("Progress"))
        {
            progress = PlayerPrefs.GetInt("Progress");
        }
        // Check
        if (m_curr_number_level == progress)
        {
            // Reached only when the cleared level equals the stored progress, which is 1 if none
            // is saved. Clearing level 4 with progress 4 stores 5, while replaying level 3 changes
            // nothing.
            Singleton<GPS_manager>.Instance.SetScore(m_curr_number_level, "YOUR_LEADERBOARD_ID");
            // Luu progress
            PlayerPrefs.SetInt("Progress", m_curr_number_level + 1);
            PlayerPrefs.Save();
        }
    }

	// XỬ LÝ SỰ KIỆN
	//------------------------------------------------------
	private void FinishLevel()
	{
        // Save progress
        SaveProgress();
		// unity analytic - custom events
		 switch(m_curr_number_level)
        {
			// Only milestone levels report. Levels 1, 5, 10, 20 and 28 send an analytics event,
			// and 5, 10, 15, 20 and 28 unlock an achievement; other levels go straight to the
			// panel.
			case(1):
				Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.Lv1);
			break;
			case(5):
            	Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.Lv5);
				Singleton<GPS_manager>.Instance.getTheAchiv("YOUR_ACHIEVEMENT_ID_LEVEL_5");
			break;

			case(10):
            	Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.Lv10);
				Singleton<GPS_manager>.Instance.getTheAchiv("YOUR_ACHIEVEMENT_ID_LEVEL_10");
			break;
			case(15):
				Singleton<GPS_manager>.Instance.getTheAchiv("YOUR_ACHIEVEMENT_ID_LEVEL_15");
			break;
			case(20):
            	Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.Lv20);
				Singleton<GPS_manager>.Instance.getTheAchiv("YOUR_ACHIEVEMENT_ID_LEVEL_20");
			break;
			case(28):
            	Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.Lv28);
				Singleton<GPS_manager>.Instance.getTheAchiv("YOUR_ACHIEVEMENT_ID_LEVEL_28");
			break;
        }
        // Panel Complete
        m_panel_level_complete.ShowPanel();
	}

	private void LoadLevel(string name)
	{
		// The scene loads only after the one-second fade to black finishes.
		m_fade_image.SetFade (true, delegate {
			SceneManager.LoadScene (name);
		});
	}

	private void NextScene()
	{
		// Check scene tiep theo
		string nameNext = "Level_" + (++m_curr_number_level);
		// The field is incremented before the lookup, so from level 6 this checks "Level_7". A
		// negative build index means no such scene is in the build, and the menu loads instead.
		if ( 0 <= SceneUtility.GetBuildIndexByScenePath(nameNext))
		{
			m_fade_image.SetFade (true, delegate {
				SceneManager.LoadScene (nameNext);
			});
		} else
		{
			m_fade_image.SetFade (true, delegate {
				SceneManager.LoadScene ("menu");
			});
		}
	}

	private void DestroyPlayer()
	{
		StartCoroutine (CoroutineDestroyPlayer ());
        // unity analytic - custom events
        Singleton<unity_analytics>.Instance.CustomEvent(unity_analytics.EventName.Death);
    }

	private IEnumerator CoroutineDestroyPlayer()
	{
		// Both waits use scaled time. The game-over panel appears one second after death, or 0.2
		// seconds later still when an interstitial is shown.
		yield return new WaitForSeconds (1.0f);
		//show Interstial Video

		if (Singleton<AppodealManager>.Instance.isLoadedInterstitial ()
			&& Singleton<AppodealManager>.Instance.isCanShowInterstitial ()) {
			Singleton<AppodealManager>.Instance.showInterstitial ();
			yield return new WaitForSeconds (0.2f);
		}
		m_panel_game_over.ShowPanel ();
	}

	private void Restart()
	{
	}
}

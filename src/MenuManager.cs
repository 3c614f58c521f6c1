/*
 * Wires the main menu's buttons to its level-selection and settings panels, and to the achievement
 * and leaderboard calls on the GPS_manager singleton. A level picked in the selection panel fades
 * the screen to black and loads that scene once the fade ends, while the menu itself opens by
 * fading in from black.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    private PanelSelectLevel m_panel_select_level;
    private PanelSettings m_panel_settings;
    private FadeImage m_fade_image;

    private void Awake()
    {
        m_panel_select_level = transform.Find("Canvas/PanelSelectLevel").GetComponent<PanelSelectLevel>();
        m_panel_settings = transform.Find("Canvas/PanelSettings").GetComponent<PanelSettings>();
        m_fade_image = transform.Find("Canvas/FadeImage").GetComponent<FadeImage>();

        transform.Find("Canvas/ButtonPlay").GetComponent<Button>().onClick.AddListener(m_panel_select_level.ShowPanel);
        transform.Find("Canvas/ButtonSettings").GetComponent<Button>().onClick.AddListener(m_panel_settings.ShowPanel);
        transform.Find("Canvas/ButtonAchievement").GetComponent<Button>().onClick.AddListener(delegate
        {
            Singleton<GPS_manager>.Instance.ShowAchievement();
        });
        transform.Find("Canvas/ButtonLeaderboard").GetComponent<Button>().onClick.AddListener(delegate
        {
            Singleton<GPS_manager>.Instance.ShowLeaderboard();
        });

        // Subscribed in Awake; LoadLevel only starts the fade, and the scene named by the panel
        // loads in the fade's callback.
        m_panel_select_level.OnLoadLevel += LoadLevel;
    }

    private void Start()
    {
        // Starts fully opaque, then fades out, as each level opens.
        m_fade_image.Black();
        m_fade_image.SetFade(false);
    }

    private void LoadLevel(string name)
    {
        m_fade_image.SetFade(true, delegate
        {
            SceneManager.LoadScene(name);
        });
    }
}

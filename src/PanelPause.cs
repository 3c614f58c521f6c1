/*
 * Shows a pause panel that freezes the game by setting Time.timeScale to 0, slides the panel from
 * its scene position to the origin and fades an overlay in, then reverses both on hide. Back,
 * replay and play each hide the panel first; back then broadcasts "LoadScene" with "menu" and
 * replay broadcasts "Restart" through Messenger. After a "DestroyPlayer" message the panel will
 * not open until "Finish" or "Restart" arrives. Every animation runs on unscaled time, because
 * scaled time stands still while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelPause : MonoBehaviour
{
    public delegate void Callback();

    Transform m_panel;
    Button m_bt_back;
    Button m_bt_replay;
    Button m_bt_play;
    Image m_img_fade;
    Text m_text_level;

    /// <summary>
    /// Awake fills this with the panel's scene-placed local position, which is where the panel
    /// hides. The panel slides between this point and the origin.
    /// </summary>
    Vector3 m_hide_position = new Vector3();

    /// <summary>
    /// DestroyPlayer sets this, and FinishLevel and Restart clear it. While it is true, ShowPanel
    /// returns at once.
    /// </summary>
    bool m_block_button_pause;
    // Use this for initialization
    void Awake()
    {
        m_panel = transform.Find("Panel");
        m_hide_position = m_panel.localPosition;

        m_bt_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();
        m_bt_replay = transform.Find("Panel/ButtonReplay").GetComponent<Button>();
        m_bt_play = transform.Find("Panel/ButtonPlay").GetComponent<Button>();
        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_text_level = transform.Find("Panel/TextLevel").GetComponent<Text>();

        m_bt_back.onClick.AddListener(delegate
        {
            HidePanel();
            Messenger<string>.Broadcast("LoadScene", "menu");
        });

        m_bt_replay.onClick.AddListener(delegate
        {
            HidePanel();
            Messenger.Broadcast("Restart");
        });

        m_bt_play.onClick.AddListener(delegate
        {
            HidePanel();
        });

        m_panel.gameObject.SetActive(false);
        m_img_fade.enabled = false;
    }

    void OnEnable()
    {
        // These three subscriptions must stay matched by the removals in OnDisable.
        Messenger.AddListener("Finish", FinishLevel);
        Messenger.AddListener("DestroyPlayer", DestroyPlayer);
        Messenger.AddListener("Restart", Restart);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Finish", FinishLevel);
        Messenger.RemoveListener("DestroyPlayer", DestroyPlayer);
        Messenger.RemoveListener("Restart", Restart);
    }

    public void ShowPanel()
    {
        if (m_block_button_pause)
        {
            return;
        }

        Time.timeScale = 0;

        m_panel.gameObject.SetActive(true);

        // HidePanel turns these off, so they stay non-interactable until the next ShowPanel turns
        // them back on here.
        m_bt_back.interactable = true;
        m_bt_replay.interactable = true;
        m_bt_play.interactable = true;

        m_text_level.text = "Level " + Singleton<CommonStateGame>.Instance.CurrLevel;

        StartCoroutine(MovePanel(m_panel, m_hide_position, new Vector3(0, 0, 0)));

        StartCoroutine(ShowFade());

    }

    public void HidePanel()
    {
        Time.timeScale = 1;

        m_bt_back.interactable = false;
        m_bt_replay.interactable = false;
        m_bt_play.interactable = false;

        // The panel is deactivated only in the callback, after the slide ends, so the movement
        // stays visible the whole way.
        StartCoroutine(MovePanel(m_panel, new Vector3(0, 0, 0), m_hide_position, delegate
        {

            m_panel.gameObject.SetActive(false);

        }));

        StartCoroutine(HideFade());
    }

    void FinishLevel()
    {
        m_block_button_pause = false;
    }

    void DestroyPlayer()
    {
        m_block_button_pause = true;
    }

    void Restart()
    {
        m_block_button_pause = false;
    }

    /// <summary>
    /// Moves the panel linearly over 0.5 s of real time and then calls callback once if one is
    /// given. With 0.2 s frames, t runs 0.4, 0.8, 1.2, and Vector3.Lerp clamps 1.2 to 1, so the
    /// panel lands exactly on pos_move.
    /// </summary>
    IEnumerator MovePanel(Transform panel, Vector3 pos_start, Vector3 pos_move, Callback callback = null)
    {
        float ElapsedTime = 0;
        float TotalTime = 0.5f;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.unscaledDeltaTime;
            panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Keeps the overlay's current RGB and only raises alpha from 0 to 0.9.
    /// </summary>
    IEnumerator ShowFade()
    {
        m_img_fade.enabled = true;

        Color c_1 = m_img_fade.color;
        c_1.a = 0;

        Color c_2 = m_img_fade.color;
        c_2.a = 0.9f;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.unscaledDeltaTime;
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    IEnumerator HideFade()
    {
        m_img_fade.enabled = true;

        Color c_1 = m_img_fade.color;
        c_1.a = 0.9f;

        Color c_2 = m_img_fade.color;
        c_2.a = 0;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.unscaledDeltaTime;
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }

        // Disabled only after alpha reaches 0, so the overlay is drawn for the whole fade-out.
        m_img_fade.enabled = false;
    }
}

/*
 * Runs a settings screen whose sound and music toggles are stored in PlayerPrefs under "SOUND_ON"
 * and "MUSIC_ON" and applied to SoundManager as volume 1 or 0. Awake restores both toggles,
 * applies the volumes, and only then attaches the change listeners. After that, every toggle
 * change saves the new value and updates the volume at once. Showing slides the panel in from the
 * left to the origin while an overlay fades to opaque. Hiding slides it out to the right, clears
 * the overlay and deactivates the panel when the slide ends. All animations run on scaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSettings : MonoBehaviour
{
    public delegate void Callback_v2();

    Button m_button_back;
    Toggle m_toggle_sound;
    Toggle m_toggle_music;

    Image m_img_fade;
    Transform m_panel;

    /// <summary>
    /// This is the exit point on the right, and m_start_position is the matching entry point on the
    /// left. The panel therefore always crosses the screen from left to right.
    /// </summary>
    Vector3 m_hide_position = new Vector3(2000, 0, 0);
    Vector3 m_start_position = new Vector3(-2000, 0, 0);

    void Awake()
    {
        m_button_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();
        m_toggle_sound = transform.Find("Panel/ButtonSound").GetComponent<Toggle>();
        m_toggle_music = transform.Find("Panel/ButtonMusic").GetComponent<Toggle>();
        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);

        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        m_button_back.onClick.AddListener(delegate
        {
            if (m_panel.gameObject.activeSelf)
            {
                HidePanel();
            }
        });

        if (PlayerPrefs.HasKey("MUSIC_ON"))
        {
            // Any stored value of 1 or more counts as on; 0 or less counts as off.
            m_toggle_music.isOn = PlayerPrefs.GetInt("MUSIC_ON") >= 1;
        }
        else
        {
            // On first run the default 1 is written and saved, and the toggle keeps the state it
            // has in the scene.
            PlayerPrefs.SetInt("MUSIC_ON", 1);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("SOUND_ON"))
        {
            m_toggle_sound.isOn = PlayerPrefs.GetInt("SOUND_ON") >= 1;
        }
        else
        {
            PlayerPrefs.SetInt("SOUND_ON", 1);
            PlayerPrefs.Save();
        }

        // The volumes follow the toggle states, which covers both the stored case and the
        // first-run case.
        if (m_toggle_sound.isOn)
        {
            Singleton<SoundManager>.Instance.SoundVolume(1);
        }
        else
        {
            Singleton<SoundManager>.Instance.SoundVolume(0);
        }

        if (m_toggle_music.isOn)
        {
            Singleton<SoundManager>.Instance.MusicVolume(1);
        }
        else
        {
            Singleton<SoundManager>.Instance.MusicVolume(0);
        }

        // These listeners are attached after the isOn assignments above. As a result, restoring
        // the saved state does not call ToggleSound or ToggleMusic and does not write PlayerPrefs
        // again.
        m_toggle_sound.onValueChanged.AddListener(ToggleSound);
        m_toggle_music.onValueChanged.AddListener(ToggleMusic);

    }

    public void ShowPanel()
    {
        StartCoroutine(ShowFade());
        m_panel.gameObject.SetActive(true);
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    public void HidePanel()
    {
        StartCoroutine(HideFade());
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, delegate
        {
            m_panel.gameObject.SetActive(false);

        }));
    }

    /// <summary>
    /// Stores 1 for on and 0 for off, saves at once, then sets the sound volume to match.
    /// ToggleMusic does the same for music.
    /// </summary>
    void ToggleSound(bool value)
    {
        PlayerPrefs.SetInt("SOUND_ON", value ? 1 : 0);
        PlayerPrefs.Save();

        if (value)
        {
            Singleton<SoundManager>.Instance.SoundVolume(1);
        }
        else
        {
            Singleton<SoundManager>.Instance.SoundVolume(0);
        }
    }

    void ToggleMusic(bool value)
    {
        PlayerPrefs.SetInt("MUSIC_ON", value ? 1 : 0);
        PlayerPrefs.Save();
        if (value)
        {
            Singleton<SoundManager>.Instance.MusicVolume(1);
        }
        else
        {
            Singleton<SoundManager>.Instance.MusicVolume(0);
        }
    }
    IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive(true);
        m_img_fade.enabled = true;

        Color c_1 = m_img_fade.color;
        c_1.a = 0;

        Color c_2 = m_img_fade.color;
        c_2.a = 1;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    IEnumerator HideFade()
    {
        m_img_fade.enabled = true;

        Color c_1 = m_img_fade.color;
        c_1.a = 1;

        Color c_2 = m_img_fade.color;
        c_2.a = 0;

        float ElapsedTime = 0;
        float TotalTime = 0.5f;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_fade.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            yield return null;
        }

        m_img_fade.enabled = false;
        m_img_fade.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves linearly for 0.5 s, and Vector3.Lerp clamps t at 1, so a final frame that overshoots
    /// still lands on pos_move. The callback runs once at the end if one is given.
    /// </summary>
    IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null)
    {
        float ElapsedTime = 0;
        float TotalTime = 0.5f;

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }
}

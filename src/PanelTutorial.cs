/*
 * Shows a tutorial panel over a paused game. ShowPanel sets Time.timeScale to 0, fades an overlay
 * in to m_alpha_fade and slides the panel down from y 2000 to the origin. HidePanel restores time,
 * slides the panel further down to y -2000 and deactivates it when the slide is done. The back
 * button hides the panel only while it is active. Every animation uses unscaled time, so it keeps
 * running while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelTutorial : MonoBehaviour
{

    Button m_bt_back;

    /// <summary>
    /// This field is public, so the overlay's target alpha can be set in the Inspector; the default
    /// is 0.8.
    /// </summary>
    public float m_alpha_fade = 0.8f;

    public delegate void Callback_v2();

    Transform m_panel;

    Image m_img_fade;

    Vector3 m_hide_position = new Vector3(0, -2000, 0);
    Vector3 m_start_position = new Vector3(0, 2000, 0);

    void Awake()
    {
        m_bt_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);

        m_panel = transform.Find("Panel");
        m_panel.gameObject.SetActive(false);

        m_bt_back.onClick.AddListener(delegate
        {
            if (m_panel.gameObject.activeSelf)
            {
                HidePanel();
            }
        });

    }

    public void ShowPanel()
    {
        // Time is set to 0 before the animations start. They use Time.unscaledDeltaTime, so they
        // keep running.
        Time.timeScale = 0;

        StartCoroutine(ShowFade());

        m_panel.gameObject.SetActive(true);

        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));

    }

    public void HidePanel()
    {
        // Time resumes at once, before the panel has finished leaving.
        Time.timeScale = 1;

        StartCoroutine(HideFade());

        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, delegate
        {
            m_panel.gameObject.SetActive(false);

        }));
    }

    IEnumerator ShowFade()
    {
        m_img_fade.gameObject.SetActive(true);
        m_img_fade.enabled = true;

        Color c_1 = m_img_fade.color;
        c_1.a = 0;

        Color c_2 = m_img_fade.color;
        c_2.a = m_alpha_fade;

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
        c_1.a = m_alpha_fade;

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

        // The overlay object is deactivated only after alpha reaches 0.
        m_img_fade.enabled = false;
        m_img_fade.gameObject.SetActive(false);

    }

    /// <summary>
    /// Moves linearly for 0.5 s of real time, and Vector3.Lerp clamps t at 1, so an overshooting
    /// last frame still lands on pos_move. The callback then runs once if one is given.
    /// </summary>
    IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null)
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
}

/*
 * A page of the level selection whose inner Panel slides in from the left and out to the right
 * over half a second. Awake finds its buttons, numbers the page among its PanelWorld siblings,
 * shows Prev and Next only where a neighbour page exists, and binds each button to raise an event
 * with the page number or, for a level button, the level number. ShowPanel unlocks the level
 * buttons up to the saved "Progress" value before sliding in; Prev, Next and Back start the slide
 * out, which deactivates the page at its end.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One page of levels in the level selection. Its world number is its 1-based place among the
/// PanelWorld pages beside it; levels past the saved progress are locked.
/// </summary>
public class PanelWorld : MonoBehaviour
{
    public delegate void CallbackInt(int value);
    public event CallbackInt OnPrevWorld;
    public event CallbackInt OnNextworld;
    public event CallbackInt OnHide;
    public event CallbackInt OnLoadLevel;

    public delegate void Callback_v2();

    Transform m_panel;
    Button m_button_prev;
    Button m_button_next;
    Button m_button_back;

    // level buttons with their level numbers
    Dictionary<Button, int> m_levels = new Dictionary<Button, int>();

    int m_number_world;

    /// <summary>
    /// Panel positions in the parent's local units: it waits off to the left before showing and
    /// leaves to the right, so it always enters from one side and exits by the other.
    /// </summary>
    Vector3 m_hide_position = new Vector3(2000, 0, 0);
    Vector3 m_start_position = new Vector3(-2000, 0, 0);

    void Awake()
    {
        m_panel = transform.Find("Panel");
        m_button_prev = transform.Find("Panel/ButtonPrev").GetComponent<Button>();
        m_button_next = transform.Find("Panel/ButtonNext").GetComponent<Button>();
        m_button_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();

        // With World1 and World2 beside a "Fade" image, World1 gets number 1 and World2 number 2,
        // with count 2, so World1 hides Prev and World2 hides Next.
        int count = 0;
        foreach (Transform item in transform.parent)
        {
            if (item.GetComponent<PanelWorld>() != null)
            {
                count++;
                if (item == transform)
                {
                    m_number_world = count;
                }
            }
        }

        // the first page has no way back and the last no way forward
        m_button_prev.gameObject.SetActive(m_number_world > 1);
        m_button_next.gameObject.SetActive(m_number_world < count);

        m_button_prev.onClick.AddListener(delegate
        {
            // The event is raised as the slide out starts, not when it ends, so a listener may
            // show another page while this one is still moving away.
            HidePanel();
            if (OnPrevWorld != null)
            {
                OnPrevWorld(m_number_world);
            }
        });

        m_button_next.onClick.AddListener(delegate
        {
            HidePanel();
            if (OnNextworld != null)
            {
                OnNextworld(m_number_world);
            }
        });

        m_button_back.onClick.AddListener(delegate
        {
            HidePanel();
            if (OnHide != null)
            {
                OnHide(m_number_world);
            }
        });

        // level buttons are named for their level, digits read as LevelManager reads scene names
        foreach (Transform item in transform.Find("Panel/Levels"))
        {
            // Non-digits are stripped: "Level_1" gives 1 and "Level_12" gives 12; a name with no
            // digits leaves an empty string, on which Convert.ToInt32 throws FormatException.
            int level = System.Convert.ToInt32(Regex.Replace(item.name, @"[^\d]+", string.Empty));
            Button button = item.GetComponent<Button>();
            m_levels[button] = level;
            // level is declared inside the loop, so each button's handler keeps its own number.
            button.onClick.AddListener(delegate
            {
                if (OnLoadLevel != null)
                {
                    OnLoadLevel(level);
                }
            });
        }
    }

    public void ShowPanel()
    {
        // Without a saved "Progress" only level 1 is open; a saved 2 opens the buttons for levels
        // 1 and 2.
        int progress = 1;
        if (PlayerPrefs.HasKey("Progress"))
        {
            progress = PlayerPrefs.GetInt("Progress");
        }

        foreach (KeyValuePair<Button, int> item in m_levels)
        {
            item.Key.interactable = item.Value <= progress;
        }

        // Stops a slide out still running, so its callback cannot deactivate the page just after
        // it was shown again.
        StopAllCoroutines();
        StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
    }

    void HidePanel()
    {
        StartCoroutine(MovePanel(new Vector3(0, 0, 0), m_hide_position, m_panel, delegate
        {
            gameObject.SetActive(false);
        }));
    }

    IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null)
    {
        float ElapsedTime = 0;
        float TotalTime = 0.5f;

        // Time.deltaTime is scaled time, so the panel does not move while Time.timeScale is 0; the
        // last step's t may pass 1, which Vector3.Lerp clamps, leaving the panel exactly at
        // pos_move.
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
            yield return null;
        }

        // The callback runs only after the panel has reached its end position.
        if (callback != null)
        {
            callback();
        }
    }
}

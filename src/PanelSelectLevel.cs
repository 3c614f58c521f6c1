/*
 * Runs a level-select screen made of PanelWorld children, which it collects in hierarchy order and
 * starts hidden. It listens to each world's previous, next, hide and load events. It opens the
 * neighbouring world by index, fades the overlay out on hide, and turns a level number into a
 * "level_N" name for its own OnLoadLevel event. Worlds report their number counting from 1, while
 * m_worlds is indexed from 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSelectLevel : MonoBehaviour
{
    public delegate void CallbackString(string level);
    public event CallbackString OnLoadLevel;

    Image m_img_fade;

    /// <summary>
    /// Only children that carry a PanelWorld are kept, so indices count those children alone.
    /// </summary>
    List<PanelWorld> m_worlds = new List<PanelWorld>();

    void Awake()
    {
        for (int i = 0, imax = transform.childCount; i < imax; ++i)
        {
            PanelWorld world = transform.GetChild(i).GetComponent<PanelWorld>();
            if (world != null)
            {
                m_worlds.Add(world);
            }
        }

        m_img_fade = transform.Find("Fade").GetComponent<Image>();
        m_img_fade.gameObject.SetActive(false);

        foreach (PanelWorld item in m_worlds)
        {
            item.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        foreach (PanelWorld item in m_worlds)
        {
            item.OnPrevWorld += PrevWorld;
            item.OnNextworld += NextWorld;
            item.OnHide += ToMenu;
            item.OnLoadLevel += LoadLevel;
        }
    }

    void OnDisable()
    {
        foreach (PanelWorld item in m_worlds)
        {
            item.OnPrevWorld -= PrevWorld;
            item.OnNextworld -= NextWorld;
            item.OnHide -= ToMenu;
            item.OnLoadLevel -= LoadLevel;
        }
    }

    public void ShowPanel()
    {
        // Needs at least one PanelWorld child, or m_worlds[0] throws.
        m_worlds[0].gameObject.SetActive(true);
        m_worlds[0].ShowPanel();
        StartCoroutine(ShowFade());
    }

    void PrevWorld(int curr_world)
    {
        // Turns the 1-based world number into an index. For world 3 the index is 2, so m_worlds[1]
        // is shown. World 1 gives index 0, and nothing opens.
        curr_world--;

        if (curr_world == 0)
        {
            return;
        }

        m_worlds[curr_world - 1].gameObject.SetActive(true);
        m_worlds[curr_world - 1].ShowPanel();
    }

    void NextWorld(int curr_world)
    {
        curr_world--;

        // For world 1 the index is 0, so m_worlds[1] opens. When the world number equals
        // m_worlds.Count, this returns and nothing opens.
        if (curr_world + 1 >= m_worlds.Count)
        {
            return;
        }

        m_worlds[curr_world + 1].gameObject.SetActive(true);
        m_worlds[curr_world + 1].ShowPanel();

    }

    void ToMenu(int curr_world)
    {
        StartCoroutine(HideFade());
    }

    void LoadLevel(int level)
    {
        // The event is raised only when something is subscribed; level 5 is sent as "level_5". The
        // fade-out runs either way.
        if (OnLoadLevel != null)
        {
            OnLoadLevel("level_" + level);
        }

        StartCoroutine(HideFade());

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
            // Scaled time is used here, so this fade advances only while Time.timeScale is above
            // 0. Alpha rises from 0 to fully opaque.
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
        // Deactivated after alpha reaches 0, returning the overlay to the state Awake left it in.
        m_img_fade.gameObject.SetActive(false);
    }
}

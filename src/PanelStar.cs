/*
 * Reveals up to three star images one after another after a delay. Each star fades from
 * transparent to its colour and grows from 0.1 to full scale over 0.5 s while a matching sound
 * plays. The count decides how many appear: 1 shows the first star, 2 the first two, and 3 or more
 * all three. Hide waits its own delay and then switches all three off at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelStar : MonoBehaviour
{

    Image m_img_star_1;
    Image m_img_star_2;
    Image m_img_star_3;
    // Use this for initialization
    void Awake()
    {
        m_img_star_1 = transform.Find("Panel/Star1").GetComponent<Image>();
        m_img_star_2 = transform.Find("Panel/Star2").GetComponent<Image>();
        m_img_star_3 = transform.Find("Panel/Star3").GetComponent<Image>();

        m_img_star_1.enabled = false;
        m_img_star_2.enabled = false;
        m_img_star_3.enabled = false;
    }

    public void Show(int count, float pause_time)
    {
        // Zero or negative counts start nothing and leave the stars as they are.
        if (count <= 0)
        {
            return;
        }

        StartCoroutine(ShowStar(count, pause_time));
    }

    public void Hide(float pause_time)
    {
        StartCoroutine(HideStar(pause_time));
    }

    IEnumerator ShowStar(int count, float pause_time)
    {

        // WaitForSeconds runs on scaled time, so this delay stretches or stops with
        // Time.timeScale.
        yield return new WaitForSeconds(pause_time);

        // The x and y scale grow from 0.1 to 1, while z stays at 1.
        Vector3 scale_begin = new Vector3(0.1f, 0.1f, 1f);
        Vector3 scale_end = new Vector3(1f, 1f, 1f);

        m_img_star_1.enabled = true;

        Color c_1;
        Color c_2;

        setAlphaColorImage(m_img_star_1, out c_1, out c_2, 0, 1);

        float ElapsedTime = 0;
        float TotalTime = 0.5f;

        Singleton<SoundManager>.Instance.PlaySound("star_1", 1f);

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_star_1.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            m_img_star_1.transform.localScale = Vector3.Lerp(scale_begin, scale_end, (ElapsedTime / TotalTime));
            yield return null;
        }

        // A count of 1 ends here after the first star. The check after star 2 stops a count of 2
        // in the same way.
        if (count <= 1)
        {
            yield break;
        }

        m_img_star_2.enabled = true;

        setAlphaColorImage(m_img_star_2, out c_1, out c_2, 0, 1);
        ElapsedTime = 0;

        Singleton<SoundManager>.Instance.PlaySound("star_2", 1f);

        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_star_2.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            m_img_star_2.transform.localScale = Vector3.Lerp(scale_begin, scale_end, (ElapsedTime / TotalTime));
            yield return null;
        }

        if (count <= 2)
        {
            yield break;
        }

        m_img_star_3.enabled = true;

        setAlphaColorImage(m_img_star_3, out c_1, out c_2, 0, 1);
        ElapsedTime = 0;
        Singleton<SoundManager>.Instance.PlaySound("star_3", 1f);
        while (ElapsedTime < TotalTime)
        {
            ElapsedTime += Time.deltaTime;
            m_img_star_3.color = Color.Lerp(c_1, c_2, (ElapsedTime / TotalTime));
            m_img_star_3.transform.localScale = Vector3.Lerp(scale_begin, scale_end, (ElapsedTime / TotalTime));
            yield return null;
        }
    }

    IEnumerator HideStar(float pause_time)
    {
        yield return new WaitForSeconds(pause_time);

        // Only disables the images and leaves their colour and scale unchanged. The next ShowStar
        // resets both before animating.
        m_img_star_1.enabled = false;
        m_img_star_2.enabled = false;
        m_img_star_3.enabled = false;
    }

    /// <summary>
    /// Returns two copies of the image's current colour, with alpha set to a1 and a2. Color is a
    /// struct, so the image itself is left unchanged.
    /// </summary>
    void setAlphaColorImage(Image image, out Color c_1, out Color c_2, float a1, float a2)
    {
        c_1 = image.color;
        c_1.a = a1;

        c_2 = image.color;
        c_2.a = a2;

    }
}

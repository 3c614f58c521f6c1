using UnityEngine;

// class scale player image
public class PlayerImageScale : MonoBehaviour
{
    // image player
    Transform m_image;

    Vector3 m_scale = new Vector3();

    void Awake()
    {
        m_image = transform.Find("Image");
        // The scale is taken once in Awake, so ResetScale restores the prefab's scale.
        m_scale = m_image.localScale;
    }

    public void ResetScale()
    {
        m_image.localScale = m_scale;
    }

    /// <summary>
    /// set scale for player
    /// </summary>
    /// <param name="curr_mag">current magnitude</param>
    /// <param name="max_mag">max magnitude</param>
    public void SetScale(float curr_mag, float max_mag)
    {
        // Beyond the maximum the full scale applies; below it the scale shrinks linearly, so half
        // the maximum gives half size, and z becomes 0.
        if(curr_mag>max_mag)
        {
            m_image.localScale = m_scale;
            return;
        }

        m_image.localScale = new Vector3(m_scale.x * curr_mag / max_mag, m_scale.y * curr_mag / max_mag);

    }

}

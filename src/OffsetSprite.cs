using UnityEngine;

public class OffsetSprite : MonoBehaviour
{
    SpriteRenderer m_sprite_rnderer;
    float m_offset;

    [SerializeField] float m_speed_offset = 1.0f;

     // Start is called before the first frame update
     void Start()
    {
        m_sprite_rnderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Reading material makes a per-object copy, so each sprite scrolls on its own.
        m_sprite_rnderer.material.SetTextureOffset("_MainTex", new Vector2(m_offset, 0.0f));
        m_offset += m_speed_offset * Time.deltaTime;

        check_offset(ref m_offset);
    }

    /// <summary>
    /// Wraps the offset into 0..1 so it does not grow without limit; negative speeds wrap from 1.
    /// </summary>
    void check_offset(ref float offset)
    {
        if(offset>1)
        {
            offset = 0;
        }

        if (offset < 0)
        {
            offset = 1;
        }
    }

}

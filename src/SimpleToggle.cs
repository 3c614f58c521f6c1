/*
 * Switch that toggles its Gate each time the player enters its trigger, playing a sound and
 * swapping the on/off sprite. On Start and on "Restart" it snaps the gate to the configured
 * starting state.
 */
using UnityEngine;
using UnityEngine.UI;

// class simple toggle
public class SimpleToggle : MonoBehaviour
{
    [SerializeField] Sprite m_sprite_on;
    [SerializeField] Sprite m_sprite_off;

    [SerializeField] Gate m_gate;

    SpriteRenderer m_sprite_renderer;

    [SerializeField] bool m_is_begin_lock = true;

    private void Awake()
    {
        m_sprite_renderer = transform.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        Restart();
    }

    private void OnEnable()
    {
        Messenger.AddListener("Restart", Restart);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("Restart", Restart);
    }

    void Restart()
    {
        if (m_is_begin_lock)
        {
            m_gate.ImmediatelyLock();
            m_sprite_renderer.sprite = m_sprite_off;
        }
        else
        {
            m_gate.ImmediatelyUnLock();
            m_sprite_renderer.sprite = m_sprite_on;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // The Lock setter starts the gate's animated move.
            m_gate.Lock = !m_gate.Lock;
            if (m_gate.Lock)
            {
                // Locking plays the toggle sound at volume 0.5 and unlocking at 1.0.
                SoundManager.Instance.PlaySound("toggle", 0.5f);
            }
            else
            {
                SoundManager.Instance.PlaySound("toggle", 1.0f);
            }

            update_render();
        }
    }

    void update_render()
    {
        if(m_gate.Lock)
        {
            m_sprite_renderer.sprite = m_sprite_off;
        }
        else
        {
            m_sprite_renderer.sprite = m_sprite_on;
        }
    }

}

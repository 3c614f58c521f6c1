/*
 * Checkpoint that can be taken only while a rewarded video is loaded. Every 5 seconds a coroutine
 * asks AppodealManager and switches between the available and not-available sprites. When the
 * player touches an available checkpoint it broadcasts "ShowPanelChP", and Take later marks it
 * taken and broadcasts "CheckPoint". Every checkpoint listens for that message, so taking one
 * resets all the others to not-available.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// class check point
public class CheckPoint : MonoBehaviour
{
    public enum State
    {
        VIDEO_NOT_AVAILABLE,
        VIDEO_IS_AVAILABLE,
        CHEKPOINT_TAKE
    }

    public Sprite m_sprite_not_available;
    public Sprite m_sprite_is_available;
    public Sprite m_sprite_chekpoint_take;

    public GameObject m_explosion;

    /// <summary>
    /// The state drives both the sprite and whether a touch from the player reacts at all.
    /// </summary>
    State m_state = State.VIDEO_NOT_AVAILABLE;
    // is take chekpoint
    bool m_is_chekpoint_take = false;

    public bool isCheckPointTake
    {
        get
        {
            return m_is_chekpoint_take;
        }
    }


    SpriteRenderer m_sprite_renderer;

    private void Awake()
    {
        m_sprite_renderer = transform.Find("Sprite").GetComponent<SpriteRenderer>();
    }

    public void Take()
    {
        m_state = State.CHEKPOINT_TAKE;
        m_is_chekpoint_take = true;
        UpdateSprite(m_state);
        // generate event check point
        Messenger<CheckPoint>.Broadcast("CheckPoint", this);
        // The explosion effect is optional and is taken from SimplePool rather than instantiated.
        if (m_explosion != null)
        {
            SimplePool.Spawn(m_explosion, transform.position, transform.rotation);
        }
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(checkVideoAvailable());
    }

    private void OnEnable()
    {
        Messenger<CheckPoint>.AddListener("CheckPoint", CheckPointTake);
    }

    private void OnDisable()
    {
        Messenger<CheckPoint>.RemoveListener("CheckPoint", CheckPointTake);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A touch counts only while a video is available; a taken checkpoint ignores the player.
        if (m_state == State.VIDEO_NOT_AVAILABLE || m_state == State.CHEKPOINT_TAKE)
        {
            return;
        }

        // Trigger colliders are ignored, so only the player's solid body can open the panel.
        if (collision.isTrigger)
        {
            return;
        }

        if (collision.gameObject.tag == "Player")
        {
            if (m_state != State.VIDEO_IS_AVAILABLE)
            {
                return;
            }

            Messenger<CheckPoint>.Broadcast("ShowPanelChP", this);
        }
    }

    void UpdateSprite(State st)
    {
        switch (st)
        {
            case State.VIDEO_IS_AVAILABLE:
                if (m_sprite_is_available != null)
                {
                    m_sprite_renderer.sprite = m_sprite_is_available;
                }
                    break;
            case State.VIDEO_NOT_AVAILABLE:
                if (m_sprite_not_available != null)
                {
                    m_sprite_renderer.sprite = m_sprite_not_available;
                }
                break;
            case State.CHEKPOINT_TAKE:
                if (m_sprite_chekpoint_take != null)
                {
                    m_sprite_renderer.sprite = m_sprite_chekpoint_take;
                }
                break;
        }
    }

    void CheckPointTake(CheckPoint ch)
    {
        // The sender receives its own broadcast too and is skipped, so only the other checkpoints
        // lose their taken state.
        if(ch!=this)
        {
            m_state = State.VIDEO_NOT_AVAILABLE;
            m_is_chekpoint_take = false;
            UpdateSprite(m_state);
        }
    }

    IEnumerator checkVideoAvailable()
    {
        while (true)
        {
            // The first check runs after 5 seconds, so a checkpoint always starts as not
            // available.
            yield return new WaitForSeconds(5.0f);
            // Polling never overwrites the taken state; only a "CheckPoint" message from another
            // checkpoint clears it.
            if (m_state != State.CHEKPOINT_TAKE)
            {
                if (AppodealManager.Instance.IsLoadedRewardedVideo())
                {
                    m_state = State.VIDEO_IS_AVAILABLE;
                }
                else
                {
                    m_state = State.VIDEO_NOT_AVAILABLE;
                }
                UpdateSprite(m_state);
            }
        }
    }

}

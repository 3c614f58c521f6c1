/*
 * End-of-level portal. When the player enters, it disables control and sets the player's gravity
 * to zero. Each physics step then pulls the player toward the centre at a fixed speed while
 * shrinking its image, and after 1.5 seconds it broadcasts "Finish". "Restart" undoes the capture
 * and re-enables control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// class choose gravity portal
public class Portal : MonoBehaviour
{
    CircleCollider2D m_body;

    // gravity factor portal
    public float m_gravity_factor = 1.0f;
    // player body
    Rigidbody2D m_player;
    // player image scale
    PlayerImageScale m_pl_image_scale;

    bool m_is_end_level = false;

    float m_gravity_scale_player = 9;

    private void Awake()
    {
        m_body = GetComponent<CircleCollider2D>();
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
        // If no player was captured there is nothing to restore.
        if (m_player==null)
        {
            return;
        }

        m_is_end_level = false;
        StopAllCoroutines();
        m_pl_image_scale.ResetScale();
        m_player.gravityScale = m_gravity_scale_player;
        m_player = null;
        m_pl_image_scale = null;
        Messenger.Broadcast("EnableControl");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // m_is_end_level stops a second entry from starting another countdown.
        if (other.tag == "Player" && !m_is_end_level)
        {
            Messenger.Broadcast("DisableControl");
            StartCoroutine(EndLevel());

            m_player = other.transform.GetComponent<Rigidbody2D>();  // get rigidbody2d
            m_gravity_scale_player = m_player.gravityScale; // save gravity scale
            m_player.gravityScale = 0;
            m_pl_image_scale = m_player.transform.GetComponent<PlayerImageScale>();
        }
    }

    private void FixedUpdate()
    {
        // вычисление вомдействие притяжения портала к игроку
        if (m_player != null)
        {
            // The pull speed is always m_gravity_factor, whatever the distance.
            m_player.velocity = (this.transform.position - m_player.transform.position).normalized * m_gravity_factor;
            float magnitude = (this.transform.position - m_player.transform.position).sqrMagnitude;
            // The squared distance is compared with the diameter: with radius 1, a distance of 1
            // gives half scale, and any distance beyond √2 gives full scale.
            m_pl_image_scale.SetScale(magnitude, m_body.radius * 2);
        }
    }

    IEnumerator EndLevel()
    {
        m_is_end_level = true;
        // wait before finish
        yield return new WaitForSeconds(1.5f);
        Messenger.Broadcast("Finish");
    }

}

/*
 * Slingshot control for the ball. A touch drag, measured in screen pixels scaled by screen width,
 * sets the direction and power (capped at m_max_power) and draws a preview arc through
 * ArrowControl. On release the shot fires in FixedUpdate, but only if the ball was grounded. The
 * ball counts as grounded after landing on a contact whose normal points up, or after resting
 * almost still for 3 seconds. "DisableControl" and "EnableControl" messages switch input off and
 * on, and hard impacts play a sound and spawn sparkles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Class ball control
public class ControlBall : MonoBehaviour
{
    // max power ball
    public float m_max_power = 20.0f;
    // break drag
    public float m_break_drag = 10.0f;
    // current speed ball
    public float m_curr_speed;

    public GameObject m_anim_sparcles;

    ArrowControl m_arrow_control;
    // rigidbody2d ball
    Rigidbody2D m_rbd_ball;
    // start mouse position
    Vector3 m_mouse_start = new Vector3();
    // end mouse position
    Vector3 m_mouse_end = new Vector3();
    // mouse button up
    bool m_mouse_button_up = false;

    /// <summary>
    /// Must be true for the next release to fire; it is cleared on every release, and the arrows
    /// are red while it is false.
    /// </summary>
    bool m_grounded_on = false;
    // object on groud
    GameObject m_ground_object = null;
    // linear drag
    float m_linear_drag;
    // direction force
    Vector3 m_direction = new Vector3();
    // is enable send forece
    bool m_is_emable_control = true;

    // scale arrow 12.0f - for iphone 10
    public float m_scale_arrow = 12.0f;

    bool m_timer_check_stop = false;
    Coroutine m_coroutinw_check_stop = null;


    void Awake()
    {
        m_rbd_ball = GetComponent<Rigidbody2D>();
        m_arrow_control = GetComponent<ArrowControl>();
        m_linear_drag = m_rbd_ball.drag;

        float scr_width = Screen.width;
        // At 960 pixels wide the scale is 12·960/480 = 24, so touch distances are divided by 24
        // and full power (20) needs a 480-pixel drag.
        m_scale_arrow = scr_width * m_scale_arrow / 480.0f;
    }

    private void OnEnable()
    {
        Messenger.AddListener("DisableControl", DisableControl);
        Messenger.AddListener("EnableControl", EnableControl);
        m_arrow_control.SetShow(false);
        m_rbd_ball.velocity = new Vector2();
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("DisableControl", DisableControl);
        Messenger.RemoveListener("EnableControl", EnableControl);
    }
    
    private void Update()
    {
        if (!m_is_emable_control)
        {
            return;
        }

        if (Input.touchCount > 0)
        {
            if (Input.touchCount>1)
            {
                // A second finger moves the start to the last end point, which resets the drag
                // length.
                m_mouse_start = m_mouse_end;
            }

            if (Input.touches[0].phase == TouchPhase.Began)
            {
                m_mouse_start = Input.touches[0].position / m_scale_arrow;
                m_arrow_control.SetShow(true);
            }

            if (Input.touches[0].phase == TouchPhase.Ended)
            {
                m_arrow_control.SetShow(false);

                // A release fires only if the ball is grounded; the flag is consumed in
                // FixedUpdate so the impulse lands in a physics step.
                if (m_grounded_on)
                {
                    m_mouse_button_up = true;
                }
                m_grounded_on = false;

                // Red arrows show that no shot is available until the ball is grounded again.
                m_arrow_control.SetRed(true);

                m_rbd_ball.drag = m_linear_drag;

                return;
            }

            m_mouse_end = Input.touches[0].position / m_scale_arrow;

            float magnitude = (m_mouse_end - m_mouse_start).magnitude;
            if(magnitude> m_max_power)
            {
                magnitude = m_max_power;
            }

            m_direction = (m_mouse_end - m_mouse_start).normalized;

            // The preview gets the drag vector, which SetTrajectoryLine reverses. m_direction then
            // stores the reversed vector as the impulse to apply.
            m_arrow_control.SetTrajectoryLine(transform.position, m_direction * magnitude);

            m_direction = -m_direction * magnitude;

            // While touching the recorded ground object, high drag brakes the ball during aiming.
            if (m_ground_object)
            {
                m_rbd_ball.drag = m_break_drag;
            }
            else
            {
                m_rbd_ball.drag = m_linear_drag;
            }
        }
    }

    void FixedUpdate()
    {
        if (m_mouse_button_up)
        {
            // The impulse is five times the capped drag vector, so at most 100 with the default
            // power of 20.
            m_rbd_ball.AddForce(m_direction*5.0f, ForceMode2D.Impulse);
            m_mouse_button_up = false;
        }

        m_curr_speed = m_rbd_ball.velocity.sqrMagnitude;
        // A squared speed below 0.1 means a speed under about 0.32.
        if (m_curr_speed < 0.1f && !m_grounded_on)
        {
            if (!m_timer_check_stop)
            {
                m_timer_check_stop = true;
                if(m_coroutinw_check_stop != null)
                {
                    StopCoroutine(m_coroutinw_check_stop);
                }
                // The 3-second timer starts once per stop; any movement in the else branch cancels
                // it.
                m_coroutinw_check_stop = StartCoroutine(CheckStopBall());
            }
        }
        else
        {
            if (m_timer_check_stop)
            {
                StopCoroutine(m_coroutinw_check_stop);
            }
            m_timer_check_stop = false;
        }
    }

    // when ball collision with ground, then allow send force
    void OnCollisionEnter2D(Collision2D coll)
    {
        int n = coll.contacts.Length;
        for (int i = 0; i < n; i++)
        {
            // The first contact whose normal points up marks the ball as landed and records that
            // object as ground.
            if (coll.contacts[i].normal.y > 0)
            {
                m_grounded_on = true;
                m_arrow_control.SetRed(false);
                m_ground_object = coll.gameObject;
                break;
            }
        }

        float currImpact = coll.relativeVelocity.magnitude;
        // Volume grows with impact: a speed of 80 plays at 80·0.01 + 0.3 = 1.1.
        if (currImpact > 70.0f)
        {
            SoundManager.Instance.PlaySound("Puzzle_fall", currImpact * 0.01f + 0.3f);
            if (m_anim_sparcles != null)
            {
                SimplePool.Spawn(m_anim_sparcles, coll.contacts[0].point, m_anim_sparcles.transform.rotation);
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        if (m_ground_object != null)
        {
            // Only leaving the recorded ground object restores normal drag.
            if (m_ground_object == coll.gameObject)
            {
                m_ground_object = null;
                m_rbd_ball.drag = m_linear_drag;
            }
        }
    }

    void DisableControl()
    {
        m_is_emable_control = false;
        // Drops a shot that is still pending, so it cannot fire after control is disabled.
        m_mouse_button_up = false;
        m_arrow_control.SetShow(false);
    }

    void EnableControl()
    {
        m_is_emable_control = true;
    }

    IEnumerator CheckStopBall()
    {
        yield return new WaitForSeconds(3.0f);

        // Resting still for 3 seconds counts as grounded, so a ball stuck without an upward
        // contact can still be shot.
        m_grounded_on = true;
        m_arrow_control.SetRed(false);
    }
}

/*
 * Linked teleporter. When a solid player collider enters, the player moves to the linked portal's
 * "point" child. Its velocity is reflected, turned into this portal's local frame and then into
 * the linked portal's frame, and a sound plays. The link is set through the Portal property; while
 * it is null the portal does nothing.
 */
using UnityEngine;

public class PortalBall : MonoBehaviour
{
    PortalBall m_to_portal;
    Transform m_point;

    public PortalBall Portal {
        get{
            return m_to_portal;
        }
        set{
            m_to_portal = value;
        }
    }

    public Transform Point
    {
        get
        {
            return m_point;
        }
    }

    private void Awake()
    {
        m_point = transform.Find("point");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.isTrigger)
        {
            return;
        }

        if (collision.gameObject.tag == "Player" && m_to_portal != null)
        {
            Transform tr_obj_player = collision.gameObject.transform;
            Rigidbody2D rb2d = tr_obj_player.GetComponent<Rigidbody2D>();

            tr_obj_player.position = m_to_portal.Point.position;

            Vector2 vel = rb2d.velocity;
            Vector3 norm = transform.right;
            if (Vector3.Dot(vel.normalized, transform.right) > 0.0f)
            {
                norm -= norm;
            }

            vel = Vector3.Reflect(new Vector3(vel.x, vel.y), norm);
            // Converting through both portals' frames keeps the velocity relative to each portal,
            // so a rotated exit portal changes the direction of travel.
            vel = transform.InverseTransformDirection(vel);
            vel = m_to_portal.transform.TransformDirection(vel);

            rb2d.velocity = vel;

            SoundManager.Instance.PlaySound("PortalMove", 1.0f);
        }
    }
}

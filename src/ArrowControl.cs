/*
 * Lays out the arrow sprites found under the child "Arrow" as a shot preview. They can go evenly
 * along a straight line or along a gravity-bent arc, and they are tinted red or white. Direction
 * keeps the last direction drawn, which is always the reverse of the vector passed in.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowControl : MonoBehaviour
{
    /// <summary>
    /// Arrow children in hierarchy order; m_spr_arrows holds their renderers at the same indices.
    /// </summary>
    List<Transform> m_arrows = new List<Transform>();
    List<SpriteRenderer> m_spr_arrows = new List<SpriteRenderer>();

    const float m_coeficient_physic = 0.266f;

    public Vector3 Direction { set; get; }

    // Use this for initialization
    void Awake()
    {
        Direction = new Vector3(0, 0, 0);

        Transform arrow = transform.Find("Arrow");
        for (int i = 0, n = arrow.childCount; i < n; i++)
        {
            m_arrows.Add(arrow.GetChild(i));
        }

        foreach (var item in m_arrows)
        {
            m_spr_arrows.Add(item.GetComponent<SpriteRenderer>());
            // Arrows start hidden until SetShow(true) is called.
            item.gameObject.SetActive(false);
        }
    }

    public void SetShow(bool value)
    {
        foreach (var item in m_arrows)
        {
            item.gameObject.SetActive(value);
        }
    }

    public void SetRed(bool value)
    {
        foreach (var item in m_spr_arrows)
        {
            if (value)
            {
                item.color = Color.red;
            }
            else
            {
                item.color = Color.white;
            }
        }
    }

    public void SetLine(Vector3 start, Vector3 stop, Vector3 dir, float dist)
    {
        float length = m_arrows.Count;
        // Arrows are evenly spaced behind start along -dir: with dist 3 and 6 arrows the spacing
        // is 0.5, giving positions 0.5, 1.0 … 3.0.
        float offset = dist / length;

        for (int i = 0; i < length; i++)
        {
            m_arrows[i].position = start + (-dir) * offset * (i + 1);
        }

        Direction = -dir;
    }

    public void SetTrajectoryLine(Vector2 pos, Vector2 velocity)
    {
        float magnitude = velocity.magnitude;
        
        // The time step between arrows grows with speed. Magnitude 0 gives 0.05, 4 gives 0.275,
        // and 8 or more gives 0.5, because Lerp clamps its factor.
        float offset = Mathf.Lerp(0.05f, 0.5f, (magnitude/8.0f));

        float base_offset = 0.0f;
        // The first arrow sits one step along the arc, not at the start point.
        base_offset += offset; // NOTE: Assume first position is initial projectile position;
        for (int i = 0; i < m_arrows.Count; ++i)
        {
            m_arrows[i].transform.position = CalculatePosition(base_offset, pos, -velocity);
            base_offset += offset;
        }
        Direction = -velocity;
    }

    Vector2 CalculatePosition(float elapsedTime, Vector2 pos, Vector2 velocity)
    {
        // Position is pos + v·t + g·t²·0.266. The caller passes a reversed velocity, so the arc
        // bends the opposite way to the drag.
        return (Physics2D.gravity * elapsedTime * elapsedTime * m_coeficient_physic) + velocity * elapsedTime + pos;
    }
}

/*
 * Hazard that, on a solid collision or a trigger overlap, calls Damage on the DamagePlayer of any
 * object tagged "Player".
 */
using UnityEngine;

// hazard: destroys the player on touch
public class DamageObject : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D coll)
    {
        Damage(coll.gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Damage(other.gameObject);
    }

    void Damage(GameObject obj)
    {
        if (obj.tag == "Player")
        {
            obj.GetComponent<DamagePlayer>().Damage();
        }
    }
}

/*
 * Destroys the player: spawns an optional pooled effect, broadcasts "DestroyPlayer", deactivates
 * the object and plays an explosion sound.
 */
using UnityEngine;

// class damage player
public class DamagePlayer : MonoBehaviour
{
    // sparkles
    public GameObject m_anim_destory = null;

    // destroy player
    public void Damage()
    {
        if (m_anim_destory != null)
        {
            SimplePool.Spawn(m_anim_destory, transform.position, transform.rotation);
        }

        Messenger.Broadcast("DestroyPlayer");

        gameObject.SetActive(false);
        // effect destroy
        SoundManager.Instance.PlaySound("MagicExplosion", 1.0f);
    }
}

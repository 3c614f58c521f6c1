/*
 * A star pickup. When an object tagged "Player" enters its trigger, it spawns its optional
 * particle effect from the pool and broadcasts "TakeStar" with itself. It then deactivates itself
 * and plays the "Star" sound.
 */
using UnityEngine;

public class StarScript : MonoBehaviour {

	public ParticleSystem m_particle_system;

	void Awake(){
        
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
		if (collision.gameObject.tag == "Player"){
			DestroyStar();
		}
    }

	void DestroyStar(){
		if (m_particle_system){
			SimplePool.Spawn(m_particle_system.gameObject, transform.position, m_particle_system.gameObject.transform.rotation);

		}
		
		Messenger<StarScript>.Broadcast("TakeStar", this);
		gameObject.SetActive(false);
		Singleton<SoundManager>.Instance.PlaySound("Star", 1f);
	}
}

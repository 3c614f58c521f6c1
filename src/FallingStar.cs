/*
 * Moves a pooled star along its local up axis for a set lifetime, then despawns it back to
 * SimplePool.
 */
using UnityEngine;

public class FallingStar : MonoBehaviour {
	
	RotationPortal m_rotation_script;
	public float speed = 1;
	public float m_time_left = 3;
	float m_left_cooldown;

	void Awake () {
		m_rotation_script = transform.Find("star").GetComponent<RotationPortal>();
	}

	/// <summary>
	/// Runs on every activation, so each reuse restarts the countdown and picks a fresh spin angle
	/// between -200 and -110.
	/// </summary>
	void OnEnable () { //Use it for spawning
		m_left_cooldown = m_time_left;
		m_rotation_script.m_rotate_angle = Random.Range(-200f, -110f);
	}

    void Update () {
		m_left_cooldown -= Time.deltaTime;
		transform.Translate(speed * Vector3.up * Time.deltaTime);
		if (m_left_cooldown <= 0){
			SimplePool.Despawn(gameObject);
		}
    }
}

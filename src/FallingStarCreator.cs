/*
 * Spawns stars from this object's position forever. Each cycle waits a random time, picks one
 * prefab from the list, gives it a random Z rotation and schedules the next cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingStarCreator : MonoBehaviour {

	[SerializeField]
	List<GameObject> m_spawn_object = new List<GameObject>();

	[SerializeField]
	float m_angle_min = 90;
	[SerializeField]
	float m_angle_max = 180;

	[SerializeField]
	float m_min_time = 3;
	[SerializeField]
	float m_max_time = 12;

	void Start () {
		StartCoroutine(Spawn());
	}

	IEnumerator Spawn() {
		float time = Random.Range(m_min_time, m_max_time);
		yield return new WaitForSeconds(time);

		int size = m_spawn_object.Count;
		// The integer overload excludes the upper bound, so the index falls in 0..Count-1. The
		// list needs at least one entry.
		int number = Random.Range(0, size);

		Vector3 rot = new Vector3(0, 0, Random.Range(m_angle_min, m_angle_max));
		Quaternion qrot = Quaternion.Euler (rot);

		SimplePool.Spawn(m_spawn_object[number], transform.position, qrot);
		StartCoroutine(Spawn());
	}
}

/*
 * Fires the animator's "twink" trigger after random waits between m_min_time and m_max_time. Each
 * wait starts a new coroutine for the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TwinklingStar : MonoBehaviour {
	
	Animator m_animator;
	public float m_min_time = 5f, m_max_time = 20f;
	
	void Awake () {
		// Reseeds the shared Unity random generator from the system tick count, which affects
		// every user of Random.
		Random.InitState(System.Environment.TickCount);
		m_animator = GetComponent<Animator>();
	}

	void Start () {
		StartCoroutine(Twink());
	}
	
	IEnumerator Twink() {
		float time = Random.Range(m_min_time, m_max_time);
		yield return new WaitForSeconds(time);
		
		m_animator.SetTrigger("twink");
		StartCoroutine(Twink());
	}
}

/*
 * Steps through a tutorial. After 2 seconds a finger animation plays. The first press hides the
 * finger, and the release after it shows the tutorial panel 3 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

	enum State {
		BEGIN,
		FINGER_SHOW,
		TAP_AND_HOLD,
		END_TUTORIAL
	}

	State m_state;

	Animator m_animator_finger;
	PanelTutorial m_panel_tutorial;

	void Awake () {
		m_animator_finger = transform.Find("finger_touch").GetComponent<Animator>();
		m_panel_tutorial = transform.Find("Canvas/PanelTutorial").GetComponent<PanelTutorial>();
	}
	
	void Start () {
		StartCoroutine(FingerShow());
	}
	
	void Update () {
		// Checking the state makes each step fire once, and a press before the finger appears is
		// ignored.
		if (Input.GetMouseButtonDown(0) && m_state == State.FINGER_SHOW){
			StopAllCoroutines();
			m_state = State.TAP_AND_HOLD;
			m_animator_finger.Play("finger_touch");
			m_animator_finger.gameObject.SetActive(false);
		}

		if (Input.GetMouseButtonUp(0) && m_state == State.TAP_AND_HOLD){
			// Setting END_TUTORIAL before starting the delay stops later releases from queuing the
			// panel again.
			m_state = State.END_TUTORIAL;
			StartCoroutine(TapAndHoldShow());
		}

	}

	IEnumerator FingerShow(){
		yield return new WaitForSeconds(2);
		m_state = State.FINGER_SHOW;
		m_animator_finger.Play("finger_move");
	}

	IEnumerator TapAndHoldShow(){
		yield return new WaitForSeconds(3);
		m_panel_tutorial.ShowPanel();
	}
}

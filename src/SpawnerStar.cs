/*
 * While enabled, reactivates every child on each "Restart" message.
 */
using UnityEngine;

public class SpawnerStar : MonoBehaviour {

	void OnEnable(){
		Messenger.AddListener("Restart", Restart);
	}

	void OnDisable(){
		Messenger.RemoveListener("Restart", Restart);
	}

	void Restart () {
		foreach (Transform child in this.transform) {
			child.gameObject.SetActive(true);
		}
	}
}

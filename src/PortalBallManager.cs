/*
 * Pairs two child PortalBall objects as each other's partner. With any other child count no links
 * are made. In the editor it draws green lines between consecutive children.
 */
using UnityEngine;

public class PortalBallManager : MonoBehaviour {
	
	void Awake () {
		if (transform.childCount == 2){
			PortalBall first = transform.GetChild(0).GetComponent<PortalBall>();
			PortalBall second = transform.GetChild(1).GetComponent<PortalBall>();
			
			first.Portal = second;
			second.Portal = first;
		}
	}
	
	void OnDrawGizmos(){
		if (transform.childCount > 1){
			for(int i = 1, length = transform.childCount; i < length; i++){
				Gizmos.color = Color.green;
				Gizmos.DrawLine(transform.GetChild(i-1).transform.position, transform.GetChild(i).transform.position);
			}
		}
	}
}

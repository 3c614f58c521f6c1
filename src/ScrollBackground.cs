/*
 * Scrolls a sprite sideways against a target body's X velocity, scaled by speed. A child copy sits
 * one sprite width to the right, and the pair jumps back by one width to wrap.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ScrollBackground : MonoBehaviour {
	
	public Rigidbody2D target;
	public float speed;
	
	float initPos;

	void Start () {
		initPos = transform.localPosition.x;
		
		var copy = Instantiate(gameObject);
		// Removing this script from the copy leaves the copy without scrolling or cloning of its
		// own.
		Destroy(copy.GetComponent<ScrollBackground>());

		copy.transform.SetParent(transform);
		copy.transform.localPosition = new Vector3(getWidth(), 0, 0);
	}

	void FixedUpdate () {
		if (target == null)
			return;

		float x = target.velocity.x;
		transform.Translate(new Vector3(-speed * x, 0, 0) * Time.deltaTime);
		
		float width = getWidth();
		// Zero velocity takes the else branch. Moving right snaps back once more than one width
		// has passed, and otherwise it snaps whenever the position passes the start.
		if (x > 0){
			if (initPos - transform.localPosition.x > width){
				transform.Translate(new Vector3(width, 0, 0));
			}
		}else{
			if (initPos - transform.localPosition.x < 0){
				transform.Translate(new Vector3(-width, 0, 0));
			}
		}
	}

	float getWidth() {
		return GetComponent<SpriteRenderer>().bounds.size.x;
	}
}

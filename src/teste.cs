/*
 * While exactly one touch is down and a main-camera ray through it hits a collider, logs that
 * collider's name when the touch begins and a note while it moves.
 */
using UnityEngine;

public class teste : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touchCount > 0) {	
			var touch = Input.GetTouch (0);
			Ray ray = Camera.main.ScreenPointToRay (touch.position);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				
				if (Input.touchCount == 1) {
					if (touch.phase == TouchPhase.Began) {
						Debug.Log("hit: "+hit.collider.name);
					}
					if (touch.phase == TouchPhase.Moved) {
						Debug.Log("touch moved");
					}
				}
			}
		}
	}
}

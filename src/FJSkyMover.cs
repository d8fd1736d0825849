/*
 * Scrolls left at speed units per second and wraps by adding maxdistance once x passes
 * mindistance: with the defaults, -14.1 becomes 20.9.
 */
using UnityEngine;

public class FJSkyMover : MonoBehaviour {

	public float startingTime;
	public float speed = 1.0f;
    public float maxdistance = 35.0f;
    public float mindistance = -14.0f;

	// Use this for initialization
	void Start () {
	
	}

	void MoveBack() {

	}

	void Move() {

	}

	// Update is called once per frame
	void Update () {
		transform.localPosition -= new Vector3 (speed, 0, 0) * Time.deltaTime;

		if (transform.localPosition.x < mindistance) {
            transform.localPosition += new Vector3 (maxdistance, 0, 0);
				
		}
	}


}

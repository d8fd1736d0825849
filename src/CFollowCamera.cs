/*
 * Follows the target upward only. While the camera is at or below it, SmoothDamp eases the camera
 * so the target sits at viewport point (0.5, 0.4).
 */
using UnityEngine;

public class CFollowCamera : MonoBehaviour
{
    
    // The target we are following
    public Transform target;
    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;

    void FixedUpdate()
    {
        if (transform.localPosition.y <= target.localPosition.y) {

			Vector3 point = GetComponent<Camera>().WorldToViewportPoint(target.position);
			Vector3 delta = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.4f, point.z));
			Vector3 destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp(transform.position, destination, 
			                                        ref velocity, dampTime);
			
			// Pins x at 0 after damping, so the camera only tracks vertically.
			transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);

		}

    }
}

using UnityEngine;

public class FJGradualColorCameraChanger : MonoBehaviour {

	public Camera m_cameraToTint;
	private float m_currentTimer;
    private float m_currentDuration;
	private Color m_targetColor;

	// Use this for initialization
	void Start () {
		if(m_cameraToTint == null) {
			m_cameraToTint = GetComponent<Camera>();
		}
	}
	
	/// <summary>
	/// Each step moves every channel by deltaTime / duration, so a channel crosses the whole 0-1
	/// range in the duration. With duration 2, a channel moves 0.5 per second.
	/// </summary>
	void FixedUpdate () {

		// ChangeColor sets the timer to the duration, so fading runs for that long.
		if(m_currentTimer > 0 && m_cameraToTint.backgroundColor != m_targetColor) {

			float currentR = m_cameraToTint.backgroundColor.r;
			float currentB = m_cameraToTint.backgroundColor.b;
			float currentG = m_cameraToTint.backgroundColor.g;
			float currentA = m_cameraToTint.backgroundColor.a;



			float diff = Time.deltaTime / m_currentDuration;

			if(Mathf.Abs(currentR - m_targetColor.r) <= diff) {
				currentR = m_targetColor.r;
			} else if(currentR > m_targetColor.r) {
				currentR -= diff;
			} else if(currentR < m_targetColor.r) {
				currentR += diff;
			}

			if(Mathf.Abs(currentG - m_targetColor.g) <= diff) {
				currentG = m_targetColor.g;
			} else if(currentG > m_targetColor.g) {
				currentG -= diff;
			} else if(currentG < m_targetColor.g) {
				currentG += diff;
			}

			if(Mathf.Abs(currentB - m_targetColor.b) <= diff) {
				currentB = m_targetColor.b;
			} else if(currentB > m_targetColor.b) {
				currentB -= diff;
			} else if(currentB < m_targetColor.b) {
				currentB += diff;
			}

			if(currentA < 1.0f) {
				// Alpha climbs 2 per second and can end slightly above 1.
				currentA += 2.0f * Time.deltaTime;
			}

			m_cameraToTint.backgroundColor = new Color(currentR, currentG, currentB, currentA);

			m_currentTimer -= Time.deltaTime;
		}
	}

	/// <summary>
	/// This snaps to the colour at once and stops any fade in progress.
	/// </summary>
	public void Reset(Color targetColor) {
		m_cameraToTint.backgroundColor = targetColor;
		m_targetColor = targetColor;
		m_currentTimer = 0;
	}

	public void ChangeColor(Color targetColor, float duration) {
		m_targetColor = targetColor;
		m_currentDuration = duration;
		m_currentTimer = duration;
	}
}

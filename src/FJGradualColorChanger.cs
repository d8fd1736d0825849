using UnityEngine;

public class FJGradualColorChanger : MonoBehaviour {

	public SpriteRenderer			m_spriteToTint;
	private float					m_currentTimer;
	private float					m_currentDuration;
	private Color					m_targetColor;
	void Start () {
		if (m_spriteToTint == null)
		{
			m_spriteToTint = GetComponent<SpriteRenderer>();
		}
	}
	
	void FixedUpdate () {
		if (m_currentTimer > 0.0f && m_spriteToTint.color != m_targetColor)
		{
			float newColorR = m_spriteToTint.color.r;
			float newColorB = m_spriteToTint.color.b;
			float newColorG = m_spriteToTint.color.g;

			float newColorA = m_spriteToTint.color.a;

			// A channel crosses the whole 0-1 range in the duration: with duration 1 and a 0.02 s
			// step, each channel moves 0.02 per step.
			float delta = Time.deltaTime / m_currentDuration;

			// Snapping within one step lets the colour comparison end the fade.
			if (Mathf.Abs(newColorR - m_targetColor.r) <= delta)
			{
				newColorR = m_targetColor.r;
			}
			else if (newColorR > m_targetColor.r)
			{
				newColorR -= delta;
			}
			else if (newColorR < m_targetColor.r)
			{
				newColorR += delta;
			}

			if (Mathf.Abs(newColorG - m_targetColor.g) <= delta)
			{
				newColorG = m_targetColor.g;
			}
			else if (newColorG > m_targetColor.g)
			{
				newColorG -= delta;
			}
			else if (newColorG < m_targetColor.g)
			{
				newColorG += delta;
			}

			if (Mathf.Abs(newColorB - m_targetColor.b) <= delta)
			{
				newColorB = m_targetColor.b;
			}
			else if (newColorB > m_targetColor.b)
			{
				newColorB -= delta;
			}
			else if (newColorB < m_targetColor.b)
			{
				newColorB += delta;
			}

			// Alpha rises towards opaque at 2 per second, whatever the target's alpha.
			if (newColorA < 1.0f)
			{
				newColorA += 2.0f * Time.deltaTime;
			}

			m_spriteToTint.color = new Color(newColorR, newColorG, newColorB, newColorA);

			m_currentTimer -= Time.deltaTime;
		}
	}

	public void Reset(Color targetColor)
	{
		m_spriteToTint.color = targetColor;
		m_targetColor = targetColor;
		m_currentTimer = 0.0f;
	}

	public void ChangeColor(Color targetColor, float duration)
	{
		m_targetColor = targetColor;
		m_currentDuration = duration;
		// The timer drops by deltaTime each tick, so the fade lasts the duration.
		m_currentTimer = duration;
	}
}

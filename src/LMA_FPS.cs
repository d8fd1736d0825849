/*
 * Shows frame time and FPS on screen. Update keeps an exponential average of frame time, taking
 * 10% of each new sample. OnGUI writes each FPS reading into a 20-slot ring. Starting two seconds
 * after Start, and once the ring has filled, it tracks the lowest 20-sample average, which starts
 * at 60.
 */
using UnityEngine;

public class LMA_FPS : MonoBehaviour {

	private float m_timer;
	
	private float deltaTime = 0.0f;
	private int m_counter;

	private bool m_start_detect;
	private bool m_filldata;

	private float m_lowestFPS = 60.0f;
	private float[] m_FPS = new float[20];

	void Start () {
		m_timer = Time.time;
	}
	
	void Update () {
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

		//Ignore first 2 seconds.
		if(Time.time - m_timer > 2) {
			m_start_detect = true;
		}
	}
	
	void OnGUI () {

		int w = Screen.width, h = Screen.height;
		
		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		// The font size is 4% of the screen height, so the text scales with resolution.
		style.fontSize = h * 4 / 100;
		style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;

		//FPS START DETEC
		m_FPS [m_counter] = fps;
		m_counter++;

		if (m_counter == m_FPS.Length) {
			m_counter = 0;
			m_filldata = true;
		}

		if (m_start_detect == true) {
			if(m_filldata == true) {
				if(m_lowestFPS > getAverageFPS()) {
					m_lowestFPS = getAverageFPS();
				}
			}
		}

		string text = string.Format("{0:0.0} ms ({1:0.} fps, lowest: {2:0.})", 
		                            msec, fps, m_lowestFPS);


		GUI.Label(rect, text, style);
	}

	private float getAverageFPS() {
		float total = 0;

		for(int i = 0; i < m_FPS.Length; i ++) {
		total += m_FPS[i];
		}

		return total / m_FPS.Length;
	}
}

/*
 * Slides the object back and forth along local x between -2 and 2, reversing and playing a turn
 * sound via the audio manager at each bound.
 */
using UnityEngine;

public class ObstacleMover : MonoBehaviour
{
    public int m_currentSpeed = 10;

    public int m_currentDirection;
    public AudioClip m_audioTurn;
    private void Start()
    {
        // A direction of 0 would stop all movement, since Update moves only for a positive or
        // negative value.
        m_currentDirection = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_currentDirection > 0)
        {
            transform.localPosition += new Vector3(m_currentDirection * m_currentSpeed, 0, 0) * Time.deltaTime;
            if (transform.localPosition.x >= 2)
            {
                Turn();
            }
        }
        else if (m_currentDirection < 0)
        {
            transform.localPosition += new Vector3(m_currentDirection * m_currentSpeed, 0, 0) * Time.deltaTime;
            if (transform.localPosition.x <= -2)
            {
                Turn();
            }

        }
    }

    public void Turn()
    {
        m_currentDirection = m_currentDirection * -1;
        Singleton<OAudioMgr>.Instance.PlaySFX(m_audioTurn, false);
    }
}

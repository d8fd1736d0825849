using UnityEngine;
using UnityEngine.EventSystems;


public class PhysicalDragThreshold : MonoBehaviour
{
    private const float inchToCm = 2.54f;

    [SerializeField]
    private EventSystem eventSystem = null;

    [SerializeField]
    private float dragThresholdCM = 0.5f;

    void Start()
    {
        if (eventSystem == null)
            eventSystem = GetComponent<EventSystem>();

        SetDragThreshold();
    }

    private void SetDragThreshold()
    {
        // A dpi of 0 means the density is unknown, and the event system keeps its own threshold.
        if (eventSystem != null && Screen.dpi > 0)
        {
            // Centimetres to pixels: 0.5 cm at 320 dpi gives 62.99, truncated to 62.
            eventSystem.pixelDragThreshold = (int)(dragThresholdCM * Screen.dpi / inchToCm);
        }
    }
}

/*
 * Pulls a UI Slider back toward position at a fixed rate every frame while it isn't dragged,
 * pausing whenever the drag callbacks set the dragging flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ThrottleSlider : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private Slider slider; 
    public float position;
    public float top_position;
    private bool dragging;
    public bool steering = false;
    public float steering_vel;

    void Start()
    {
        slider = gameObject.GetComponent<Slider>();
    }

    void Update()
    {
        if (!dragging)
        {
            // Values at or above top_position are left alone, so only a slider below that mark is
            // pulled back.
            if (slider.value < top_position)
            {
                if (steering == true)
                {
                    // Rate is 0.5 units per second times steering_vel, e.g. steering_vel 2 moves 1
                    // unit per second.
                    slider.value = Mathf.MoveTowards(slider.value, position, 0.5f * Time.deltaTime * steering_vel);
                }
                else
                {
                    slider.value = Mathf.MoveTowards(slider.value, position, 0.5f * Time.deltaTime);
                }
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
    }
}

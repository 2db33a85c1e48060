/*
 * Drives a floating on-screen joystick. The first pointer down claims it and shows the background
 * and thumb at the touch's height. Drags from that pointer update a normalized direction and a 0
 * to 1 strength written to PlayerControls.distance, and release resets both. GetDirection eases
 * toward the direction.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
public class TouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
    public GameObject player;
    public float smoothing;
    public float threshhold;
    public float threshholdSpeed;

    public Image joystickBackground;
    public Image joystickThumb;
 
    private Vector2 currentPosition;
    private Vector2 origin;
    private Vector2 direction;
    private Vector2 smoothDirection;
    private bool touched;
    /// <summary>
    /// Id of the pointer that owns the joystick; drag and up events from other pointers are
    /// ignored.
    /// </summary>
    private int pointerID;
    private float distance;
    private float distance2;

    float parentX;
    float parentY;

    float thisX;
    float thisY;

    void Awake()
    {
        direction = Vector2.zero;
        touched = false;
        joystickBackground.enabled = false;
        joystickThumb.enabled = false;

        parentX = joystickBackground.transform.parent.GetComponent<RectTransform>().rect.width;
        parentY = joystickBackground.transform.parent.GetComponent<RectTransform>().rect.height;

        // Background size in UI units; its width sets the joystick's horizontal position.
        thisX = joystickBackground.GetComponent<RectTransform>().rect.width;
        thisY = joystickBackground.GetComponent<RectTransform>().rect.height;
    }

    void Update()
    {
        if (touched == true)
        {
            distance2 = Vector2.Distance(currentPosition, origin);
        }
    }
 
    public void OnPointerDown(PointerEventData data) {

        // A second finger cannot move the joystick while the first is down.
        if (touched == false)
        {
            touched = true;
            pointerID = data.pointerId;

            // Only the height follows the touch; x is fixed at the background's width, so the
            // stick appears at the same horizontal spot each time.
            origin = new Vector2(thisX, data.position.y);

            joystickBackground.transform.position = origin;
            joystickThumb.transform.position = origin;
            joystickBackground.enabled = true;
            joystickThumb.enabled = true;
        }
    }
 
    public void OnDrag(PointerEventData data) 
    {
        if (data.pointerId == pointerID) 
        {
            currentPosition = data.position;
            Vector2 directionRaw = currentPosition - origin;
            direction = directionRaw.normalized;
            distance = Vector2.Distance(currentPosition, origin);
            // Clamping at 100 pixels keeps the value sent to the player between 0 and 1: a 50
            // pixel drag gives 0.5, 150 gives 1.
            if (distance > 100)
            {
                distance = 100;
            }
            player.GetComponent<PlayerControls>().distance = distance / 100;
            joystickThumb.transform.position = data.position;
        }
    }
 
    public void OnPointerUp(PointerEventData data) {
        if (data.pointerId == pointerID) 
        {
            distance = 0;
            player.GetComponent<PlayerControls>().distance = 0;
            direction = Vector2.zero;
            touched = false;
            joystickBackground.enabled = false;
            joystickThumb.enabled = false;
        }
    }
 
    /// <summary>
    /// Moves the smoothed direction at most smoothing per call, so the easing speed depends on how
    /// often this is called.
    /// </summary>
    public Vector2 GetDirection() {
        smoothDirection = Vector2.MoveTowards(smoothDirection, direction, smoothing);
        return smoothDirection;
    }
}

/*
 * Rotates a model about its vertical axis by dragging, then lets it coast after release. OnTouch
 * and OnRelease must be called from input events to bracket a drag. In between, Update maps
 * horizontal drag to a yaw offset from the rotation at touch start. Afterwards the last frame's
 * drag speed spins the model while it decays.
 */
using UnityEngine;

public class SpinModelOnSwipe : MonoBehaviour
{
    public RectTransform modelTransform;
    public float panSensitivity = 0.5f;
    public float spinSpeed = 10;
    public float spinDeceleration = 5;

    private Vector3 defaultEulers;
    private Vector2 velocity;
    private Vector3 startEulers, targetEulers;

    private bool touchActive;
    private Vector2 startTouchPos, prevTouchPos;

    void Start()
    {
        defaultEulers = modelTransform.localEulerAngles;

        targetEulers = startEulers;
    }

    public void ResetRotation()
    {
        velocity = Vector2.zero;
        modelTransform.localEulerAngles = defaultEulers;
    }

    void Update()
    {
        if (touchActive)
        {
            Vector2 dif = startTouchPos - GetInputPosition();
            // Dragging 100 pixels right with panSensitivity 0.5 turns the model -50 degrees about
            // Y.
            modelTransform.localEulerAngles = startEulers + new Vector3(0, panSensitivity * dif.x, 0);

            velocity.x = GetInputPosition().x - prevTouchPos.x;
            prevTouchPos = GetInputPosition();
        }
        else
        {
            velocity = Vector2.Lerp(velocity, Vector2.zero, spinDeceleration * Time.deltaTime);
            // A last-frame drag of 20 pixels with spinSpeed 10 starts at 200 degrees per second in
            // the drag's direction and fades at a rate set by spinDeceleration.
            modelTransform.Rotate(Vector3.up, spinSpeed * -velocity.x * Time.deltaTime, Space.World);
        }
    }

    private Vector2 GetInputPosition()
    {
        Vector2 pos = Vector2.zero;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            pos = Input.mousePosition;
        }
        else if (Input.touchCount > 0)
        {
            pos = Input.GetTouch(0).position;
        }

        return pos;
    }

    public void OnTouch()
    {
        touchActive = true;

        startTouchPos = GetInputPosition();
        prevTouchPos = startTouchPos;
        startEulers = modelTransform.localEulerAngles;
    }

    public void OnRelease()
    {
        touchActive = false;
    }
}

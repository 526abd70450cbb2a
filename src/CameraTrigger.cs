/*
 * Zooms the main camera's orthographic size between two values when something enters, animating
 * over duration seconds in FixedUpdate. Only one transition runs at a time; entering sets its flag
 * and resets progress.
 */
using UnityEngine;

// Make sure the object has a collider attached.
[RequireComponent(typeof(Collider))]
public class CameraTrigger : MonoBehaviour
{
    // Animate the camera zooming
    public bool zoomIn;
    public bool zoomOut;
    public float zoomInSize = 4.5f;
    public float zoomOutSize = 8f;
    public float duration = 1;
    private float elapsed = 0;
    private bool transitionIn = false;
    private bool transitionOut = false;

    private void Start()
    {
        if(zoomIn && zoomOut)
        {
            Debug.LogWarning("zoomIn and zoomOut are both true, it will use zoomIn for the animation.");
        }
    }

    void FixedUpdate()
    {
        if (transitionOut)
        {
            // elapsed is the 0–1 lerp fraction; with duration 1 and a 0.02 s physics step it grows
            // 0.02 per step, so the zoom ends after about 50 steps.
            elapsed += Time.deltaTime / duration;
            CameraController.instance.GetComponent<Camera>().orthographicSize = Mathf.Lerp(zoomInSize, zoomOutSize, elapsed);
            if (elapsed > 1)
            {
                transitionOut = false;
                transitionIn = false;
            }
        }

        if (transitionIn)
        {
            elapsed += Time.deltaTime / duration;
            CameraController.instance.GetComponent<Camera>().orthographicSize = Mathf.Lerp(zoomOutSize, zoomInSize, elapsed);
            if (elapsed > 1)
            {
                transitionOut = false;
                transitionIn = false;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The size check skips a zoom the camera is already at, and the flag check stops a repeat
        // entry from restarting a running zoom; zoomIn wins when both are set.
        if(zoomIn && CameraController.instance.GetComponent<Camera>().orthographicSize != zoomInSize && !transitionIn)
        {
            transitionIn = true;
            transitionOut = false;
            elapsed = 0;
        }
        else if(zoomOut && CameraController.instance.GetComponent<Camera>().orthographicSize != zoomOutSize && !transitionOut)
        {
            transitionOut = true;
            transitionIn = false;
            elapsed = 0;
        }
    }
}

/*
 * Snaps a spinning rigidbody door to fixed yaw steps. Each physics step, the door is stopped
 * exactly on the next multiple of 360/steps once it passes it in the direction of spin.
 * currentRotation holds the last snapped angle.
 */
using UnityEngine;

public class RotatingDoor : MonoBehaviour
{
    public int steps = 4;

    private Rigidbody rigid;
    private Connectable connectableComponent;
    private float currentRotation;
    private int stepSize;
    private int nextStep;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        // This is integer division: steps 4 gives 90 and steps 7 gives 51, while steps 0 throws.
        stepSize = 360 / steps;
        currentRotation = transform.rotation.eulerAngles.y;
    }

    void FixedUpdate()
    {
        Vector3 rotation = rigid.angularVelocity;

        if (rotation.y > 0)
        {
            nextStep = Mathf.RoundToInt(currentRotation) + stepSize;
            // Passing 360 wraps to 0, which the branch below handles by waiting for the angle to
            // drop under one step.
            if (nextStep == 360)
                nextStep = 0;

            if (transform.rotation.eulerAngles.y > nextStep && nextStep != 0)
            {
                StopRotation(nextStep);
            }
            else if (nextStep == 0)
            {
                if (transform.rotation.eulerAngles.y < stepSize)
                    StopRotation(0);
            }
        }
        else if (rotation.y < 0)
        {
            nextStep = Mathf.RoundToInt(currentRotation) - stepSize;

            // Example with stepSize 90: starting from 0, 0 - 90 = -90 wraps to 270.
            if (nextStep == -stepSize)
                nextStep = 360 - stepSize;

            if (transform.rotation.eulerAngles.y < nextStep && nextStep != -stepSize)
            {
                StopRotation(nextStep);
            }
            else if (nextStep == 0)
            {
                if (transform.rotation.eulerAngles.y > 360 - stepSize)
                    StopRotation(0);
            }
        }
    }

    void StopRotation(float yPos)
    {
        transform.eulerAngles = new Vector3(0, yPos, 0);

        Vector3 rotation = rigid.angularVelocity;
        rotation.y = 0;
        currentRotation = transform.rotation.eulerAngles.y;

        rigid.angularVelocity = rotation;
    }
}

/*
 * While active, spins a blade axis at rotationsPerMinute and the blade four times faster on it;
 * the child emission switch follows its state.
 */
using UnityEngine;

public class RotatingBladetrap : Switchable
{
    public GameObject bladeAxis;
    public GameObject blade;

    public float rotationsPerMinute = 10;

    EmissionSwitch emission;

    void Awake()
    {
        emission = GetComponentInChildren<EmissionSwitch>();
    }

    protected override void Start()
    {
        if (startsActive)
        {
            Activate();
        }
        base.Start();
    }

    void FixedUpdate()
    {
        if (isActive)
        {
            // 6 degrees per second is one revolution per minute, so 10 rpm turns 60 degrees per
            // second.
            bladeAxis.transform.Rotate(0, 6f * rotationsPerMinute * Time.deltaTime, 0);
            blade.transform.Rotate(0, 6f * rotationsPerMinute * 4f * Time.deltaTime, 0);
        }
    }

    public override void Activate()
    {
        emission.Activate();
        base.Activate();
    }

    public override void Deactivate()
    {
        emission.Deactivate();
        base.Deactivate();
    }

}

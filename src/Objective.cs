/*
 * Objective switches unlock player abilities when activated: the airgun pickup, dashing and
 * secondary fire. Their Start and Deactivate are empty, so startsActive has no effect and nothing
 * is undone. KillObjective counts enemy deaths from GameManager's event and calls
 * ActivateSwitchables once the count reaches requiredKills.
 */
using UnityEngine;

public class AirgunPickupObjective : Switchable
{
    public Airgun airgun;
    public TurnObjectOnOff playerAirgunModel;
    public TurnObjectOnOff airgunModelOnGround;
    public TurnObjectOnOff airgunAimIndicator;

    protected override void Start()
    {
    }

    public override void Activate()
    {
        airgun.canFire = true;
        playerAirgunModel.Activate();
        airgunAimIndicator.Activate();
        airgunModelOnGround.Deactivate();
    }

    public override void Deactivate()
    {
    }
}

public class GainDashObjective : Switchable
{
    public PlayerController player;

    protected override void Start()
    {
    }

    public override void Activate()
    {
        player.canDash = true;
    }

    public override void Deactivate()
    {
    }
}

public class GainSecondaryFireObjective : Switchable
{
    public Airgun airgun;

    protected override void Start()
    {
    }

    public override void Activate()
    {
        airgun.secondaryLocked = false;
    }

    public override void Deactivate()
    {
    }
}

public class KillObjective : Trigger
{
    public int requiredKills;
    public int currentKills;

    public override void Activate()
    {
        isActive = true;
        // Unsubscribed first, so activating again does not add the handler twice.
        GameManager.instance.onEnemyDied -= hasKilledEnemy;
        GameManager.instance.onEnemyDied += hasKilledEnemy;
    }

    public override void Deactivate()
    {
        isActive = false;
        GameManager.instance.onEnemyDied -= hasKilledEnemy;
        // Resetting the counter makes a later Activate count from zero again.
        currentKills = 0;
    }

    void hasKilledEnemy()
    {
        if (!isActive)
            return;

        currentKills++;

        // Example: with requiredKills 3 this fires on the third death, and with requiredKills 0 it
        // fires on the first.
        if (currentKills >= requiredKills)
        {
            ActivateSwitchables();
            // Deactivating afterwards unsubscribes, so further deaths are not counted.
            Deactivate();
        }
    }
}

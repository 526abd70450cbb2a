/*
 * A pit whose pole sinks and shrinks while the pit is active and rises and regrows when it is
 * deactivated. FixedUpdate animates the pole from the flags that PoleSwitch sets. The fully
 * lowered pole puts the object on the Traps layer, and the fully raised one puts it back on
 * Walkable. When a chain pit is set, this pit's filled count moves to the chain pit each frame,
 * and an inactive chain pit deactivates this one.
 */
using UnityEngine;

public class HexagonPitLogic : PitLogic
{
    public GameObject pole;
    private Vector3 poleScale;
    private Vector3 originPos;
    private Vector3 targetPos;
    public float shrinkSpeed = 0.1f;
    private bool changePole = false;
    private bool deflate = false;
    private bool deflated = false;
    private bool shrunk = false;
    private bool grown = false;
    private bool down = false;
    private bool up = false;
    public HexagonPitLogic chainTrap;

    protected override void Start()
    {
        poleScale = pole.transform.localScale;
        originPos = pole.transform.position;
        // The lowered position is one unit below the starting position.
        targetPos = originPos;
        targetPos -= Vector3.up;
        if (!isActive && startsActive)
        {
            Activate();
        }
        base.Start();
    }

    protected override void Update()
    {
        if (!isActive)
        {
            // Deactivate is called again every frame until the pole has fully risen; it only
            // resets the rise flags, which FixedUpdate sets again from the pole's real scale and
            // position.
            if (deflated)
            {
                Deactivate();
            }
        }

        if (chainTrap != null)
        {
            // The count moves to the chain pit and is cleared here before base.Update runs, so
            // triggerAmount is reached on the chain pit instead.
            if(enemiesFilled != 0)
            {
                chainTrap.addEnemies(enemiesFilled);
                enemiesFilled = 0;
            }

            if(!chainTrap.isActive)
            {
                Deactivate();
            }
        }

        base.Update();
    }

    void FixedUpdate()
    {
        if (changePole)
        {
            if (deflate && !deflated)
            {
                // Shrinks uniformly at shrinkSpeed per second until x reaches 0.1; from 1 at the
                // default 0.1 that takes about nine seconds, while the pole sinks one unit per
                // second.
                if (pole.transform.localScale.x > 0.1f)
                {
                    pole.transform.localScale -= Vector3.one * Time.deltaTime * shrinkSpeed;
                }
                else
                {
                    shrunk = true;
                }

                if (Vector3.Distance(pole.transform.position, targetPos) > 0.01)
                {
                    pole.transform.position = Vector3.MoveTowards(pole.transform.position, targetPos, Time.deltaTime);
                }
                else
                {
                    down = true;
                }

                // Both the shrink and the descent must finish before the layer becomes Traps.
                if (shrunk && down)
                {
                    deflated = true;
                    deflate = false;
                    changePole = false;
                    SwitchLayer("Traps");
                }
            }
            else if (deflated)
            {
                if (!pole.GetComponent<PitDamageTrigger>().damage)
                {
                    // The pole damages enemies that hit it while rising; damage is turned off once
                    // it is back up.
                    pole.GetComponent<PitDamageTrigger>().damage = true;
                }

                if (pole.transform.localScale.x < 1)
                {
                    pole.transform.localScale += Vector3.one * Time.deltaTime * shrinkSpeed;
                }
                else
                {
                    grown = true;
                }

                if (Vector3.Distance(pole.transform.position, originPos) > 0.01)
                {
                    pole.transform.position = Vector3.MoveTowards(pole.transform.position, originPos, Time.deltaTime);
                }
                else
                {
                    up = true;
                }

                if (grown && up)
                {
                    pole.GetComponent<PitDamageTrigger>().damage = false;
                    deflated = false;
                    changePole = false;
                    SwitchLayer("Walkable");
                }
            }
        }
    }

    public override void Activate()
    {
        isActive = true;
        EmissionSwitch[] emission = GetComponentsInChildren<EmissionSwitch>();
        foreach (EmissionSwitch item in emission)
        {
            item.Activate();
        }
        PoleSwitch(true);
    }

    public override void Deactivate()
    {
        PoleSwitch(false);
        EmissionSwitch[] emission = GetComponentsInChildren<EmissionSwitch>();
        foreach (EmissionSwitch item in emission)
        {
            item.Deactivate();
        }
        isActive = false;
    }

    void OnTriggerEnter(Collider collider)
    {
        // Destroy all enemeis that enter the pit
        if (isActive)
        {
            if (collider.tag == "Enemy")
            {
                // An enemy's score is added to the fill count, then any damageable is dealt 100
                // damage.
                enemiesFilled += collider.GetComponent<Enemy>().scoreValue;
            }

            IDamageable dmg = collider.GetComponent<IDamageable>();

            if (dmg != null)
            {
                dmg.TakeDamage(100, true);
            }
        }
    }

    private void PoleSwitch(bool shouldDeflate)
    {
        if (shouldDeflate)
        {
            deflate = true;
            // A pole still rising turns back and lowers from where it is.
            deflated = false;
            shrunk = false;
            down = false;
        }
        else
        {
            // A pole still lowering turns back and rises from where it is.
            if (deflate)
                deflated = true;
            deflate = false;
            grown = false;
            up = false;
        }
        // FixedUpdate picks the lowering or rising branch from deflate and deflated on the next
        // physics step.
        changePole = true;
    }

    public void addEnemies(int enemyCount)
    {
        // Called by a pit chained to this one to add its filled count.
        enemiesFilled += enemyCount;
    }
}

/*
 * A pit trap that counts the score of the enemies it kills. Once the count reaches triggerAmount,
 * it optionally activates a target trap and deactivates itself. Active, it shows the first child's
 * renderer and puts the object and its children on the Traps layer; inactive, it hides the
 * renderer and uses Walkable. Update also reconciles isActive with isDeactivated, so a change made
 * directly to isActive gets applied.
 */
using UnityEngine;

public class PitLogic : Switchable
{
    private Renderer pitRenderer;
    public bool isTrigger;
    public int triggerAmount = 5;
    public Switchable targetTrap;
    protected int enemiesFilled = 0;
    private bool isDeactivated = false;


    protected override void Start()
    {
        pitRenderer = transform.GetChild(0).GetComponent<Renderer>();
        if(startsActive)
        {
            Activate();
        }
        base.Start();
    }

    protected virtual void Update()
    {

        if (isActive && enemiesFilled >= triggerAmount)
        {
            if (isTrigger && targetTrap != null)
            {
                targetTrap.Activate();
            }
            // Deactivating after firing means the target is activated once until the pit is
            // reactivated.
            Deactivate();
        }

        if (isActive)
        {
            if (isDeactivated)
            {
                Activate();
            }
        }
        else if(!isActive && !isDeactivated)
        {
            Deactivate();
        }
    }

    // Switch material to active and switch layer to traps
    public override void Activate()
    {
        isDeactivated = false;
        pitRenderer.enabled = true;
        isActive = true;
        SwitchLayer("Traps");
    }

    // Switch material to deactivted and switch layer to walkable
    public override void Deactivate()
    {
        isDeactivated = true;
        pitRenderer.enabled = false;
        isActive = false;
        SwitchLayer("Walkable");
    }

    // Destroy all enemeis that enter the pit
    void OnCollisionEnter(Collision collision)
    {
        if (isActive)
        {
            if (collision.collider.tag == "Enemy")
            {
                enemiesFilled += collision.collider.GetComponent<Enemy>().scoreValue;
                // Each enemy adds its score value and then takes 100 damage; a player takes 100 as
                // well.
                collision.collider.GetComponent<Enemy>().TakeDamage(100, false);
            }

            if (collision.collider.gameObject.tag == "Player")
            {
                collision.collider.GetComponent<PlayerController>().TakeDamage(100, true);
            }
        }
    }

    public bool GetActive()
    {
        return isActive;
    }

    protected void SwitchLayer(string layer)
    {
        gameObject.layer = LayerMask.NameToLayer(layer);

        foreach (Transform item in gameObject.GetComponentsInChildren<Transform>())
        {
            if (item == null)
                continue;

            item.gameObject.layer = LayerMask.NameToLayer(layer);
        }

        // Graphs are updated within the collider's bounds so pathfinding reflects the layer
        // change.
        AstarPath.active.UpdateGraphs(gameObject.GetComponent<Collider>().bounds);
    }
}

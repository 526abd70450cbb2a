using UnityEngine;

/// <summary>
/// The air ball fired by the Airgun's secondary fire. It flies until it hits something solid and
/// then bursts into its explosion; triggers such as AirBallTrigger let it pass.
/// </summary>
public class AirBullet : MonoBehaviour
{
    // An Airsplosion prefab.
    public GameObject explosion;

    void OnCollisionEnter(Collision collision)
    {
        Detonate();
    }

    public void Detonate()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        Remove();
    }

    public void Remove()
    {
        // The Airgun's own ball going away re-arms its secondary fire.
        Airgun airgun = GameManager.instance.GetPlayer().GetUtility() as Airgun;
        if (airgun != null && airgun.getCurrentBullet() == gameObject)
            airgun.isAirBallAirbone = false;

        Destroy(gameObject);
    }
}

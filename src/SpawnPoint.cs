using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A point that places a supplied enemy at its position, with a particle and sound.
/// </summary>
public class ManagedSpawnPoint : Switchable
{

    protected Vector3 position;
    public GameObject SpawnParticle;

    protected override void Start()
    {
        base.Start();
        // Position is cached once, so moving the point later does not move its spawns.
        position = transform.position;
    }

    public Vector3 GetPosition()
    {
        return position;
    }

    public virtual void Spawn(GameObject enemyToSpawn, bool force = true)
    {
        // With force false an inactive point does nothing; with force true it switches itself on
        // first.
        if (!isActive && !force)
            return;

        if (!isActive && force)
            base.Activate();

        // The enemy is lifted by twice its y scale so it does not start inside the floor.
        Instantiate(SpawnParticle, new Vector3(GetPosition().x, GetPosition().y + enemyToSpawn.transform.localScale.y * 2f, GetPosition().z), Quaternion.identity);
        SoundManager.instance.PlaySingle("Enemy_spawn", transform.position);
        enemyToSpawn.transform.position = new Vector3(GetPosition().x, GetPosition().y + enemyToSpawn.transform.localScale.y * 2f, GetPosition().z);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.0f, 0.0f, 0.5f, 0.3F);
        Gizmos.DrawWireCube(new Vector3(position.x, position.y + transform.localScale.y, position.z), new Vector3(1, 2, 1));
    }
}

/// <summary>
/// Spawns one pooled enemy every spawnInterval, blinking first, up to maxSpawns in total and
/// maxSpawnsAlive at once.
/// </summary>
public class SpawnPoint : ManagedSpawnPoint
{
    // The prefab of the enemy which this point spawns
    public GameObject enemy;
    // The amount of time between spawning the first and the second
    public float spawnInterval;
    // The amount time left until spawning an enemy
    public float timeLeftTillSpawn;
    // The amount of enemies this spawnpoint spawns before it deactivates
    public int maxSpawns;
    // The amount of enemies which can be alive at the same time, which are spawned by this spawnpoint
    public int maxSpawnsAlive;

    // Should it blink or not
    private bool isBlinking;
    // Is the amont of enemies which are currently alive equal to the maximum amount of enemies which are allowed to be alive
    private bool hasReachedMaxEnemies;
    // The amount of enemies this spawnpoint has spawned
    int spawnedEnemies;
    // The amount of alive enemies this spawnpoint has spawned
    int spawnedEnemiesAlive;

    float nextSpawnTime;
    // The time where the blinking starts
    float timeLeftToStartBlinking = 4.0f;
    // The speed of the blinking when timeLeftTillSpawn equals timeLeftToStartBlinking
    float slowestBlinkSpeed = 0.5f;
    // The amount of time the spawner blinks before deactivating when it has spawned its maximum amount of enemies
    float spawnDuration = 1f;

    EmissionSwitch emissionSwitch;
    List<Transform> waypoints;

    /// <summary>
    /// Fetched in Awake so Activate and Deactivate called from Start can use it.
    /// </summary>
    public void Awake()
    {
        emissionSwitch = GetComponentInChildren<EmissionSwitch>();
    }

    // Initializes the spawnpoint
    protected override void Start()
    {
        // Save the waypoints which are located inside this prefab
        waypoints = transform.Cast<Transform>().Where(c => c.gameObject.tag == "Waypoint").ToList();
        // Start replaces the base Start and sets position itself, so no base.Start call is needed.
        position = transform.position;

        if (startsActive)
            Activate();
        else
            Deactivate();
    }

    // Update is called once per frame
    void Update()
    {
        // Check if this spawnpoint is active
        if (!isActive)
            return;

        // Check if the maximum amount of enemies have been spawned and are still alive
        if (hasReachedMaxEnemies && spawnedEnemiesAlive >= maxSpawnsAlive)
            return;

        // Check if an enemy was reached the maximum amount of spawnable enemies and is now dying
        if (hasReachedMaxEnemies && spawnedEnemiesAlive < maxSpawnsAlive)
        {
            // When an enemy from a full point dies, the wait restarts from now instead of spawning
            // at once.
            nextSpawnTime = Time.time + spawnInterval;
            hasReachedMaxEnemies = false;
        }

        // Kept public so the Blinking coroutine can scale its speed from it.
        timeLeftTillSpawn = nextSpawnTime - Time.time;

        // Check if its time to start the spawn eningne thing
        if (timeLeftTillSpawn <= timeLeftToStartBlinking && !isBlinking)
        {
            isBlinking = true;
            // Started by name so Deactivate can stop it by the same name.
            StartCoroutine("Blinking");
        }

        // Check if its time to spawn an enemy
        if (timeLeftTillSpawn <= 0)
        {
            Spawn();
        }
    }

    // Activates the spawn point
    public override void Activate()
    {
        if (isActive)
            return;

        // A point waiting at its alive limit refuses reactivation.
        if (hasReachedMaxEnemies)
            return;

        emissionSwitch.Deactivate();
        // The first spawn comes one interval after activation, not at once.
        nextSpawnTime = Time.time + spawnInterval;

        base.Activate();
    }

    // Deactivates the spawnpoint
    public override void Deactivate()
    {
        base.Deactivate();
        StopCoroutine("Blinking");
        isBlinking = false;
        timeLeftTillSpawn = 0;
        emissionSwitch.Off();
    }

    /*
     * Spawns the enemy of this spawnpoint
     */
    public void Spawn()
    {
        // Pooled objects are reused, so onDeath is added again on every spawn of the same
        // instance.
        GameObject enemy = ObjectPooler.instance.GetObjectByName(this.enemy.name, true);

        Enemy enemyComponent = enemy.GetComponent<Enemy>();
        enemyComponent.setWaypoints(waypoints);
        enemyComponent.onDeath += onSpawnedEnemyDied;

        // Spawn the enemy
        base.Spawn(enemy);
        // The light stays on for spawnDuration after a spawn and then goes out.
        StartCoroutine(EndSpawning());

        // Set the time till the next enemy can be spawned to zero
        timeLeftTillSpawn = 0;
        // Reaching maxSpawns is checked only in EndSpawning, so the point switches off one
        // spawnDuration later.
        spawnedEnemies++;
        spawnedEnemiesAlive++;

        if (spawnedEnemiesAlive >= maxSpawnsAlive)
        {
            // No next time is set here; Update sets it when an enemy dies.
            hasReachedMaxEnemies = true;
        }
        else
            nextSpawnTime = Time.time + spawnInterval;
    }

    /*
     * A coroutine which makes the spawnpoints light blink to
     * visualize the time till the next enemy comes
     */
    public IEnumerator Blinking()
    {
        while (timeLeftTillSpawn > 0)
        {
            emissionSwitch.Toggle();
            // Wait shrinks with time left: 4 s left gives 0.5 s, 1 s left gives 0.125 s.
            yield return new WaitForSeconds(slowestBlinkSpeed * (timeLeftTillSpawn / timeLeftToStartBlinking));
        }
        isBlinking = false;

        // Turn the leds on after blinking
        emissionSwitch.Activate();

        yield return null;
    }

    /*
     * A coroutine which watches over the duration of the "spawning"
     */
    public IEnumerator EndSpawning()
    {
        yield return new WaitForSeconds(spawnDuration);
        emissionSwitch.Deactivate();

        if (spawnedEnemies >= maxSpawns)
            Deactivate();
    }

    private void onSpawnedEnemyDied()
    {
        spawnedEnemiesAlive--;
    }

    /*
     * Visualizes the spawnpoints properties outside of runtime in the editor
     */
    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.0f, 0.0f, 0.5f, 0.3F);
        Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y + transform.localScale.y, transform.position.z), new Vector3(1, 2, 1));

        // Rebuilt every draw so waypoint children added in the editor show up.
        waypoints = transform.Cast<Transform>().Where(c => c.gameObject.tag == "Waypoint").ToList();

        foreach (Transform t in waypoints)
        {
            Gizmos.DrawWireCube(new Vector3(t.position.x, t.position.y + 2, t.position.z), new Vector3(0.2f, 0.2f, 0.2f));
            Gizmos.DrawLine(new Vector3(t.position.x, t.position.y + 2f, t.position.z), new Vector3(t.position.x, t.position.y + 3, t.position.z));
        }
    }
}

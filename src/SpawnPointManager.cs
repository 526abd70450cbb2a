/*
 * While active, spawns an enemy every spawnInterval seconds. It takes a random enemy from the pool
 * by prefab name, aims it at the player, and places it at a random managed spawn point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnPointManager : Switchable
{
    public ManagedSpawnPoint[] spawnPoints;
    public List<GameObject> enemies;
    public float spawnInterval = 4f;

    float nextSpawnTime;

    protected override void Start()
    {
        nextSpawnTime = Time.time;
        // Persists across scene loads, and skips base.Start, so startsActive does not activate it.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isActive)
            return;

        if (Time.time > nextSpawnTime)
        {
            nextSpawnTime = Time.time + spawnInterval;

            Spawn();
        }
    }

    public void Spawn()
    {
        int spawnIndex = Random.Range(0, spawnPoints.Length);
        int enemyIndex = Random.Range(0, enemies.Count);

        ManagedSpawnPoint spawnPoint = spawnPoints[spawnIndex];
        GameObject enemy = ObjectPooler.instance.GetObjectByName(enemies[enemyIndex].name, true);
        enemy.GetComponent<Enemy>().target = GameManager.instance.GetPlayer().transform;
        // The default force argument places the enemy even at an inactive point and activates that
        // point.
        spawnPoint.Spawn(enemy);
    }
}

/*
 * Recycles batteries as the player advances along z: each time a checkpoint is passed, the front
 * battery is reset, respawned 20 units beyond the last spawn point and moved to the back of the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MSingleton<ObstacleManager>
{
    public List<Battery> obstacles = new List<Battery>();
    public List<Battery> constObstacles = new List<Battery>();
    public Transform player;

    private float nextCheckPoint = 30f;
    private float nextSpawnPoint = 80f;

    private void Update()
    {
        if (player.position.z >= nextCheckPoint)
        {
            // The first pass at z 30 spawns at 100 and sets the next checkpoint to 50, so the
            // 50-unit gap between them never changes.
            nextSpawnPoint += 20;

            obstacles[0].Reset();
            obstacles[0].Activate(new Vector3(0, 0, nextSpawnPoint));

            nextCheckPoint += 20;

            Battery temp = obstacles[0];
            obstacles.RemoveAt(0);
            obstacles.Add(temp);
        }
    }

    public void Reset()
    {
        nextCheckPoint = 30f;
        nextSpawnPoint = 80f;

        foreach (var item in obstacles)
        {
            item.Reset();
        }

        foreach (var item in constObstacles)
        {
            item.capacity = 0.99f;
            item.UpdateIndicator();
            item.isEmpty = false;
        }
    }
}

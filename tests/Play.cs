using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game started through the host, as `dotnet run --project host` starts it, with what it logs.
/// </summary>
public class Play
{
    public readonly GameHost host;
    public readonly List<string> log = new List<string>();

    public Play()
    {
        Application.logMessageReceived += (condition, stack, type) => log.Add(condition);
        host = new GameHost();
    }

    public Play run(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.run(command);
        }
        return this;
    }

    public string screen()
    {
        return host.screen();
    }

    /// <summary>
    /// The splash, then the main menu.
    /// </summary>
    public static Play menu()
    {
        return new Play().run("seconds 3");
    }

    /// <summary>
    /// A run started from the main menu's start button.
    /// </summary>
    public static Play drive()
    {
        return menu().run("tap b_start", "frames 2");
    }

    /// <summary>
    /// Stops the traffic of a run, so that nothing but the test's own doings reaches the car.
    /// </summary>
    public static void no_traffic()
    {
        var spawn = CGameManager.Instance.SpawnManager;
        spawn.GetComponent<CNormalSpawnState>().StopAllCoroutines();
        spawn.clear_live_objects();
        spawn.prev_object = null;
    }

    /// <summary>
    /// Spawns the item row idx, standing still, in a lane, the given distance ahead of the car's
    /// nose.
    /// </summary>
    public static CObjectMovement put(int idx, int lane, float ahead)
    {
        var spawned = CGameManager.Instance.SpawnManager.spawn(lane, RefItem.find(idx), 0f, false).GetComponent<CObjectMovement>();
        spawned.update_speed(0f);
        Vector3 position = spawned.body.position;
        position.z = car.transform.position.z + ahead + 2f;
        spawned.body.position = position;
        return spawned;
    }

    public static CSimpleCarMovement car
    {
        get { return Object.FindObjectOfType<CSimpleCarMovement>(); }
    }
}

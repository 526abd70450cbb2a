using UnityEngine;
using Xunit;

// The engine stand-in's world is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world with the example's scenes registered.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Reset();
        Scenes.Register();
    }

    /// Lays out what every level holds (managers, HUD, camera, player with the air gun) and the
    /// test's own objects, as one scene, then runs the first frame.
    protected static void Level(System.Action content = null)
    {
        EngineHost.Build(() =>
        {
            Scenes.Essentials();
            if (content != null)
                content();
        });
        EngineHost.Frame();
    }
}

using UnityEngine;

/// <summary>
/// Plain data for a world-map notice: player position, scene, town, index and two flags.
/// </summary>
public struct WorldMapNotifyEvent
{
    public Vector2 PlayerPos;
    public sSceneType SceneData;
    public bool ShowWarrior;
    public sWorldMapTown TownData;
    public int index;
    public bool isLock;
}

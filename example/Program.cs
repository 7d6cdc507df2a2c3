// The start: does the engine's part. It builds the scene, runs frames, hands in the player's clicks
// and keys, and prints what happens.
using System;
using UnityEngine;

// A scene must exist before the first frame, since the frames run whatever objects the scene
// holds.
var scene = new Scene();
// One frame runs before the battle starts, so each active behaviour has already run its Start.
EngineHost.Frame();
scene.Manager.Start_Battle();
Console.WriteLine($"Level {GPManager.LevelNum} started: player gate {scene.PlayerGate.Health}, enemy gate {scene.EnemyGate.Health}");
Place("Tank_1", 0);
Place("Plane_1", 2);
// At 0.02 s a frame, 3000 frames give at most 60 s of game time, and the loop stops early once the
// level is won or lost.
for (int frame = 1; frame <= 3000 && !GPManager.LevelCompleted && !GPManager.LevelLost; frame++)
{
    EngineHost.Frame();
    if (frame % 100 == 0)
        Console.WriteLine($"t={Time.time:F1}s player units {scene.PlayerContainer.childCount}, enemy units {scene.EnemiesContainer.childCount}; " +
            $"gates: player {scene.PlayerGate.Health}, enemy {scene.EnemyGate.Health}");
}
Console.WriteLine(GPManager.LevelCompleted ? "Level completed" : GPManager.LevelLost ? "Level lost" : "No result");
Console.WriteLine($"Gates: player {scene.PlayerGate.Health}, enemy {scene.EnemyGate.Health}; LevelNum {GPManager.LevelNum}");
// A released key shows in Input.GetKeyUp only during the following frame, so one more frame runs
// before HasQuit is read.
EngineHost.ReleaseKey(KeyCode.Escape);
EngineHost.Frame();
Console.WriteLine($"Escape released; the app quit: {EngineHost.HasQuit}");

void Place(string army, int tile)
{
    scene.Manager.Chose_Army(army);
    scene.Tiles[tile].SendMessage("OnMouseDown");
    // SetParent appends to the children list, so the unit this click placed is read as
    // PlayerContainer's last child.
    var unit = scene.PlayerContainer.GetChild(scene.PlayerContainer.childCount - 1);
    Console.WriteLine($"Placed {unit.name} at {unit.position}; {army} left to place: {scene.Armies.Armies[Array.FindIndex(scene.Armies.Armies, a => a.Name == army)].CountText.text}");
}

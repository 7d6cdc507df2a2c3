/*
 * Places the player's chosen army unit on the clicked tile, but only while a battle is running and
 * the level is neither won nor lost. A click first scans PlayerContainer for a unit already at
 * this tile's ground position. Then ArmyManager is asked to create the fighter. Only if that
 * returns true is the prefab loaded from Resources, raised to its height, tagged, parented, turned
 * and followed by a refresh of the chosen values.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CreateSelected : MonoBehaviour
{

    public Transform PlayerContainer;
    private void OnMouseDown()
    {
        if (GPManager.StartBattle && !GPManager.LevelCompleted && !GPManager.LevelLost)
        {
            bool CanPlace = true;
            // Ground units sit at y 0.75, so this is where a ground unit on this tile would be; a
            // plane at y 5 above the tile does not match.
            Vector3 Pos = new Vector3(transform.position.x, 0.75f, transform.position.z);
            for (int i = 0; i < PlayerContainer.childCount; i++)
            {
                if (PlayerContainer.GetChild(i).position == Pos)
                {
                    // Only a chosen cannon is blocked by an occupied tile; other kinds can still
                    // be placed there.
                    if (GPManager.instance.ChosedArmyName == "Cannon_1" || GPManager.instance.ChosedArmyName == "Cannon_2" || GPManager.instance.ChosedArmyName == "Cannon_3")
                    {
                        CanPlace = false;
                    }
                }
            }
            // IsPointerOverGameObject keeps a click on a UI element from also placing a unit on
            // the tile under it.
            if (CanPlace && GPManager.instance.ChosedArmyName != string.Empty && !EventSystem.current.IsPointerOverGameObject())
            {
                if (ArmyManager.instance.CreateFighterInGamePlay(GPManager.instance.ChosedArmyName))
                {
                    Transform army_gameobject = Instantiate(Resources.Load("Army/" + GPManager.instance.ChosedArmyName, typeof(Transform)), transform.position, Quaternion.identity) as Transform;
                    if (GPManager.instance.ChosedArmyName == "Plane_1" || GPManager.instance.ChosedArmyName == "Plane_2")
                    {
                        // Planes fly at height 5, and their "Attack" child also gets the Player
                        // tag.
                        army_gameobject.position = new Vector3(army_gameobject.position.x, 5, army_gameobject.position.z);
                        army_gameobject.Find("Attack").tag = "Player";
                    }
                    else
                    {
                        army_gameobject.position = new Vector3(army_gameobject.position.x, 0.75f, army_gameobject.position.z);
                    }

                    army_gameobject.tag = "Player";
                    army_gameobject.parent = PlayerContainer;
                    army_gameobject.eulerAngles = new Vector3(0, 90, 0);
                    ArmyManager.instance.UpdateChosedValues_GamePlay();
                }
            }

        }
    }
}

/*
 * Picks a random light angle and colour preset plus a random ground texture, and applies them to
 * shared materials. StartChanges needs Start to have run first, because Start finds the light by
 * the name "Directional Light".
 */
using UnityEngine;

public class DayNightManager : MonoBehaviour
{

    public static DayNightManager instance;
    public Material Ground;
    public Material Wall;
    public Material Mountain1;
    public Material Mountain2;
    public Material Buildings;
    public Texture2D[] GroundTexture;
    public level[] Levels;
    Transform LightObject;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        LightObject = GameObject.Find("Directional Light").transform;
    }

    public void StartChanges()
    {
        // Integer Random.Range excludes its maximum, so Index is always a valid position when
        // Levels is not empty.
        int Index = Random.Range(0, Levels.Length);
        int IndexGround = Random.Range(0, GroundTexture.Length);
        LightObject.eulerAngles = Levels[Index].Sun;
        // One colour tints all five materials, and every renderer that shares one of these
        // materials changes with it.
        Ground.color = Levels[Index].GroundColor;
        Wall.color = Levels[Index].GroundColor;
        Mountain1.color = Levels[Index].GroundColor;
        Mountain2.color = Levels[Index].GroundColor;
        Buildings.color = Levels[Index].GroundColor;
        Ground.mainTexture = GroundTexture[IndexGround];

    }

    [System.Serializable]
    public struct level
    {
        public Vector3 Sun;
        public Color GroundColor;
    }
}

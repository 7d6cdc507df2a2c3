using UnityEngine;

/// <summary>
/// Level flow: starts a battle, keeps the chosen unit, and shows the window of a won or lost level.
/// </summary>
public class GPManager : MonoBehaviour
{
    public static GPManager instance;
    public static bool StartBattle;
    public static bool LevelCompleted;
    public static bool LevelLost;
    public static int LevelNum = 1;
    public string ChosedArmyName = string.Empty;
    public Transform PlaneTarget;
    public GameObject LevelCompletedWindow;
    public GameObject LevelLostWindow;
    public Destroy_Gate[] Gates;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// For the Play button: restarts the gates for this level and gives it a day/night look.
    /// </summary>
    public void Start_Battle()
    {
        LevelCompleted = false;
        LevelLost = false;
        for (int i = 0; i < Gates.Length; i++)
        {
            Gates[i].RestartLevel();
        }
        DayNightManager.instance.StartChanges();
        StartBattle = true;
    }

    /// <summary>
    /// For the army buttons: name is the unit's, as in Resources "Army/name".
    /// </summary>
    public void Chose_Army(string name)
    {
        ChosedArmyName = name;
    }

    public void Level_Completed()
    {
        LevelNum++;
        LevelCompletedWindow.SetActive(true);
    }

    public void Level_Lost()
    {
        LevelLostWindow.SetActive(true);
    }

    /// <summary>
    /// Shows each shop item's button only from that item's level on.
    /// </summary>
    public void Active_Army_Button(int level)
    {
        for (int i = 0; i < PurchaseManager.instance.Purchase.Length; i++)
        {
            PurchaseManager.instance.Purchase[i].PurchaseButton.gameObject.SetActive(level >= int.Parse(PurchaseManager.instance.Purchase[i].Level));
        }
    }
}

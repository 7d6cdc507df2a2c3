using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the player's units: how many of each army the player has and how many are in the field.
/// </summary>
public class ArmyManager : MonoBehaviour
{
    public static ArmyManager instance;
    public Army[] Armies;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// True, with one more in the field, while fewer than Count of that army are in the field.
    /// </summary>
    public bool CreateFighterInGamePlay(string name)
    {
        int i = FindArmy(name);
        if (i < 0 || Armies[i].InField >= Armies[i].Count)
        {
            return false;
        }
        Armies[i].InField++;
        return true;
    }

    /// <summary>
    /// Shows how many of the chosen army are left to place.
    /// </summary>
    public void UpdateChosedValues_GamePlay()
    {
        int i = FindArmy(GPManager.instance.ChosedArmyName);
        if (i >= 0)
        {
            Armies[i].CountText.text = (Armies[i].Count - Armies[i].InField).ToString();
        }
    }

    /// <summary>
    /// name is the destroyed object's, such as "Tank_1(Clone)": that army has one unit fewer.
    /// </summary>
    public void DestroyedFighter(string name)
    {
        int i = FindArmy(name.Replace("(Clone)", string.Empty));
        if (i >= 0)
        {
            Armies[i].Count--;
            Armies[i].InField--;
        }
    }

    int FindArmy(string name)
    {
        for (int i = 0; i < Armies.Length; i++)
        {
            if (Armies[i].Name == name)
            {
                return i;
            }
        }
        return -1;
    }

    [System.Serializable]
    public struct Army
    {
        public string Name;
        public int Count;
        public Text CountText;
        [HideInInspector]
        public int InField;
    }
}

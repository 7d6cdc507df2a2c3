/*
 * Fills the shop window with each purchasable item's details. OpenWindow first enables army
 * buttons for the current level, then rewrites every item's labels from its inspector data, then
 * shows the window. CalculateValues does all of its lookups by child path under each item's
 * PurchaseUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseManager : MonoBehaviour
{

    public static PurchaseManager instance;
    public GameObject PurchaseManagerWindow;
    public Text currentLevel;
    public Text currentCoins;
    public PurchaseItems[] Purchase;
    void Awake()
    {
        instance = this;
    }


    public void OpenWindow()
    {
        GPManager.instance.Active_Army_Button(GPManager.LevelNum);
        CalculateValues();
        PurchaseManagerWindow.SetActive(true);
    }

    public void CalculateValues()
    {
        // The "\n" puts the level number on a second line below the caption.
        currentLevel.text = "Current Level \n"+GPManager.LevelNum.ToString();
        for (int i = 0; i < Purchase.Length; i++)
        {
            // These paths are relative to PurchaseUI. If a child is missing, Find returns null and
            // GetComponent throws, which stops the labels of the remaining items from being
            // filled.
            Purchase[i].PurchaseUI.Find("ImageView").GetComponent<RawImage>().texture = Purchase[i].Image;
            Purchase[i].PurchaseUI.Find("Panel_properties/Shield").GetComponent<Text>().text = "Shield : " + Purchase[i].Shield;
            Purchase[i].PurchaseUI.Find("Panel_properties/Engine").GetComponent<Text>().text = "Engine : " + Purchase[i].Engine;
            Purchase[i].PurchaseUI.Find("Panel_properties/Weapon").GetComponent<Text>().text = "Weapon : " + Purchase[i].Weapon;
            Purchase[i].PurchaseUI.Find("Panel_properties/Fire_Line").GetComponent<Text>().text = "Fire Line : " + Purchase[i].FireLine;
            Purchase[i].PurchaseUI.Find("Panel_properties/Fire_Circle").GetComponent<Text>().text = "Fire Circle : " + Purchase[i].FireCircle;
            Purchase[i].PurchaseUI.Find("Panel_properties/Firing_Rate").GetComponent<Text>().text = "Firing Rate : " + Purchase[i].FiringRate;
            Purchase[i].PurchaseUI.Find("Panel_properties/Damage").GetComponent<Text>().text = "Damage : " + Purchase[i].Damage;
            Purchase[i].PurchaseUI.Find("Panel_purchase/Text_level").GetComponent<Text>().text = "level : " + Purchase[i].Level;
            // The count is copied from another Text label, so it shows whatever that label
            // displays at this moment.
            Purchase[i].PurchaseUI.Find("Panel_purchase/Text_CurrentCount").GetComponent<Text>().text = "Current Count : " + Purchase[i].CurrentPurchaseCount.text;
            Purchase[i].PurchaseUI.Find("Panel_purchase/Text_Cost").GetComponent<Text>().text = "Cost : " + Purchase[i].PurchaseCoins;
        }

    }
    /// <summary>
    /// One shop entry. Its stats are strings that are shown exactly as entered; ID and
    /// PurchaseButton are not read here.
    /// </summary>
    [System.Serializable]
    public struct PurchaseItems
    {
        public Transform PurchaseUI;
        public Texture2D Image;
        public string Shield;
        public string Engine;
        public string Weapon;
        public string FireLine;
        public string FireCircle;
        public string FiringRate;
        public string Damage;
        public string Level;
        public Text CurrentPurchaseCount;
        public string PurchaseCoins;
        public string ID;
        public Button PurchaseButton;
    }
}

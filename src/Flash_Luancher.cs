/*
 * Fades this object's UI Image to transparent by one alpha unit per frame, so the fade lasts about
 * 220 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flash_Luancher : MonoBehaviour {
    byte Alpha;
    // Use this for initialization
    void Start()
    {
        Alpha = 220;
        GetComponent<Image>().color = new Color32(255, 255, 255, Alpha);
    }
    // Update is called once per frame
    void Update()
    {
        if (Alpha > 0)
        {
            Alpha-- ;
                GetComponent<Image>().color = new Color32(255, 255, 255, Alpha);
        }
        else
        {
            gameObject.SetActive(false);
            // Reset here so re-enabling replays the fade, since Start won't run again.
            Alpha = 220;
        }
    }
}

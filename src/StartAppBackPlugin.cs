/*
 * Loads a StartApp ad at start; on Escape, the StartApp wrapper handles the back press first, and
 * the application quits when it returns false.
 */
using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour
{
    void Start()
    {
        StartAppWrapper.loadAd();
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!StartAppWrapper.onBackPressed(gameObject.name))
            {
                exit();
            }
        }
    }
    void exit()
    {
        Application.Quit();
    }
}

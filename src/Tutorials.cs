/*
 * Pages through tutorial images and shows a "page/total" counter, wrapping past either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorials : MonoBehaviour
{
    public RawImage ImagePrev;
    public Text IndexPage;
    public Texture2D[] Images;

    int Index_gameplay = 0;
    void Start()
    {
        ImagePrev.texture = Images[Index_gameplay];
        IndexPage.text = "1/"+Images.Length.ToString();
    }

    public void GamePlay_Tutorials(int num)
    {
        // num is a step such as +1 or -1. With 4 images, index 3 plus 1 wraps to 0, and 0 minus 1
        // wraps to 3.
        Index_gameplay += num;
        if (Index_gameplay > Images.Length - 1)
        {
            Index_gameplay = 0;
        }
        else if (Index_gameplay < 0)
        {
            Index_gameplay = Images.Length - 1;
        }
        ImagePrev.texture = Images[Index_gameplay];
         // The page shown to the player starts at 1.
         IndexPage.text = (Index_gameplay+1).ToString() +"/"+ Images.Length.ToString();
    }
}

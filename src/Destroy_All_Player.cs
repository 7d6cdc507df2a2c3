/*
 * Once this object's audio stops playing, sends 500 damage to each direct child of
 * PlaersContainer, starts camera noise, shows FlashLigh, then deactivates itself so this runs
 * once.
 */
using UnityEngine;

public class Destroy_All_Player : MonoBehaviour {
    public Transform PlaersContainer;
    public GameObject FlashLigh;

    void Update() {
        if (!GetComponent<AudioSource>().isPlaying)
        {
            for (int i = 0; i < PlaersContainer.childCount; i++)
            {
                
                PlaersContainer.GetChild(i).SendMessage("Damage", 500, SendMessageOptions.DontRequireReceiver);
            }

            CameraNoise.instance.StartNoising();
            FlashLigh.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}

/*
 * Waits for this object's audio to finish, then sends 500 damage to each direct child of
 * EnemiesContainer, starts camera noise, shows FlashLigh and deactivates itself, running once.
 */
using UnityEngine;

public class Destroy_All_enemy : MonoBehaviour
{
    public Transform EnemiesContainer;
    public GameObject FlashLigh;

    void Update()
    {
        if (!GetComponent<AudioSource>().isPlaying)
        {
            for (int i = 0; i < EnemiesContainer.childCount; i++)
            {
                EnemiesContainer.GetChild(i).SendMessage("Damage", 500, SendMessageOptions.DontRequireReceiver);
            }
            CameraNoise.instance.StartNoising();
            FlashLigh.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}

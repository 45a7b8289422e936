/*
 * On first use, creates an instance of the music prefab and plays it. Each later use toggles that
 * same source between stopped and playing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MusicItem", menuName = "Custom/Items/MusicItem", order = 1)]
public class MusicItem : Item
{
    [SerializeField]
    private AudioSource musicPrefab = null;
    private AudioSource instanceMusic = null;

    public override ItemType GetItemType()
    {
        return ItemType.Usable;
    }

    public override void OnUse(PlayerActor player)
    {
        // Unity's null check treats a destroyed source as missing, so a new one is created.
        if (instanceMusic)
        {
            if (instanceMusic.isPlaying)
            {
                instanceMusic.Stop();
            }
            else
            {
                instanceMusic.Play();
            }
        }
        else
        {
            GameObject instance = GameObject.Instantiate(musicPrefab.gameObject);
            instanceMusic = instance.GetComponent<AudioSource>();
            instanceMusic.Play();
        }
    }
}

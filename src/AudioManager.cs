/*
 * PlayEffect plays a one-shot clip through the effect source of the current Game's audio manager,
 * so the salon's Game must be loaded.
 */
using UnityEngine;

[System.Serializable]
public class SAEffect
{
    public AudioClip clip;
}

public class AudioManager : MonoBehaviour
{
    public AudioHub audioHub;
    public AudioSource effectSource;

    public static void PlayEffect(SAEffect effect)
    {
        Game.Instance.audioManager.effectSource.PlayOneShot(effect.clip);
    }
}

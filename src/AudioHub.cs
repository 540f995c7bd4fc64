using UnityEngine;

public class AudioHub : MonoBehaviour
{
    public SAEffect chairLowered;
    public SAEffect chairRaised;
    public AudioSource chairRolling;

    private bool _chairRollingRequested;

    /// <summary>
    /// Keeps the rolling loop playing at this volume and pitch; a frame without a call stops it.
    /// </summary>
    public void PlayChairRolling(float volume, float pitch)
    {
        chairRolling.volume = volume;
        chairRolling.pitch = pitch;
        if (!chairRolling.isPlaying)
        {
            chairRolling.Play();
        }
        _chairRollingRequested = true;
    }

    void Update()
    {
        if (!_chairRollingRequested && chairRolling.isPlaying)
        {
            chairRolling.Stop();
        }
        _chairRollingRequested = false;
    }
}

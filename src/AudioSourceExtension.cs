/*
 * Sets the source's volume to what AudioManager.GetVolume returns for the audio type and desired
 * volume.
 */
using UnityEngine;

public static class AudioSourceExtension
{
    public static void Volume (this AudioSource source, AudioType type, float desiredVolume)
    {
        source.volume = AudioManager.GetVolume (type, desiredVolume);
    }
}

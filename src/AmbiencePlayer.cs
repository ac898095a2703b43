/*
 * Keeps ambience playing by moving between the PlayerAudioSource entries in sources. Update calls
 * SwitchAudio once the scheduled change time has passed. SwitchAudio picks a source, gives it a
 * new randomized clip, a pitch and a target volume, and fades it in while the previous source
 * fades out. It then schedules the next switch so that consecutive sources overlap. activeSource
 * stays -1 until the first switch, and that first switch skips both the fade-out and the overlap
 * shortening.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Obvaria/Audio/AmbiencePlayer")]
public class AmbiencePlayer : MonoBehaviour {

	/// <summary>
	/// Base volume and pitch. Each switch offsets them by a random amount within plus or minus the
	/// matching range, so 0.85 with a range of 0.15 gives 0.70 to 1.00.
	/// </summary>
	[SerializeField] private float 					volume = 0.85f;
	[SerializeField] private float 					volumeRange = 0.15f;
	[SerializeField] private float 					pitch = 0.85f;
	[SerializeField] private float 					pitchRange = 0.15f;
	/// <summary>
	/// Seconds of crossfade between the outgoing and the incoming source.
	/// </summary>
	[SerializeField] private float					changeOverlap = 5f;
	[SerializeField] private List<PlayerAudioSource> 	sources = new List<PlayerAudioSource>();

	private float 									nextChange = 0f;
	private int 									activeSource = -1;
	private int 									nextSource = 0;
	private bool									switchingAudio;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// nextChange starts at 0, so the first Update switches at once.
		if(!switchingAudio && nextChange < Time.time)
		{
			SwitchAudio();
		}
	}

	private void SwitchAudio()
	{
		if(switchingAudio) return;
		switchingAudio = true;

		nextSource = GetRandomSourceID();
		sources[nextSource].NewRandomizedClip();
		sources[nextSource].SetVolumeAll(0f);
		sources[nextSource].SetPitchAll(pitch - Random.Range(-pitchRange, pitchRange));
		
		// If the outgoing source's clips average less than the overlap, the crossfade becomes half
		// that average: a 4 s average against a 5 s overlap gives a 2 s fade.
		float overlap = changeOverlap;
		if(activeSource != -1)
		{
			float averageLength = sources[activeSource].GetAverageLength();
			if(averageLength < overlap)
			{
				overlap = averageLength * 0.5f;
			}
		}

		sources[nextSource].FadeUpAll(overlap, volume - Random.Range(-volumeRange, volumeRange));
		// The next switch starts overlap seconds before the new clip's average length runs out, so
		// the following fade-in plays under its tail.
		nextChange = Time.time + sources[nextSource].GetAverageLength() - overlap;
		if(activeSource != -1)
		{
			sources[activeSource].FadeDownAll(overlap, 0f, true);
		}
		
		activeSource = nextSource;
		switchingAudio = false;
	}

	/// <summary>
	/// Draws again while the index equals the active one, but only when there are two or more
	/// sources; with a single source the first draw, 0, is returned.
	/// </summary>
	private int GetRandomSourceID()
	{
		int temp = activeSource;
		do
		{
			temp = Random.Range(0, sources.Count);
		} while(sources.Count > 1 && temp == activeSource);
		return temp;
	}


}

/*
 * Plays sounds tied to the player's animation states. Each frame, it checks every listed state of
 * every combination on the player taken from AssetManager. When a state is enabled, is past 0.08
 * seconds and the combination's cooldown has passed, it applies the optional volume and pitch and
 * plays the combination's source. A new cooldown between minWaitTime and maxWaitTime is drawn on
 * each trigger.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("Obvaria/Special/Player Animation Audio Controller")]
public class PlayerAnimationAudioController : MonoBehaviour {

	private GameObject player;

	public List<AnimationAudioCombination> combinationList = new List<AnimationAudioCombination>();

	// Use this for initialization
	void Start () {
	
		player = AssetManager.Player;
	}
	
	// Update is called once per frame
	void Update () {

		foreach(AnimationAudioCombination combo in combinationList)
		{
			foreach(string animation in combo.affectedAnimations)
			{
				// States with no clip on the Animation component are skipped. The time check keeps
				// a state from triggering during its first 0.08 seconds.
				if(player.animation.GetClip(animation) != null && player.animation[animation].enabled && 
				   player.animation[animation].time > 0.08f &&
				   Time.time > combo.nextPlayTime)
				{
					// With min 3 and max 5 at time 10, the next play can come at 13 to 15 seconds.
					// The cooldown is set even when source is null.
					combo.nextPlayTime = Time.time + Random.Range(combo.minWaitTime, combo.maxWaitTime);

					if(combo.source != null)
					{
						if(combo.volume >= 0)
						{
							combo.source.SetVolumeAll(combo.volume);
						}
						
						if(combo.pitch >= 0)
						{
							combo.source.SetPitchAll(combo.pitch);
						}
						combo.source.PlayAll();
					}
					
				}
			}
		}
	}

	[System.Serializable]
	public class AnimationAudioCombination
	{
		public string[] affectedAnimations;
		/// <summary>
		/// Set at runtime by Update and hidden from the inspector.
		/// </summary>
		[HideInInspector] public float nextPlayTime = 0;
		public PlayerAudioSource source;
		public float minWaitTime = 3, maxWaitTime = 5;
		public float volume = -1f, pitch = -1f;	// any value less than 0 is ignored.
	}
}

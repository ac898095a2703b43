/*
 * Helpers for Unity's legacy Animation component. PlayAndResumeOld records every enabled state
 * whose weight is above 0.001, along with its weight and speed. It then plays the named clip.
 * After the clip's length, a DelayedExecution callback writes those weights and speeds back and
 * re-enables each recorded state. Reset puts a state back to speed 1, time 0, weight 0 and
 * disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public static class AnimationExtension
{
    private struct AnimationWeight
    {
        public AnimationState animation;
        public float weight;
        public float speed;
    }
    
    public static void PlayAndResumeOld (this Animation anim, string animationName, PlayMode playMode=PlayMode.StopSameLayer)
    {
        
        AnimationClip clip = anim [animationName].clip;
        // The clip length in seconds is the restore delay, read before Play and regardless of the
        // state's speed.
        float length = clip.length;
        
        List<AnimationWeight> animsWithNonZeroWeights = new List<AnimationWeight> ();
        
        foreach (AnimationState state in anim)
        {
            // The 0.001 threshold skips states that are enabled but contribute almost nothing.
            if (state.enabled && state.weight > 0.001f)
            {
                animsWithNonZeroWeights.Add (new AnimationWeight {
                    animation = state,
                    weight = state.weight,
                    speed = state.speed
                });
            }
        }        
        
        anim.Play (animationName, playMode);
        
        DelayedExecution.AddDelayedCallback (length, delegate {

            // The closure captured the list, so it stays alive until this callback runs.
            for(int i=0; i< animsWithNonZeroWeights.Count; i++)
            {
                var animWeight = animsWithNonZeroWeights[i];
                animWeight.animation.weight = animWeight.weight;
                animWeight.animation.speed = animWeight.speed;
                animWeight.animation.enabled = true;
            }
        });
    }
    
    public static void Reset (this AnimationState animationState)
    {
        animationState.speed = 1;
        animationState.time = 0;
        animationState.weight = 0;
        animationState.enabled = false;
    }
}

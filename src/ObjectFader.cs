using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Object fader.
/// Fades objects when player enters the trigger
/// 
/// <example>
/// ObjectFader.ObjectFade fade = new ObjectFader.ObjectFade();
/// 
/// objectFades = new ObjectFader.ObjectFade[]{fade};
/// </example>
/// </summary>
public class ObjectFader : MonoBehaviour {
	/// <summary>
	/// The object fades. 
	/// </summary>
	public ObjectFade[] objectFades;

	/// <summary>
	/// <c>true</c> if the trigger has been activated; otherwise, <c>false</c>.
	/// </summary>
	private bool triggered;

	#region MonoBehaviour methods

	/// <summary>
	/// Re-arms the trigger and hides every object. The starting alpha is recorded in maxAlpha as
	/// the fade-in target for the LeanTween path.
	/// </summary>
	void OnEnable () {
		triggered = false;
		foreach (ObjectFade of in objectFades) {
			// A named colour property is used when one is given. Otherwise the material's main
			// colour is used.
			if( !String.IsNullOrEmpty(of.customColorName) ){
				Color c = of.fadeObject.renderer.material.GetColor(of.customColorName);
				of.maxAlpha = c.a;
				c = new Color(c.r, c.g, c.b, 0f);
				of.fadeObject.renderer.material.SetColor(of.customColorName, c);
			}
			else
			{
				Color c = of.fadeObject.renderer.material.color;
				of.maxAlpha = c.a;
				c = new Color(c.r, c.g, c.b, 0f);
				of.fadeObject.renderer.material.color = c;
			}
		}
	}


	/// <summary>
	/// Only the first player entry counts. All fades then run in parallel, each with its own delay.
	/// </summary>
	void OnTriggerEnter (Collider collider) {
		if(!triggered && collider.gameObject.CompareTag("Player")) {
			triggered = true;
			
			foreach (ObjectFade of in objectFades) {

				StartCoroutine (Fade (of));
			}
		}
	}

	void OnDrawGizmos () {
		Gizmos.color = new Color (1, 1, 1, 0.5f);
		Gizmos.DrawCube (collider.bounds.center, collider.bounds.size);
    }

	#endregion

	#region Private methods

	/// <summary>
	/// Fade the specified objectFade.
	/// </summary>
	/// <param name="objectFade">Object fade.</param>
	private IEnumerator Fade (ObjectFade objectFade) {
		yield return new WaitForSeconds (objectFade.delay);
		
		// SetFloat doesn't work, settings color instead...		
		if (!String.IsNullOrEmpty (objectFade.customColorName)) {
			// The custom-colour fade-in adds up to 1 to the current alpha, not to maxAlpha. Over 2
			// s it is start + 0.5 after 1 s. A zero duration skips the loop entirely.
			float startTime = Time.time;
			float endTime = startTime + objectFade.fadeInDuration;
			float currentAlpha = objectFade.fadeObject.renderer.material.GetColor(objectFade.customColorName).a;

			objectFade.audioTwinkle.PlayAll ();
			while(Time.time < endTime) {
				
				// The loop exits once time reaches endTime, so the last step may stop just short
				// of +1.
				float v = (Time.time - startTime) / objectFade.fadeInDuration;
				Color c = objectFade.fadeObject.renderer.material.GetColor(objectFade.customColorName);
				c.a = currentAlpha + v;
				objectFade.fadeObject.renderer.material.SetColor(objectFade.customColorName, c);
				yield return 0;
			}

		}
		else
		{
			// The LeanTween path targets the maxAlpha captured in OnEnable.
			LeanTween.alpha(objectFade.fadeObject, objectFade.maxAlpha, objectFade.fadeInDuration);
			yield return new WaitForSeconds (objectFade.fadeInDuration);
		}


		

		// The object is held at full alpha for visibleDuration after the fade-in.
		yield return new WaitForSeconds (objectFade.visibleDuration);

		
		if (!String.IsNullOrEmpty (objectFade.customColorName)) {
			float startTime = Time.time;
			float endTime = startTime + objectFade.fadeOutDuration;
			// Fade-out starts from whatever alpha was reached and subtracts up to 1.
			float currentAlpha = objectFade.fadeObject.renderer.material.GetColor(objectFade.customColorName).a;
			while(Time.time < endTime) {
				
				float v = (Time.time - startTime) / objectFade.fadeOutDuration;
				Color c = objectFade.fadeObject.renderer.material.GetColor(objectFade.customColorName);
				c.a = currentAlpha - v;
				objectFade.fadeObject.renderer.material.SetColor(objectFade.customColorName, c);
				yield return 0;
			}
		}
		else
		{
			// The coroutine ends here without waiting for the tween.
			LeanTween.alpha(objectFade.fadeObject, 0f, objectFade.fadeOutDuration);
		}


	}

	#endregion

	#region Nested classes

	/// <summary>
	/// Object fade.
	/// </summary>
	[System.Serializable]
	public class ObjectFade {

		/// <summary>
		/// The object to fade.
		/// </summary>
		public GameObject fadeObject;

		/// <summary>
		/// The duration of the fade in, in seconds.
		/// </summary>
		public float fadeInDuration = 1f;

		/// <summary>
		/// The duration the object is visible, in seconds.
		/// </summary>
		public float visibleDuration = 5f;

		/// <summary>
		/// The duration of the fade out, in seconds.
		/// </summary>
		public float fadeOutDuration = 1f;

		/// <summary>
		/// The delay, in seconds.
		/// </summary>
		public float delay;
		public float maxAlpha;
		public string customColorName;

		/// <summary>
		/// The audio twinkle. Instance of <c>PlayerAudioSource</c>.
		/// </summary>
		public PlayerAudioSource audioTwinkle;
	}

	#endregion
}

using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Object fader.
/// Fades objects out when player enters the trigger
/// 
/// <example>
/// ObjectFaderOut.ObjectFadeOut fade = new ObjectFaderOut.ObjectFadeOut();
/// 
/// objectFades = new ObjectFaderOut.ObjectFadeOut[]{fade};
/// </example>
/// </summary>
public class ObjectFaderOut : MonoBehaviour {
	/// <summary>
	/// The object fades. 
	/// </summary>
    public ObjectFadeOut[] objectFades;

	/// <summary>
	/// <c>true</c> if the trigger has been activated; otherwise, <c>false</c>.
	/// </summary>
	private bool triggered;

	#region MonoBehaviour methods

	/// <summary>
	/// Nothing resets triggered or alpha here, so this component fires at most once in its
	/// lifetime.
	/// </summary>
	void OnEnable () {
	}


	/// <summary>
	/// Fades start at once, with no delay.
	/// </summary>
	void OnTriggerEnter (Collider collider) {
		if(!triggered && collider.gameObject.CompareTag("Player")) {
			triggered = true;
			
			foreach (ObjectFadeOut of in objectFades) {

				StartCoroutine (Fade (of));
			}
		}
	}

	void OnDrawGizmos () {
        Gizmos.color = new Color(0.4f, 0.5f, 1f, 0.5f);
		// The gizmo uses the transform's position and scale, not the collider bounds.
		Gizmos.DrawCube (transform.position, transform.localScale);
    }

	#endregion

	#region Private methods

	/// <summary>
	/// Fade the specified objectFade.
	/// </summary>
	/// <param name="objectFade">Object fade.</param>
	private IEnumerator Fade (ObjectFadeOut objectFade) {

		// SetFloat doesn't work, settings color instead...		
		if (!String.IsNullOrEmpty (objectFade.customColorName)) {
			float startTime = Time.time;
			// Alpha drops linearly by up to 1 from its current value. From 1 over 2 s it is 0.5
			// after 1 s. A zero duration skips the loop.
			float endTime = startTime + objectFade.fadeOutDuration;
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
			// This tweens alpha to 0 and returns without waiting.
			LeanTween.alpha(objectFade.fadeObject, 0f, objectFade.fadeOutDuration);
		}
	}

	#endregion

	#region Nested classes

	/// <summary>
	/// Object fade.
	/// </summary>
	[System.Serializable]
	public class ObjectFadeOut {

		/// <summary>
		/// The object to fade.
		/// </summary>
		public GameObject fadeObject;

		/// <summary>
		/// The duration of the fade out, in seconds.
		/// </summary>
		public float fadeOutDuration = 1f;
		public float maxAlpha;
		public string customColorName;
	}

	#endregion
}

// Stand-in for the asset-store tween library LeanTween: only alpha, which fades a renderer's material colour frame by frame.
// Not LeanTween's code: written from what the game's scripts call.
using System.Collections;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;

    /// <summary>Fades the object's renderer material colour alpha to <c>to</c> over <c>time</c> seconds.</summary>
    public static void alpha(GameObject gameObject, float to, float time)
    {
        if (!runner) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        runner.StartCoroutine(Fade(gameObject.renderer.material, to, time));
    }

    private static IEnumerator Fade(Material material, float to, float time)
    {
        float from = material.color.a;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            Color c = material.color;
            c.a = Mathf.Lerp(from, to, t / time);
            material.color = c;
            yield return null;
        }
        Color end = material.color;
        end.a = to;
        material.color = end;
    }
}

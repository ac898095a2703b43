using UnityEngine;

/// Humble Rilla Version 6 introduced a simplified way to generate camera tracks on a per-level 
/// basis. At the end of each level, specifically at the end wall, the player will collide with
/// a particular game object. Attaching this script to that game object ensures that a track is
/// generated onto the screen attached to the Player, all automated based on the camera position.
public class PlayCameraAnimation : MonoBehaviour {

    public string animationName = string.Empty;

    void OnCollisionEnter(Collision col)
    {
        // Plays only while the player still has control. The collider needs a FlyController, and
        // the camera needs an animation clip matching animationName.
        if (col.gameObject.CompareTag("Player") && col.transform.GetComponent<FlyController>().lostControl == false)
        {
            AssetManager.Camera.animation.Play(animationName);
        }
    }

}

using UnityEngine;

/// <summary>
/// <c>FlyController</c> is the Player's script. Input pushes the fly's rigidbody by
/// <c>moveSpeed</c> unless it has <c>lostControl</c>. The first input starts the game:
/// it sets <c>playerStarted</c>, which the camera waits for, and starts the <c>Menu</c>'s <c>StartGame</c>.
/// </summary>
[AddComponentMenu("Obvaria/Player/Fly Controller")]
public class FlyController : MonoBehaviour
{
    public float moveSpeed = 10;
    public bool playerStarted = false;
    public bool lostControl = false;
    public bool allowIngameMenu = true;
    public Transform lightShaft;
    public Animation flyAnimator;

    #region Monobehaviour Methods

    void FixedUpdate()
    {
        if (lostControl) { return; }

        Vector3 input = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f);
        if (input.sqrMagnitude == 0f) { return; }

        if (!playerStarted)
        {
            playerStarted = true;

            Menu menu = (Menu)FindObjectOfType(typeof(Menu));
            if (menu != null)
            {
                menu.StartCoroutine(menu.StartGame());
            }
        }

        rigidbody.AddForce(input * moveSpeed);
    }

    #endregion Monobehaviour Methods
}

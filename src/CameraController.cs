using UnityEngine;
using System.Collections;

/// <summary>
/// <c>CameraController</c> script is used to describe behaviour of the in-game camera.
/// Applying this script to any camera in scene will set a logical distance between
/// the camera and a game object tagged <c>Player</c>, adjusting the camera frame while
/// the game object is on screen. This script is important as it is attempting to behave
/// like the Lakitu Camera found in Super Mario World.
/// </summary>
public class CameraController : MonoBehaviour
{

    [SerializeField]
    Transform target;
    public float distance = 5;

    public float verticalSmoothing = 1;
    public float horizontalSmoothing = 1;
    public float horizontalDeadZone = 0.8f;

    public float heightStop = 350;

    bool shakeCamera = false;
    float shakeTime;
    float totalShakeTime;
    Vector3 shakeAmount = Vector3.zero;
    AnimationCurve rolloff;

    #region Monobehaviour Methods

    /// <summary>
    /// Unity message <c>Reset</c>. Reset is run when the component is first added or reset in the editor.
    /// It will assign the camera with a target (the object tagged with "Player")
    /// and give an initial value on how far the camera is from the object it is tracking.
    /// </summary>
    void Reset()
    {
        // The current z is stored as an absolute z that is reapplied every frame. An object tagged
        // Player must exist when this runs.
        distance = transform.position.z;
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    /// <summary>
    /// Unity message <c>LateUpdate</c>. Run every frame after all updates. There are a handful
    /// of variables that occour within this function, particularly moving the x and y position
    /// of the camera in order to accomodate for the <c>deadzones</c> and <c>heightStop</c>s.
    /// </summary>
    void LateUpdate()
    {

        if (!target) { return; }

        Vector3 pos = transform.position;

        RaycastHit LeftHit, RightHit;

        // The rays only hit layer 13, up to 1000 units. A missed ray leaves distance 0 and point
        // at the origin.
        Physics.Raycast(target.position, Vector3.left, out LeftHit, 1000, 1 << 13);
        Physics.Raycast(target.position, Vector3.right, out RightHit, 1000, 1 << 13);

        // If both rays miss, length is 0, the ratios are NaN, both checks fail and factor stays 1.
        float length = LeftHit.distance + RightHit.distance;
        float factor = 1.0f;

        if (RightHit.distance / length > horizontalDeadZone)
        {
            factor = 0.9f - MathUtils.ConvertRange(horizontalDeadZone, 1.0f, 0f, 1.0f, RightHit.distance / length);
        }

        // The left check runs second, so it overrides the right-hand factor if both pass.
        if (LeftHit.distance / length > horizontalDeadZone)
        {
            factor = 0.9f - MathUtils.ConvertRange(horizontalDeadZone, 1.0f, 0f, 1.0f, LeftHit.distance / length);
        }

        Debug.DrawLine(target.position, LeftHit.point, Color.red);
        Debug.DrawLine(target.position, RightHit.point, Color.blue);


        // The target must carry a FlyController. Until playerStarted is true, only z is updated.
        if (target.GetComponent<FlyController>().playerStarted)
        {

            // Horizontal follow stops once factor drops to 0.15 or below, holding the camera short
            // of a close wall.
            if (factor > 0.15f)
            {
                float tempx = Input.GetAxis("Horizontal") * Time.deltaTime * factor;
                float blend = Time.deltaTime * horizontalSmoothing * factor;
                pos.x = (Mathf.Lerp(transform.position.x, target.position.x, blend) + tempx);
            }

            Vector3 avgPoint = (LeftHit.point + RightHit.point) / 2;

            Vector3 offsetPoint = (avgPoint + target.position) * 0.7f;
            Debug.DrawLine(avgPoint, avgPoint + Vector3.up * 2, Color.yellow);
            Debug.DrawLine(offsetPoint, offsetPoint + Vector3.up * 2, Color.green);
            
            // Vertical follow adds input on top of the lerp. The result is kept between 0 and
            // heightStop.
            pos.y = Mathf.Lerp(transform.position.y, target.position.y, Time.deltaTime * verticalSmoothing) + Input.GetAxis("Vertical") * Time.deltaTime;
            pos.y = Mathf.Clamp(pos.y, 0f, heightStop);
        }

        pos.z = distance;
        transform.position = pos;


        if (shakeCamera)
        {
            shakeTime += Time.deltaTime;

            if (shakeTime >= totalShakeTime)
            {
                totalShakeTime = 0;
                shakeTime = 0;
                shakeCamera = false;
                transform.localPosition = transform.localPosition;

            }
            else
            {
                float shakeValueX = Random.Range(-shakeAmount.x, shakeAmount.x);
                float shakeValueY = Random.Range(-shakeAmount.y, shakeAmount.y);
                float shakeValueZ = Random.Range(-shakeAmount.z, shakeAmount.z);
                Vector3 shakeOffset = new Vector3(shakeValueX, shakeValueY, shakeValueZ);

                // The rolloff is sampled at one tenth of the elapsed shake time. Without a curve,
                // the full amplitude is used.
                float rolloffFactor = (rolloff != null) ? rolloff.Evaluate(shakeTime * 0.1f) : 1.0f;
                transform.localPosition += shakeOffset * rolloffFactor;


            }
        }
    }

    #endregion Monobehaviour Methods

    /// <summary>
    /// <c>CameraShake</c> isn't really used that much in the current iteration of the game, however
    /// when called upon the function, it will apply a shaking effect to the camera for the time duration
    /// specified.
    /// </summary>
    public void CameraShake(Vector3 amount, float time, float delay = 0)
    {
        // Halved so that each axis offset falls within ±amount/2. For example, (1,1,0) gives ±0.5
        // on x and y.
        shakeAmount = amount * 0.5f;
        shakeTime = 0;
        totalShakeTime = time;
        // The timers reset at once, but shaking only starts after the delay. Repeated calls start
        // overlapping coroutines.
        StartCoroutine(DelayedCameraShake(delay));
    }

    /// <summary>
    /// <c>DelayedCameraShake</c> is an enumerator whereas the function will only include the
    /// specified delay before preceeding to the next line of code. This was done this way
    /// in anticipation to the uses of the feature.
    /// </summary>
    private IEnumerator DelayedCameraShake(float delay)
    {
        yield return new WaitForSeconds(delay);
        shakeCamera = true;
    }


}

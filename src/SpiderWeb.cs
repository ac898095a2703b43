/*
 * Catches the player fly in a web after it enters the trigger. After delay, the web moves to the
 * fly and a spring joint ties the fly to a rigidbody bone. FlyCaughtInWeb then runs three stages.
 * In each stage the spring is softened and the coroutine waits until the bone is stretched past a
 * distance from its parent. Then the web texture level advances, particles burst and the spring
 * jumps to knockBackForce. After the third stretch, the fly's joint is destroyed and the fly is
 * flung free while audio hands back from web to forest ambience.
 */
using UnityEngine;
using System.Collections;

public class SpiderWeb : MonoBehaviour {

	public float delay;
	public GameObject bone;
	public SkinnedMeshRenderer mesh;
	public ParticleSystem dropletParticles;
	public ParticleSystem brokenWebParticles;

	public float webHitAlpha = 1;
	public float jointSpringForce = 50;

    public float knockBackDaze = 1;
    public float knockBackForce = 100;

    public float knockBackOneDist = 1.0f;
    public float knockBackOneSpringForce = 5;

    public float knockBackTwoDist = 1.5f;
    public float knockBackTwoSpringForce = 2;
    
    public float knockBackThreeDist = 2.0f;
    public float knockBackThreeSpringForce = 4f;

    public int dropletParticleCount = 500;
    public int brokenWebParticleCount = 10;

    // Audio 
    public PlayerAudioSource flyIntense;
    public PlayerAudioSource audioAmb;
    public PlayerAudioSource audioStretch01;
    public PlayerAudioSource audioStretch02;
    public PlayerAudioSource audioStretch03;
    public PlayerAudioSource audioForestAmb;
    public PlayerAudioSource audioBreakFree;

	FlyController fly;
	bool triggered = false;

	// Use this for initialization
	void Start () {
		// Before any hit, _WebTexLevel is (0,0,0,1) and alpha is 0. Later stages set (1,0,0,0),
		// (0,1,0,0) and (0,0,1,0) in turn.
		mesh.material.SetVector("_WebTexLevel", new Vector4(0,0,0,1));
		mesh.material.SetFloat("_Alpha", 0);
	}

	IEnumerator OnTriggerEnter(Collider col)
	{	
		if(!triggered && col.gameObject.CompareTag("Player"))
		{
			Debug.Log("Hit");
			triggered = true;
			
			fly = col.GetComponent<FlyController>();
			
			// Audio
            audioForestAmb.FadeDownAll (3f, 0f, true, false);
            
            yield return new WaitForSeconds(delay);

			// The web jumps to where the fly is once delay ends, not where it was on entry.
			transform.position = col.transform.position;
			bone.AddComponent<Rigidbody>().useGravity = false;
			// The bone's spring has maxDistance 0 and no damper, so it rebounds freely. The fly's
			// spring pulls the fly toward the bone with jointSpringForce.
			SpringJoint sj = bone.AddComponent<SpringJoint>();
			sj.spring = 10;
			sj.damper = 0;
			sj.maxDistance = 0;

			SpringJoint joint = col.gameObject.AddComponent<SpringJoint>();
			joint.damper = 0;
			joint.connectedBody = bone.rigidbody;
			joint.maxDistance = 0;
			joint.spring = jointSpringForce;

			mesh.material.SetFloat("_Alpha", webHitAlpha);
			mesh.material.SetVector("_WebTexLevel", new Vector4(1,0,0,0));
			
			dropletParticles.Emit(dropletParticleCount);
            
            audioAmb.FadeUpAll(1.5f, 0f, false, true, false);
            
            StartCoroutine(FlyCaughtInWeb(sj));
		}
	}

	IEnumerator FlyCaughtInWeb(SpringJoint sj)
	{
		
		animation.Play("SpiderWebBounce");

		Camera.mainCamera.GetComponent<CameraController>().CameraShake(new Vector3(0.2f, 0.2f, 0.0f), 0.2f, 0.0f);
        
        flyIntense.PlayAll ();
        fly.flyAnimator.Stop();
        
		// Waits for the bounce clip plus one second before loosening the spring.
		yield return new WaitForSeconds( animation["SpiderWebBounce"].length );
		
		yield return new WaitForSeconds(1);
		// A soft spring lets the fly's thrust stretch the bone. With the defaults the stages use
		// 5, then 2, then 4.
		sj.spring = knockBackOneSpringForce;
		
        fly.flyAnimator.Play ();
		
		// Each stage ends only once the bone is farther than the threshold from its parent (1, 1.5
		// and 2 units by default). The stretch sound is started every frame while waiting.
		while(Vector3.Distance(sj.transform.position, sj.transform.parent.position) < knockBackOneDist)
		{
            // PlayStretchSound
            audioStretch01.PlayAll ();
			yield return null;
		}
        
		mesh.material.SetVector("_WebTexLevel", new Vector4(0,1,0,0));
		Camera.mainCamera.GetComponent<CameraController>().CameraShake(new Vector3(0.2f, 0.2f, 0.0f), 0.2f, 0.0f);
		
        brokenWebParticles.Emit(brokenWebParticleCount);
		Debug.Log("First knockback");
		
		// A stiff spring (100 by default) yanks the fly back for knockBackDaze seconds before the
		// next soft stage.
		sj.spring = knockBackForce;
        
        fly.flyAnimator.Stop();
        flyIntense.PlayAll();

		yield return new WaitForSeconds(knockBackDaze);
		sj.spring = knockBackTwoSpringForce;

        fly.flyAnimator.Play();

		while(Vector3.Distance(sj.transform.position, sj.transform.parent.position) < knockBackTwoDist)
		{	
			
            audioStretch02.PlayAll ();
			yield return null;
		}
		
		mesh.material.SetVector("_WebTexLevel", new Vector4(0,0,1,0));
		Camera.mainCamera.GetComponent<CameraController>().CameraShake(new Vector3(0.2f, 0.2f, 0.0f), 0.2f, 0.0f);
		brokenWebParticles.Emit(brokenWebParticleCount * 2);
		Debug.Log("Second knockback");
		sj.spring = knockBackForce;
        
        fly.flyAnimator.Stop();
        flyIntense.PlayAll ();
        
		yield return new WaitForSeconds(knockBackDaze);
		sj.spring = knockBackThreeSpringForce;
        
        fly.flyAnimator.Play();
		
		while(Vector3.Distance(sj.transform.position, sj.transform.parent.position) < knockBackThreeDist)
		{
            audioStretch03.PlayAll ();
			yield return null;
		}

            audioAmb.FadeDownAll (4f, 0f, true, false);
        audioForestAmb.FadeUpAll (10f, 0f, false, true, false);
        audioBreakFree.PlayAll ();
		
		// The final spring has damping 10. 0.02 s later the fly's joint is removed, and 0.02 s
		// after that the fly's velocity × 800 is added as a force along with a fixed torque.
		sj.spring = knockBackForce;
        
		sj.damper = 10;
		AssetManager.Camera.animation.Play ("BloomBlastFaster");
        yield return new WaitForSeconds(0.02f);
		
        Debug.Log("Third knockback");
		mesh.material.SetFloat("_Alpha", 0f);
		brokenWebParticles.Emit(brokenWebParticleCount * 3);
		Camera.mainCamera.GetComponent<CameraController>().CameraShake(new Vector3(0.2f, 0.2f, 0.0f), 0.2f, 0.0f);
		// Destroys the first SpringJoint on the fly, which is the one added in OnTriggerEnter
		// unless the fly has another.
		Destroy(fly.gameObject.GetComponent<SpringJoint>());

        yield return new WaitForSeconds(0.02f);
		fly.rigidbody.AddForce(fly.rigidbody.velocity * 800);
		fly.rigidbody.AddTorque(new Vector3(1400, 1400, 1400));
		
	}

}

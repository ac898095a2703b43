/*
 * Tests for the level objects: each builds a fly registered with the AssetManager, often a tagged
 * main camera following it, and the object under test, then drives it with touches and frames.
 * Leaves, wind and the spider web react to the fly's contacts. Leaves and wind switch their parent
 * off once far from the player. The web ties the fly to a bone with a spring joint and releases it
 * after three pulls. Clips gives an Animation a named clip of a set length, so tests can check
 * whether it is enabled.
 */
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	private GameObject Player()
	{
		GameObject fly = Fly();
		// Registers the fly as AssetManager.player; the distance-based deactivation checks below
		// use a fly made this way.
		root.AddComponent<AssetManager>().player = fly;
		return fly;
	}

	private GameObject MainCamera(GameObject target)
	{
		GameObject camera = Make("PlayerCamera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<Animation>();
		Host.Set(camera.AddComponent<CameraController>(), "target", target.transform);
		return camera;
	}

	private static void Clips(Animation animation, string name, float length)
	{
		animation.AddClip(new AnimationClip { name = name, length = length }, name);
	}

	[Fact]
	public void LeafReactsToThePlayerAndFallsBehind()
	{
		GameObject fly = Player();
		Transform camera = MainCamera(fly).transform;
		GameObject parent = Make("LeafParent"), leaf = Make("Leaf", parent);
		Rigidbody body = leaf.AddComponent<Rigidbody>();
		body.useGravity = false;
		LeafScript script = leaf.AddComponent<LeafScript>();
		script.audioHit = Sound(leaf, Clip("hit", 5));
		script.audioFly = Sound(leaf, Clip("fly", 5));
		Play();
		Host.Frame();
		// Gravity is off, so the upward velocity and spin after one frame come from LeafScript
		// itself.
		Assert.True(body.velocity.y > 0 && body.angularVelocity.sqrMagnitude > 0);

		Host.Touch(leaf, "OnCollisionEnter", fly);
		// Contact with a controllable fly raises the mass from the default 1 to 2 and starts both
		// sounds.
		Assert.Equal(2f, body.mass);
		Assert.True(Source(script.audioHit).isPlaying && Source(script.audioFly).isPlaying);
		Vector3 still = camera.position;
		Host.Frame();
		// The camera moves on the next frame even though playerStarted is still false.
		Assert.NotEqual(still, camera.position);
		script.audioHit.StopAll();
		// With the hit sound stopped, a second contact does not restart it.
		Host.Touch(leaf, "OnCollisionEnter", fly);
		Assert.False(Source(script.audioHit).isPlaying);

		script.audioFly.StopAll();
		// Leaving the contact restores mass 1 and plays the flying sound again.
		Host.Touch(leaf, "OnCollisionExit", fly);
		Assert.Equal(1f, body.mass);
		Assert.True(Source(script.audioFly).isPlaying);
		// A fly that has lost control leaves the mass at 1 on contact.
		fly.GetComponent<FlyController>().lostControl = true;
		Host.Touch(leaf, "OnCollisionEnter", fly);
		Assert.Equal(1f, body.mass);

		// 21 units above the leaf is far enough for the leaf's whole parent to be switched off.
		fly.transform.position = leaf.transform.position + new Vector3(0, 21, 0);
		Host.Frame();
		Assert.False(parent.activeSelf);
	}

	[Fact]
	public void WindSpawnsStreaksDriftsAndPushesBodies()
	{
		GameObject player = Player();
		GameObject prefab = Make("Streak"), parent = Make("WindParent"), go = Make("Wind", parent);
		go.AddComponent<SphereCollider>().radius = 2;
		Wind wind = go.AddComponent<Wind>();
		wind.windForce = 10;
		// Direction 1 turns the wind to face +x, which the first assertion after Play checks.
		Host.Set(wind, "direction", 1);
		Host.Set(wind, "numWindStreaks", 3);
		Host.Set(wind, "windStreakPrefab", prefab);
		GameObject leaf = Make("Leaf");
		leaf.AddComponent<Rigidbody>().useGravity = false;
		leaf.AddComponent<SphereCollider>();
		leaf.AddComponent<LeafScript>().animate = false;
		Play();
		Assert.Equal(Vector3.right, go.transform.forward);
		// The streaks are spawned as children of the wind object.
		Assert.Equal(3, go.transform.childCount);
		for (int i = 0; i < 3; i++)
			Assert.Equal(2f, Vector3.Distance(go.transform.GetChild(i).position, new Vector3(5, 0, 0)), 3);
		Host.Frame();
		// One frame moves the wind a few hundredths along +x.
		Assert.InRange(go.transform.position.x, 0.03f, 0.05f);

		Host.Touch(go, "OnTriggerStay", leaf);
		Assert.Equal(0.2f, leaf.rigidbody.velocity.x, 5);
		leaf.rigidbody.isKinematic = true;
		Host.Touch(go, "OnTriggerStay", leaf);
		// A kinematic body keeps its 0.2 instead of being pushed again.
		Assert.Equal(0.2f, leaf.rigidbody.velocity.x, 5);

		// Far from the player, the wind's parent is switched off.
		go.transform.position = new Vector3(101, 0, 0);
		Host.Frame();
		Assert.False(parent.activeSelf);
	}

	[Fact]
	public void LeavingTheForestStopsItsParticles()
	{
		GameObject fly = Fly();
		ParticleSystem first = Make("P1").AddComponent<ParticleSystem>(), second = Make("P2").AddComponent<ParticleSystem>();
		GameObject exit = Make("Exit");
		exit.AddComponent<LeavingForest>().particlesToStop = new[] { first, second };
		Play();
		Host.Touch(exit, "OnCollisionEnter", fly);
		Assert.True(first.isStopped && second.isStopped);
	}

	[Fact]
	public void SpiderWebBuildsItsPointsAndDrawsTheirLines()
	{
		GameObject web = Make("Web");
		web.AddComponent<MakeSpiderWeb>();
		Play();
		Host.Frame();
		// 49 children: 8 × 6 points plus one more.
		Assert.Equal(8 * 6 + 1, web.transform.childCount);
		Transform[] points = new Transform[49];
		for (int i = 0; i < 49; i++) points[i] = web.transform.GetChild(i);
		Assert.Equal("point_0", points[0].name);
		Assert.Equal(10f, points[0].position.magnitude, 3);
		Assert.Equal(8.5f, points[8].position.magnitude, 3);
		// The last child is skipped, so it need not carry a rigidbody, a trigger collider or a
		// hinge.
		for (int i = 0; i < points.Length - 1; i++)
		{
			Assert.True(points[i].rigidbody.isKinematic && !points[i].rigidbody.useGravity);
			Assert.True(points[i].collider.isTrigger);
			Assert.NotNull(points[i].GetComponent<HingeJoint>());
		}
		// Point 0's line runs from point 1 through point 0 to point 8, and point 7's line starts
		// at point 0, so each point is joined to its neighbours and to the point eight further on.
		LineRenderer line = points[0].GetComponent<LineRenderer>();
		Assert.Equal(points[1].position, line.GetPosition(0));
		Assert.Equal(points[0].position, line.GetPosition(1));
		Assert.Equal(points[8].position, line.GetPosition(2));
		Assert.Equal(points[0].position, points[7].GetComponent<LineRenderer>().GetPosition(0));
	}

	[Fact]
	public void SpiderWebCatchesTheFlyAndBreaksInThreeSteps()
	{
		GameObject fly = Player();
		Animation flyAnimation = fly.AddComponent<Animation>();
		Clips(flyAnimation, "Buzz", 100);
		flyAnimation.clip = flyAnimation.GetClip("Buzz");
		fly.GetComponent<FlyController>().flyAnimator = flyAnimation;
		GameObject camera = MainCamera(fly);
		Clips(camera.animation, "BloomBlastFaster", 1);
		GameObject go = Make("Web"), bone = Make("Bone", go);
		Clips(go.AddComponent<Animation>(), "SpiderWebBounce", 0.5f);
		SpiderWeb web = go.AddComponent<SpiderWeb>();
		// The 0.5 s delay is why the first checks come after 0.56 s.
		web.delay = 0.5f;
		web.bone = bone;
		web.mesh = Make("Mesh", go).AddComponent<SkinnedMeshRenderer>();
		web.dropletParticles = Make("Drops").AddComponent<ParticleSystem>();
		web.brokenWebParticles = Make("Broken").AddComponent<ParticleSystem>();
		// Each named audio field gets its own source on its own object, so each playback can be
		// checked separately.
		foreach (string name in new[] { "flyIntense", "audioAmb", "audioStretch01", "audioStretch02", "audioStretch03", "audioForestAmb", "audioBreakFree" })
			Host.Set(web, name, Sound(Make(name), Clip(name, 100)));
		Play();
		// The forest ambience plays before the catch and is expected to be playing again after the
		// break.
		web.audioForestAmb.PlayAll();
		Host.Touch(go, "OnTriggerEnter", fly);
		Run(0.56f);
		SpringJoint tie = fly.GetComponent<SpringJoint>();
		Assert.Same(bone.rigidbody, tie.connectedBody);
		Assert.Equal(1f, web.mesh.material.GetFloat("_Alpha"));
		Assert.Equal(500, web.dropletParticles.particleCount);
		Assert.True(go.animation["SpiderWebBounce"].enabled);
		Assert.True(Source(web.flyIntense).isPlaying && Source(web.audioAmb).isPlaying);
		Assert.False(flyAnimation["Buzz"].enabled);

		// After 1.6 s more, the buzz animation resumes and the first stretch sound plays.
		Run(1.6f);
		Assert.True(flyAnimation["Buzz"].enabled && Source(web.audioStretch01).isPlaying);
		// Each pull moves the bone further out along x, and the web breaks after the third.
		float[] pulls = { 1.1f, 1.6f, 2.1f };
		for (int i = 0; i < 3; i++)
		{
			Run(1.1f);
			// The break-free sound must not start before the pull.
			Assert.False(Source(web.audioBreakFree).isPlaying);
			bone.transform.localPosition = new Vector3(pulls[i], 0, 0);
			Run(0.1f);
		}
		// Broken-web particles add up over the three knockbacks: 10 + 20 + 30 = 60.
		Assert.Equal(10 + 20 + 30, web.brokenWebParticles.particleCount);
		Assert.Equal(1f, web.mesh.material.GetVector("_WebTexLevel").z);
		Assert.Equal(0f, web.mesh.material.GetFloat("_Alpha"));
		// Breaking removes the spring joint that tied the fly to the bone.
		Assert.Null(fly.GetComponent<SpringJoint>());
		Assert.True(camera.animation["BloomBlastFaster"].enabled);
		Assert.True(Source(web.audioForestAmb).isPlaying && Source(web.audioBreakFree).isPlaying);
		Assert.Contains("[Log] Third knockback", Log);
	}

	[Fact]
	public void NegativeForcePushesThePlayerInside()
	{
		GameObject fly = Fly(), other = Make("Other");
		fly.GetComponent<FlyController>().moveSpeed = 4;
		other.AddComponent<SphereCollider>();
		GameObject volume = Make("Volume");
		volume.AddComponent<NegativeForce>().forceDirection = new Vector3(0, -1, 0);
		NegativeForce undirected = Make("Undirected").AddComponent<NegativeForce>();
		Play();
		Host.Frame();
		Host.Touch(volume, "OnTriggerStay", fly);
		Host.Touch(volume, "OnTriggerStay", other);
		// The fly is pushed along the volume's -y direction.
		Assert.Equal(-0.2f, fly.rigidbody.velocity.y, 5);
		// A volume with no forceDirection logs an error that names its object.
		Assert.Contains("[Error] NegativeForce 'Undirected' has no defined direction!", Log);
	}
}

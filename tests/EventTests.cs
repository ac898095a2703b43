/*
 * Drives the event triggers through a scene: each test builds objects under the inactive root,
 * calls Play, simulates a touch from the fly with Host.Touch, then steps time with Run or
 * Host.Frame and checks alphas, animations, sounds or log text. Faded gives an object a renderer
 * whose colour alpha starts at 0.8, so a test can see the fader change it, and Alpha reads that
 * channel back. The last test runs Program.Main and checks the whole example's log.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class EventTests : SceneTest
{
	/// <summary>
	/// Sets red at alpha 0.8 on the named colour property; the tinted object uses _Tint in Faded,
	/// in its fade's customColorName and in Alpha alike.
	/// </summary>
	private static GameObject Faded(GameObject go, string colorName = "_Color")
	{
		go.AddComponent<Renderer>().material.SetColor(colorName, new Color(1, 0, 0, 0.8f));
		return go;
	}

	private static float Alpha(GameObject go, string colorName = "_Color") { return go.renderer.material.GetColor(colorName).a; }

	[Fact]
	public void ObjectFaderFadesInKeepsThenFadesOut()
	{
		GameObject fly = Fly(), plain = Faded(Make("Plain")), tinted = Faded(Make("Tinted"), "_Tint");
		PlayerAudioSource twinkle = Sound(tinted, Clip("twinkle", 5));
		Make("Fader").AddComponent<ObjectFader>().objectFades = new[] {
			new ObjectFader.ObjectFade { fadeObject = plain, fadeInDuration = 0.2f, visibleDuration = 0.4f, fadeOutDuration = 0.2f, delay = 0.1f },
			new ObjectFader.ObjectFade { fadeObject = tinted, customColorName = "_Tint", fadeInDuration = 0.2f, visibleDuration = 0.4f, fadeOutDuration = 0.2f, audioTwinkle = twinkle } };
		Play();
		// Activation alone drops both alphas from 0.8 to 0, so the objects start hidden.
		Assert.Equal(0f, Alpha(plain) + Alpha(tinted, "_Tint"));
		Host.Touch(GameObject.Find("Fader"), "OnTriggerEnter", fly);
		// Timeline for the plain object: 0.1 s delay, fade in until 0.3, visible until 0.7, faded
		// out by 0.9. The tinted one has no delay and is out by 0.8, and the twinkle is expected
		// within the first 0.1 s.
		Run(0.1f);
		Assert.True(Source(twinkle).isPlaying);
		Run(0.4f);
		// At 0.5 s the plain object is inside its visible span, so it holds the full 0.8.
		Assert.Equal(0.8f, Alpha(plain), 4);
		Assert.InRange(Alpha(tinted, "_Tint"), 0.8f, 1f);
		// At 1.4 s in total, both sequences have ended.
		Run(0.9f);
		Assert.Equal(0f, Alpha(plain), 4);
		Assert.InRange(Alpha(tinted, "_Tint"), 0f, 0.2f);
		// If this touch replayed the sequence, plain would be back at 0.8 after 0.1 + 0.2 s. The
		// expected 0 means the fader must not run again.
		Host.Touch(GameObject.Find("Fader"), "OnTriggerEnter", fly);
		Run(0.3f);
		Assert.Equal(0f, Alpha(plain), 4);
	}

	[Fact]
	public void ObjectFaderOutFadesOut()
	{
		GameObject fly = Fly(), plain = Faded(Make("Plain")), fader = Make("Fader");
		fader.AddComponent<ObjectFaderOut>().objectFades = new[] { new ObjectFaderOut.ObjectFadeOut { fadeObject = plain, fadeOutDuration = 0.2f } };
		Play();
		Host.Touch(fader, "OnTriggerEnter", fly);
		// 0.3 s is longer than the 0.2 s fade-out.
		Run(0.3f);
		Assert.Equal(0f, Alpha(plain));
	}

	[Fact]
	public void EndWallPlaysTheCameraAnimation()
	{
		GameObject fly = Fly(), camera = Make("PlayerCamera"), wall = Make("Wall");
		camera.AddComponent<Camera>();
		camera.AddComponent<Animation>().AddClip(new AnimationClip { length = 2 }, "End");
		// An AssetManager present from the start avoids the singleton that is otherwise created
		// with a warning, as MissingAssetManagerIsMadeWithAWarning checks.
		root.AddComponent<AssetManager>();
		wall.AddComponent<PlayCameraAnimation>().animationName = "End";
		Play();
		Host.Touch(wall, "OnCollisionEnter", fly);
		Assert.True(camera.animation["End"].enabled);
	}

	[Fact]
	public void ToggleTurnsObjectsOnOrOffAfterTheDelay()
	{
		GameObject fly = Fly(), on = Make("On"), off = Make("Off"), child = Make("Child", off);
		on.SetActive(false);
		ToggleGameObjects turnOn = Make("TurnOn").AddComponent<ToggleGameObjects>(), turnOff = Make("TurnOff").AddComponent<ToggleGameObjects>();
		Host.Set(turnOn, "objects", new[] { on });
		Host.Set(turnOn, "delay", 0.1f);
		Host.Set(turnOff, "objects", new[] { off });
		// With action 1 this trigger switches its objects off, and toggleChildren false leaves
		// Child's own active flag alone.
		Host.Set(turnOff, "action", 1);
		Host.Set(turnOff, "toggleChildren", false);
		GameObject other = Make("Other");
		other.AddComponent<SphereCollider>();
		Play();
		// Other carries a collider but lacks the Player tag that Fly sets.
		Host.Touch(turnOn.gameObject, "OnTriggerEnter", other);
		Host.Touch(turnOn.gameObject, "OnTriggerEnter", fly);
		Host.Touch(turnOff.gameObject, "OnTriggerEnter", fly);
		// One frame later the switch-off has happened, but the 0.1 s delayed switch-on has not.
		Host.Frame();
		Assert.False(on.activeSelf || off.activeSelf);
		Assert.True(child.activeSelf);
		Run(0.1f);
		Assert.True(on.activeSelf);
	}

	[Fact]
	public void FinaleLiftsTheFlyTowardTheLight()
	{
		GameObject fly = Fly(), shaft = Make("Shaft"), gfx = Make("Gfx", shaft), bulb = Make("Bulb"), origin = Make("Origin");
		fly.AddComponent<ConstantForce>();
		fly.GetComponent<FlyController>().lightShaft = shaft.transform;
		shaft.SetActive(false);
		gfx.AddComponent<Renderer>();
		origin.transform.position = new Vector3(0, 100, 0);
		GameObject go = Make("Finale");
		FinaleEvent finale = go.AddComponent<FinaleEvent>();
		finale.fly = fly.transform; finale.lightBulb = bulb.transform; finale.lightOrigin = origin.transform; finale.lightShaft = shaft.transform;
		finale.light2D = go.AddComponent<Light2D>();
		finale.finalMusic = go.AddComponent<AudioSource>();
		finale.finalMusic.clip = Clip("final", 78);
		Play();
		Host.Frame();
		Host.Touch(go, "OnTriggerEnter", fly);
		Assert.False(fly.GetComponent<FlyController>().allowIngameMenu);
		Assert.True(shaft.activeSelf);

		// Setting the music to 39 s puts it halfway through the 78 s clip. The expected values are
		// the finale's state at that point: the bulb 70 above the origin's 100, an upward force of
		// 25, a shaft alpha of 9/80 and the shaft pointing straight up.
		finale.finalMusic.Play();
		finale.finalMusic.time = 39;
		Host.Frame();
		Assert.Equal(70f + 100f, bulb.transform.position.y, 3);
		Assert.Equal(25f, fly.GetComponent<ConstantForce>().force.y);
		Assert.Equal(9f / 80f, gfx.renderer.material.GetFloat("_Alpha"), 4);
		Assert.Equal(1f, shaft.transform.up.y, 4);
		Host.Frame();
		// The test expects upward velocity one frame after the force is checked.
		Assert.True(fly.rigidbody.velocity.y > 0);

		go.SendMessage("LerpSweepStart", 0.25f);
		// 90.7 is expected back as 90, with the fraction dropped.
		go.SendMessage("LerpSweepSize", 90.7f);
		Assert.Equal(0.25f, finale.light2D.sweepStart);
		Assert.Equal(90, finale.light2D.sweepSize);
	}

	[Fact]
	public void HelpersKeepTheirRules()
	{
		Vector3 v = new Vector3(1, -2, 3);
		Assert.Equal("X: 1 Y: -2 Z: 3", v.DebugString());
		Assert.Equal(new Vector3(2, -6, 12), v.Mul(new Vector3(2, 3, 4)));
		Assert.True(v.ApproximatelyEqual(new Vector3(1.00001f, -2, 3)));
		Assert.False(v.ApproximatelyEqual(new Vector3(1, -2, 3.01f)));
		// Each component is clamped separately: x goes from 1 down to the max 0, y from -2 up to
		// the min -1, and z stays at 3.
		Assert.Equal(new Vector3(0, -1, 3), v.Clamp(new Vector3(-1, -1, -1), new Vector3(0, 1, 5)));
		// 1² + (-2)² + 3² = 14.
		Assert.Equal(14f, v.DistanceSquared(Vector3.zero));
		List<int> list = new List<int> { 1, 2, 3, 4 };
		// The last item moves into the removed slot, so [1,2,3,4] without index 0 becomes [4,2,3].
		list.UnstableRemoveAt(0);
		Assert.Equal(new[] { 4, 2, 3 }, list);
		list.RemoveLast();
		Assert.Equal(new[] { 4, 2 }, list);
		Menu menu = Make("Menu").AddComponent<Menu>();
		// Components under the inactive root are not found until Play.
		Assert.Null(root.FindObjectOfType<Menu>());
		Play();
		Assert.Same(menu, root.FindObjectOfType<Menu>());
	}

	[Fact]
	public void ExampleRunsTheSceneUntilQuit()
	{
		// Runs the whole example until it quits, then checks milestones in its log and that no
		// warning appeared.
		Program.Main();
		Assert.Contains("menu=shown blur=0", Log);
		Assert.Contains("menu=hidden blur=50", Log);
		Assert.Contains("leaf mass=2 sounds=hit@1.00+flutter@1.00", Log);
		Assert.Contains("+owl@", Log);
		Assert.Contains("movement=buzz@1.00", Log);
		Assert.EndsWith("The game has quit at t=15.00", Log.Trim());
		Assert.DoesNotContain("[Warning]", Log);
	}
}

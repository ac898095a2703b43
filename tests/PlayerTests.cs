/*
 * Player-side tests: the AssetManager's lookups, the CameraController's follow, wall slowdown and
 * shake, the audio listener, the first input that starts the game, and the menu's blur and quit.
 * The Camera helper places a tagged main camera at the given x with distance -10, which gives
 * every expected z of -10, and points it at the given target.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
	[Fact]
	public void AssetManagerFindsItsElementsAndLooksUpByNameAndIndex()
	{
		GameObject camera = Make("PlayerCamera"), listener = Make("PlayerAudioListener");
		camera.AddComponent<Camera>();
		listener.AddComponent<AudioListener>();
		GameObject a = Make("A"), b = Make("B"), c = Make("C");
		AssetManager assets = root.AddComponent<AssetManager>();
		// a sits in both lists, so destroying it tests that each list drops it.
		Host.Set(assets, "npcs", new List<GameObject> { a, b });
		Host.Set(assets, "misc", new List<GameObject> { a, c });
		Play();
		Assert.Same(camera.camera, AssetManager.Camera);
		Assert.Same(listener.GetComponent<AudioListener>(), AssetManager.AudioListener);
		Assert.Same(b, AssetManager.GetNpc("B"));
		Assert.Same(c, AssetManager.GetMisc(1));
		Object.Destroy(a);
		// With a destroyed, index 0 of each list yields the next live entry, and these lookups log
		// no error.
		Assert.Same(b, AssetManager.GetNpc(0));
		Assert.Same(c, AssetManager.GetMisc(0));
		Assert.Same(c, AssetManager.GetMisc("C"));
		Assert.DoesNotContain("[Error]", Log);

		// Four failed lookups, by unknown name or by out-of-range index, each return null and log
		// one error.
		Assert.Null(AssetManager.GetNpc("Z"));
		Assert.Null(AssetManager.GetNpc(1));
		Assert.Null(AssetManager.GetMisc("Z"));
		Assert.Null(AssetManager.GetMisc(-1));
		Assert.Equal(4, Log.Split("[Error] The desired").Length - 1);
	}

	[Fact]
	public void MissingAssetManagerIsMadeWithAWarning()
	{
		// Reading Player with no AssetManager in the scene creates one on AssetManagerSingleton
		// and logs a warning; the player itself stays null.
		Assert.Null(AssetManager.Player);
		Assert.NotNull(GameObject.Find("AssetManagerSingleton").GetComponent<AssetManager>());
		Assert.Contains("[Warning] Instantiated the \"AssetManager\"", Log);
	}

	private CameraController Camera(GameObject target, float x = 0)
	{
		GameObject camera = Make("PlayerCamera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(x, 0, 0);
		camera.AddComponent<Camera>();
		CameraController controller = camera.AddComponent<CameraController>();
		controller.distance = -10;
		Host.Set(controller, "target", target.transform);
		return controller;
	}

	[Fact]
	public void CameraFollowsOnceThePlayerHasStarted()
	{
		GameObject fly = Fly();
		Transform camera = Camera(fly).transform;
		Play();
		fly.transform.position = new Vector3(4, 6, 0);
		Run(0.2f);
		// Until playerStarted is set, the camera ignores the fly.
		Assert.Equal(new Vector3(0, 0, -10), camera.position);

		fly.GetComponent<FlyController>().playerStarted = true;
		Run(0.2f);
		// 0.2 s of following covers only part of the way toward (4,6).
		Assert.InRange(camera.position.x, 0.1f, 1.5f);
		Assert.InRange(camera.position.y, 0.1f, 1.5f);
		Assert.Equal(-10f, camera.position.z);
		// heightStop caps y at 0.05; with the fly moved down to -6, y comes to rest at 0 rather
		// than below it.
		camera.GetComponent<CameraController>().heightStop = 0.05f;
		Run(0.1f);
		Assert.Equal(0.05f, camera.position.y);
		fly.transform.position = new Vector3(4, -6, 0);
		Run(1f);
		Assert.Equal(0f, camera.position.y);
	}

	[Fact]
	public void CameraFollowSlowsNearAWall()
	{
		GameObject fly = Fly();
		fly.GetComponent<FlyController>().playerStarted = true;
		Transform camera = Camera(fly, -4).transform;
		foreach (float x in new[] { -8.9f, 2.1f })
		{
			GameObject wall = Make("Wall");
			wall.layer = 13;
			wall.transform.position = new Vector3(x, 0, 0);
			wall.AddComponent<Collider>();
		}
		Play();
		Run(0.02f);
		// The right wall is 1.6 away and the left 8.4: factor 0.9 - (0.84 - 0.8) / 0.2 = 0.7.
		Assert.Equal(-4f + 4f * 0.02f * 0.7f, camera.position.x, 4);
		// Back in the middle of the corridor it follows at full speed again.
		fly.transform.position = new Vector3(-3.4f, 0, 0);
		float before = camera.position.x;
		Run(0.02f);
		// At full speed the step is the gap times 0.02, the same as before but without the 0.7
		// factor.
		Assert.Equal(before + (-3.4f - before) * 0.02f, camera.position.x, 4);
	}

	[Fact]
	public void CameraShakesWithinHalfTheAmountAfterTheDelay()
	{
		CameraController controller = Camera(Fly());
		Transform camera = controller.transform;
		Play();
		controller.CameraShake(new Vector3(1, 1, 0), 0.2f, 0.1f);
		Run(0.08f);
		// Nothing has moved during the first 0.08 s.
		Assert.Equal(new Vector3(0, 0, -10), camera.position);
		bool moved = false;
		for (int i = 0; i < 12; i++)
		{
			Vector3 before = camera.position;
			Host.Frame();
			Vector3 step = camera.position - before;
			// Each frame's offset stays within half of the (1,1,0) amount in x and y and never
			// changes z.
			Assert.True(Mathf.Abs(step.x) <= 0.5f && Mathf.Abs(step.y) <= 0.5f && step.z == 0);
			moved |= step.x != 0;
		}
		Assert.True(moved);
		Vector3 still = camera.position;
		// Once the shake has ended, the camera stays put.
		Run(0.1f);
		Assert.Equal(still, camera.position);
	}

	[Fact]
	public void ListenerFollowsTheFly()
	{
		GameObject fly = Fly();
		Fly_audiolistener listener = Make("PlayerAudioListener").AddComponent<Fly_audiolistener>();
		listener.flyPlayer = fly.transform;
		Play();
		fly.transform.position = new Vector3(1, 2, 3);
		Host.Frame();
		Assert.Equal(fly.transform.position, listener.transform.position);
	}

	[Fact]
	public void FirstInputStartsTheGameAndMovesTheFly()
	{
		GameObject fly = Fly();
		FlyController controller = fly.GetComponent<FlyController>();
		controller.moveSpeed = 5;
		GameObject menu = Make("Menu");
		BlurEffect blur = menu.AddComponent<BlurEffect>();
		menu.AddComponent<Menu>();
		Play();
		Run(0.1f);
		Assert.False(controller.playerStarted);
		Assert.Equal(0, blur.iterations);

		Host.SetAxis("Horizontal", 1);
		Host.Frame();
		Assert.True(controller.playerStarted);
		// One frame of input gives a velocity of 0.1 along x with moveSpeed 5, and blur iterations
		// go from 0 to 1.
		Assert.Equal(0.1f, fly.rigidbody.velocity.x, 5);
		Assert.Equal(1, blur.iterations);

		controller.lostControl = true;
		Run(0.1f);
		// With lostControl set, the held input no longer changes the velocity.
		Assert.Equal(0.1f, fly.rigidbody.velocity.x, 5);
	}

	[Fact]
	public void MenuBlursUpToFiftyThenHidesAndQuitEndsTheRun()
	{
		GameObject go = Make("Menu");
		BlurEffect blur = go.AddComponent<BlurEffect>();
		Menu menu = go.AddComponent<Menu>();
		Play();
		Host.Frame();
		menu.StartCoroutine(menu.StartGame());
		// The menu is still shown at 0.96 s and hidden by 1.06 s, with blur raised to 50.
		Run(0.96f);
		Assert.True(go.activeSelf);
		Run(0.1f);
		Assert.False(go.activeSelf);
		Assert.Equal(50, blur.iterations);

		menu.QuitGame();
		// After QuitGame, Host.Run is expected to return 0.
		Assert.Equal(0, Host.Run(10));
	}
}

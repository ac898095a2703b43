/*
 * Base class for the scene tests. The constructor resets the engine host, captures console output
 * for Log and creates the inactive Scene root that Make parents objects under. Dispose restores
 * the console. Play activates the root, Run converts seconds to whole frames, and Fly, Sound and
 * Clip build the player and audio fixtures.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Lays a scene out on an inactive root, as Unity's loader does, and reads the console.</summary>
public abstract class SceneTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter log = new StringWriter();
	protected readonly GameObject root;

	protected SceneTest()
	{
		Host.Reset();
		Console.SetOut(log);
		root = new GameObject("Scene");
		root.SetActive(false);
	}

	public void Dispose() { Console.SetOut(console); }

	protected string Log { get { return log.ToString(); } }

	protected GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = (parent ?? root).transform;
		return go;
	}

	protected void Play() { root.SetActive(true); }

	/// <summary>
	/// Seconds round to the nearest whole number of frames, so timings become multiples of
	/// Host.FrameTime.
	/// </summary>
	protected static void Run(float seconds) { Host.Run((int)Math.Round(seconds / Host.FrameTime)); }

	/// <summary>
	/// At 1000 samples per second in mono, a clip of length seconds holds length × 1000 samples.
	/// </summary>
	protected static AudioClip Clip(string name, float length) { return AudioClip.Create(name, (int)(length * 1000), 1, 1000, false, false); }

	protected static PlayerAudioSource Sound(GameObject go, params AudioClip[] clips)
	{
		PlayerAudioSource source = go.AddComponent<PlayerAudioSource>();
		AudioSourceGroup group = new AudioSourceGroup(go.name);
		group.audioClipList.AddRange(clips);
		group.loop = false;
		source.groups.Add(group);
		return source;
	}

	protected static AudioSource Source(PlayerAudioSource sound) { return sound.groups[0].source; }

	protected GameObject Fly()
	{
		GameObject fly = Make("Player");
		fly.tag = "Player";
		fly.AddComponent<Rigidbody>().useGravity = false;
		fly.AddComponent<SphereCollider>();
		fly.AddComponent<FlyController>();
		return fly;
	}
}

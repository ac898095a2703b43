using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests : SceneTest
{
	private AudioClipManager Manager()
	{
		GameObject go = Make("Audio");
		AudioClipManager clips = go.AddComponent<AudioClipManager>();
		go.AddComponent<AudioManager>();
		return clips;
	}

	private static AudioGroupMaster Master(string name, params AudioGroupType[] types)
	{
		AudioGroupMaster master = new AudioGroupMaster(name);
		foreach (AudioGroupType type in types) master.Add(type);
		return master;
	}

	private static AudioGroupType Type(string name, params AudioClipGroup[] groups)
	{
		AudioGroupType type = new AudioGroupType(name);
		type.Clear();
		foreach (AudioClipGroup group in groups) type.Add(group);
		return type;
	}

	private static AudioClipGroup Group(string name, AudioClip clip)
	{
		AudioClipGroup group = new AudioClipGroup(name);
		group.Clear();
		group.Add(clip);
		return group;
	}

	[Fact]
	public void VolumeMixesEachCategory()
	{
		AudioClipManager clips = Manager();
		Play();
		AudioManager.EffectsVolume = 0.5f;
		AudioManager.EffectsVolumeModifier = 0.5f;
		AudioManager.AmbientVolume = 0.8f;
		AudioManager.MusicVolumeModifier = 0.2f;
		Assert.Equal(0.2f, AudioManager.GetVolume(AudioType.Effect, 0.8f), 4);
		Assert.Equal(0.4f, AudioManager.GetVolume(AudioType.Ambient, 0.5f), 4);
		Assert.Equal(0.1f, AudioManager.GetVolume(AudioType.Music, 0.5f), 4);
		AudioSource source = clips.gameObject.AddComponent<AudioSource>();
		source.Volume(AudioType.Effect, 0.8f);
		Assert.Equal(0.2f, source.volume, 4);
		Assert.Equal(new[] { "Default", "Metal", "Wood", "Glass", "Concrete" }, AudioManager.MaterialType);
		Assert.Same(clips, AudioManager.AudioClipManager);
		Assert.DoesNotContain("[Warning]", Log);
	}

	[Fact]
	public void MissingAudioManagerAndClipManagerAreMadeWithWarnings()
	{
		AudioClipManager clips = AudioManager.AudioClipManager;
		Assert.Equal("AudioManagerSingleton", clips.gameObject.name);
		Assert.Contains("[Warning] Instantiated the \"AudioManager\"", Log);
		Assert.Contains("[Warning] No AudioClipManager script was found", Log);
	}

	[Fact]
	public void ImportNamesEachLevelByItsFolder()
	{
		string project = Path.Combine(Path.GetTempPath(), "obvaria-test-" + Guid.NewGuid().ToString("N"));
		Application.dataPath = Path.Combine(project, "Assets");
		string forest = Path.Combine(Application.dataPath, "Project Assets", "AudioManager", "Music", "Forest");
		Program.WriteWav(Path.Combine(forest, "Default", "a.wav"), 1.5f);
		Program.WriteWav(Path.Combine(forest, "Calm", "b.wav"), 0.5f);
		File.WriteAllText(Path.Combine(forest, "Calm", "b.wav.meta"), "meta");
		AudioClipManager clips = Manager();
		Play();
		bool raised = false;
		clips.AudioClipManagerUpdate += () => raised = true;
		clips.ImportAudioClips();
		Directory.Delete(project, true);

		Assert.True(raised);
		Assert.Equal(new[] { "Music" }, clips.listTypes);
		AudioGroupType type = clips.groupMasterLists.Single().types.Single();
		Assert.Equal("Forest", type.name);
		Assert.Equal(new[] { "Calm", "Default" }, type.groups.Select(g => g.name).OrderBy(n => n));
		AudioClip a = clips.GetGroup("Music", "Forest", "Default").Single();
		Assert.Equal("a", a.name);
		Assert.Equal(1.5f, a.length, 3);
		Assert.Equal("b", clips.GetGroup("Music", "Forest", "Calm").Single().name);
		Assert.DoesNotContain("[Warning]", Log);
	}

	[Fact]
	public void ImportOfAMissingFolderLogsAnErrorAndLeavesTheListsEmpty()
	{
		Application.dataPath = Path.Combine(Path.GetTempPath(), "obvaria-none-" + Guid.NewGuid().ToString("N"), "Assets");
		AudioClipManager clips = Manager();
		clips.groupMasterLists.Add(Master("Old"));
		clips.ImportAudioClips();
		Assert.Empty(clips.groupMasterLists);
		Assert.Empty(clips.listTypes);
		Assert.Contains("[Error] The desired AudioManager Directory was not found", Log);
	}

	[Fact]
	public void LookupIgnoresCaseAndFallsBackToTheFirstWithWarnings()
	{
		AudioClip day = Clip("day", 1), night = Clip("night", 1);
		AudioClipManager clips = Manager();
		AudioGroupMaster music = Master("Music", Type("Forest", Group("Day", day), Group("Night", night)));
		clips.groupMasterLists.Add(music);
		clips.groupMasterLists.Add(Master("Ambience"));

		Assert.Same(night, clips.GetGroup("MUSIC", "forest", "NiGhT").Single());
		Assert.Same(music.types[0].groups, clips.GetTypeList("music", "FOREST"));
		Assert.Same(clips.groupMasterLists[1], clips.GetGroupMaster("ambience"));
		Assert.DoesNotContain("[Warning]", Log);

		Assert.Same(night, clips.GetGroup("Nope", "Forest", "Night").Single());
		Assert.Contains("[Warning] Master group nope does not exist", Log);
		Assert.Same(night, clips.GetGroup("Music", "Nope", "Night").Single());
		Assert.Contains("[Warning] Type nope does not exist in music", Log);
		Assert.Same(day, clips.GetGroup("Music", "Forest", "Nope").Single());
		Assert.Contains("[Warning] The group nope does not exist", Log);
		Assert.Same(music.types[0].groups, clips.GetTypeList("Nope", "Forest"));
	}

	[Fact]
	public void LookupWithNothingToFallBackOnLogsErrors()
	{
		AudioClipManager clips = Manager();
		Assert.Null(clips.GetGroupMaster("Music"));
		Assert.Empty(clips.GetTypeList("Music"));
		Assert.Empty(clips.GetGroup("Music"));
		Assert.Empty(clips.GetGroup("Default"));
		clips.groupMasterLists.Add(Master("Music"));
		Assert.Empty(clips.GetGroup("Music", "Forest"));
		Assert.Empty(clips.GetTypeList("Music", "Forest"));
		Assert.Empty(clips.GetTypeList("Music"));
		clips.groupMasterLists[0].Add(Type("Default"));
		Assert.Empty(clips.GetGroup("Music"));
		Assert.Equal(8, Log.Split("[Error]").Length - 1);
	}

	[Fact]
	public void AudioSourceGroupPlaysMixesAndChangesClip()
	{
		AudioClip a = Clip("a", 1), b = Clip("b", 1);
		AudioSource source = Make("Source").AddComponent<AudioSource>();
		AudioSourceGroup group = new AudioSourceGroup("Source") { source = source };
		group.audioClipList.AddRange(new[] { a, b });
		AudioManager.EffectsVolume = 0.5f;
		group.SetClip(a);
		group.Play();
		Assert.True(source.isPlaying && group.IsPlaying);
		group.CoreVolume = 0.8f;
		Assert.Equal(0.4f, source.volume, 4);
		group.SetTempVolumeChangeAmount(0.5f);
		Assert.Equal(1f, group.ActiveVolume);
		group.SetTempVolumeChangeAmount(-0.9f);
		Assert.Equal(0f, group.ActiveVolume);
		group.SetTempVolumeChangeAmount(-0.3f);
		Assert.Equal(0.5f, group.ActiveVolume, 4);
		group.SetTempPitchChangeAmount(0.25f);
		Assert.Equal(1.25f, source.pitch);
		group.RandomizeClip();
		Assert.Same(b, source.clip);
		Assert.False(source.isPlaying);
		group.Mute = true;
		Assert.True(source.mute);
		group.Play();
		group.Stop();
		Assert.False(source.isPlaying || group.IsPlaying);
	}

	[Fact]
	public void AudioSourceGroupWithoutClipsWarnsAndPlaysNothing()
	{
		AudioSource source = Make("Source").AddComponent<AudioSource>();
		AudioSourceGroup group = new AudioSourceGroup("Leaf") { source = source };
		group.Play();
		group.RandomizeClip();
		Assert.False(source.isPlaying);
		Assert.Contains("[Warning] No audioclips were found on Leaf.", Log);
		Assert.Contains("[Log] AudioClipList does not have any clips in it.", Log);
	}

	[Fact]
	public void PlayerAudioSourceJoinsItsGroupsAndFades()
	{
		AudioClip buzz = Clip("buzz", 2), hum = Clip("hum", 4);
		Manager().groupMasterLists.Add(Master("Effect", Type("Fly", Group("Buzz", buzz))));
		GameObject go = Make("Fly");
		PlayerAudioSource sound = Sound(go, hum);
		AudioSourceGroup joined = new AudioSourceGroup("Fly") { list = "Effect", type = "Fly", group = "Buzz", playOnAwake = true };
		Host.Set(joined, "volume", 0.6f);
		sound.groups.Add(joined);
		Play();

		Assert.Same(buzz, joined.source.clip);
		Assert.True(joined.source.isPlaying && joined.source.loop);
		Assert.Equal(0.6f, joined.source.volume, 4);
		Assert.Same(hum, sound.groups[0].source.clip);
		Assert.False(sound.groups[0].source.isPlaying);
		Assert.Equal(3f, sound.GetAverageLength(), 4);

		sound.FadeUpAll(1f);
		Run(0.5f);
		Assert.Equal(0.5f, sound.groups[0].source.volume, 1);
		sound.FadeDownAll(1f);
		Run(0.5f);
		Assert.Equal(0.3f, joined.source.volume, 1);
		sound.FadeDownAll(0.1f, 0f, true, false);
		Run(0.6f);
		Assert.Equal(0f, sound.GetAverageVolume());
		Assert.False(joined.source.isPlaying);

		sound.FadeUpAll(1f);
		Assert.True(sound.AreAllPlaying());
		Run(1.1f);
		Assert.Equal(0.6f, joined.source.volume, 4);
		Assert.Equal(1f, sound.groups[0].source.volume, 4);
	}

	[Fact]
	public void AmbienceCrossFadesBetweenSources()
	{
		GameObject go = Make("Ambience");
		AmbiencePlayer ambience = go.AddComponent<AmbiencePlayer>();
		List<PlayerAudioSource> sources = new List<PlayerAudioSource> {
			Sound(go, Clip("a1", 12), Clip("a2", 12)), Sound(go, Clip("b1", 12), Clip("b2", 12)) };
		Host.Set(ambience, "sources", sources);
		Play();
		Run(5.1f);
		PlayerAudioSource first = sources.Single(s => s.AreAllPlaying());
		PlayerAudioSource second = sources.Single(s => s != first);
		Assert.InRange(Source(first).volume, 0.7f, 1f);
		Assert.False(Source(second).isPlaying);

		Run(2.5f);
		Assert.True(Source(second).isPlaying);
		Assert.True(Source(first).isPlaying);
		Run(5f);
		Assert.False(Source(first).isPlaying);
		Assert.InRange(Source(second).volume, 0.7f, 1f);
	}

	[Fact]
	public void MovementSoundsFollowTheSpeed()
	{
		GameObject fly = Make("Fly");
		Rigidbody body = fly.AddComponent<Rigidbody>();
		body.useGravity = false;
		PlayerAudioSource sound = Sound(fly, Clip("buzz", 1));
		MovementSounds movement = fly.AddComponent<MovementSounds>();
		movement.audioSource = sound;
		movement.audioMultiplier = 0.5f;
		Play();
		Assert.True(Source(sound).loop);
		Run(0.1f);
		Assert.False(Source(sound).isPlaying);

		body.velocity = new Vector3(1, 0, 0);
		Run(0.5f);
		Assert.True(Source(sound).isPlaying);
		Assert.Equal(0.5f, sound.GetAverageVolume(), 1);
		Assert.Equal(0.5f, Source(sound).pitch, 1);

		body.velocity = Vector3.zero;
		Run(0.5f);
		Assert.False(Source(sound).isPlaying);
		Assert.Equal(0f, Source(sound).volume, 1);
	}

	private class Runner : MonoBehaviour { }

	[Fact]
	public void ObjectAudioSourceStepsTowardTheMixedVolume()
	{
		GameObject go = Make("Object");
		AudioSource source = go.AddComponent<AudioSource>();
		Runner runner = go.AddComponent<Runner>();
		Manager();
		Play();
		AudioManager.EffectsVolume = 0.8f;
		source.volume = 0f;
		ObjectAudioSource fade = new ObjectAudioSource(source, 0f) { desiredVolume = 0.5f };
		runner.StartCoroutine(fade.CoroutineFadeControl());
		Assert.Equal(0.12f, source.volume, 4);
		Run(0.02f);
		Assert.Equal(0.24f, source.volume, 4);
		Assert.False(fade.EqualsDesiredVolume());
		Run(0.02f);
		Assert.Equal(0.26f, source.volume, 4);
		Run(0.2f);
		Assert.True(fade.EqualsDesiredVolume());
		Assert.Equal(0.4f, source.volume, 3);
	}

	[Fact]
	public void AnimationAudioPlaysThenWaits()
	{
		GameObject player = Make("Player");
		Animation animation = player.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { name = "Fly", length = 10 }, "Fly");
		root.AddComponent<AssetManager>().player = player;
		PlayerAudioSource sound = Sound(Make("Audio"), Clip("flap", 5));
		PlayerAnimationAudioController controller = Make("Controller").AddComponent<PlayerAnimationAudioController>();
		controller.combinationList.Add(new PlayerAnimationAudioController.AnimationAudioCombination {
			affectedAnimations = new[] { "Fly", "Missing" }, source = sound, minWaitTime = 1, maxWaitTime = 1, volume = 0.5f });
		Play();
		animation.Play("Fly");
		Run(0.06f);
		Assert.False(Source(sound).isPlaying);
		Run(0.06f);
		Assert.True(Source(sound).isPlaying);
		Assert.Equal(0.5f, Source(sound).volume, 4);
		Assert.Equal(1f, Source(sound).pitch);

		sound.StopAll();
		Run(0.5f);
		Assert.False(Source(sound).isPlaying);
		Run(0.6f);
		Assert.True(Source(sound).isPlaying);
	}

	[Fact]
	public void PlayAndResumeOldGivesTheOldAnimationsBack()
	{
		Animation animation = Make("Anim").AddComponent<Animation>();
		animation.AddClip(new AnimationClip { name = "Idle", length = 5, wrapMode = WrapMode.Loop }, "Idle");
		animation.AddClip(new AnimationClip { name = "Hit", length = 0.5f }, "Hit");
		Play();
		animation.Play("Idle");
		AnimationState idle = animation["Idle"];
		idle.weight = 0.5f;
		idle.speed = 2;
		animation.PlayAndResumeOld("Hit");
		Assert.False(idle.enabled);
		Assert.True(animation["Hit"].enabled);
		Run(0.6f);
		Assert.True(idle.enabled);
		Assert.Equal(0.5f, idle.weight);
		Assert.Equal(2f, idle.speed);

		idle.Reset();
		Assert.False(idle.enabled);
		Assert.Equal(0f, idle.weight + idle.time);
		Assert.Equal(1f, idle.speed);
	}
}

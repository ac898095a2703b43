// The start: plays Unity's part for one scene of the game's own components, runs it with input and prints what happens.
// Every value printed comes from the components; the program only lays out the scene, sends input and messages, and reads.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Host.Reset();
        // Each run gets its own project folder, deleted at the end. dataPath points at its Assets
        // folder because Resources.LoadAssetAtPath resolves asset paths from the parent of
        // Application.dataPath.
        string project = Path.Combine(Path.GetTempPath(), "obvaria-example-" + Guid.NewGuid().ToString("N"));
        Application.dataPath = Path.Combine(project, "Assets");
        string audio = Path.Combine(Application.dataPath, "Project Assets", "AudioManager");
        // The folders under AudioManager mirror the list, type and group names that Sound passes
        // for each source, e.g. Effect/Leaf/Hit for the leaf's hit sound. Each length given here
        // becomes the clip's length, such as 12 seconds for birds.
        WriteWav(Path.Combine(audio, "Ambience", "Forest", "Day", "birds.wav"), 12f);
        WriteWav(Path.Combine(audio, "Ambience", "Forest", "Day", "wind.wav"), 10f);
        WriteWav(Path.Combine(audio, "Ambience", "Forest", "Night", "crickets.wav"), 11f);
        WriteWav(Path.Combine(audio, "Ambience", "Forest", "Night", "owl.wav"), 9f);
        WriteWav(Path.Combine(audio, "Effect", "Fly", "Buzz", "buzz.wav"), 1f);
        WriteWav(Path.Combine(audio, "Effect", "Leaf", "Hit", "hit.wav"), 0.5f);
        WriteWav(Path.Combine(audio, "Effect", "Leaf", "Fly", "flutter.wav"), 0.8f);

        GameObject managers = new GameObject("Managers");
        managers.AddComponent<AudioClipManager>();
        managers.AddComponent<AudioManager>();
        // Clips are imported before the scene wakes, since each PlayerAudioSource's Awake fetches
        // its clips from AudioManager.AudioClipManager by list, type and group.
        AudioManager.AudioClipManager.ImportAudioClips();

        // The scene is laid out inactive, then activated, as Unity's scene loader does.
        GameObject scene = new GameObject("Scene");
        // While the scene is inactive, AddComponent does not wake components, so Sound can fill a
        // PlayerAudioSource's groups before its Awake runs. On an active object, Awake would run
        // with an empty group list.
        scene.SetActive(false);
        AssetManager assets = scene.AddComponent<AssetManager>();

        GameObject fly = Make("Player", scene);
        fly.tag = "Player";
        // With gravity off, the fly is pushed by the force FlyController adds each fixed step,
        // which is the input axes times moveSpeed.
        fly.AddComponent<Rigidbody>().useGravity = false;
        fly.AddComponent<SphereCollider>();
        FlyController flyController = fly.AddComponent<FlyController>();
        flyController.moveSpeed = 2f;
        PlayerAudioSource buzz = Sound(fly, AudioType.Effect, "Effect", "Fly", "Buzz");
        MovementSounds movement = fly.AddComponent<MovementSounds>();
        movement.audioSource = buzz;
        movement.audioMultiplier = 0.2f;
        assets.player = fly;

        GameObject camera = Make("PlayerCamera", scene);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<Animation>();
        CameraController cameraController = camera.AddComponent<CameraController>();
        // The fly starts at the origin, so a distance of -10 matches the camera's starting z.
        cameraController.distance = -10;
        Host.Set(cameraController, "target", fly.transform);

        GameObject listener = Make("PlayerAudioListener", scene);
        listener.AddComponent<AudioListener>();
        listener.AddComponent<Fly_audiolistener>().flyPlayer = fly.transform;

        GameObject menuObject = Make("Menu", scene);
        BlurEffect blur = menuObject.AddComponent<BlurEffect>();
        Menu menu = menuObject.AddComponent<Menu>();

        GameObject ambienceObject = Make("Ambience", scene);
        AmbiencePlayer ambience = ambienceObject.AddComponent<AmbiencePlayer>();
        List<PlayerAudioSource> ambienceSources = new List<PlayerAudioSource> {
            Sound(ambienceObject, AudioType.Ambient, "Ambience", "Forest", "Day"),
            Sound(ambienceObject, AudioType.Ambient, "Ambience", "Forest", "Night") };
        Host.Set(ambience, "sources", ambienceSources);

        GameObject leaf = Make("Leaf", Make("LeafParent", scene));
        // LeafParent sits at the origin, so the leaf's world position (1, 12, 0) is also its local
        // position.
        leaf.transform.position = new Vector3(1, 12, 0);
        leaf.AddComponent<Rigidbody>();
        leaf.AddComponent<SphereCollider>();
        LeafScript leafScript = leaf.AddComponent<LeafScript>();
        leafScript.audioHit = Sound(leaf, AudioType.Effect, "Effect", "Leaf", "Hit");
        leafScript.audioFly = Sound(leaf, AudioType.Effect, "Effect", "Leaf", "Fly");

        // Activating wakes the components laid out above. PlayerAudioSource's Awake then creates
        // each group's AudioSource and loads its clips.
        scene.SetActive(true);

        // The loop runs as long as Host.Frame returns true, and the line after it reports the game
        // time at which that stopped.
        for (int frame = 1; Host.Frame(); frame++)
        {
            if (frame == 50)
            {
                // On this first nonzero input, FlyController sets playerStarted and starts the
                // Menu's StartGame coroutine.
                Console.WriteLine("-- input: Horizontal 0.3, Vertical 1");
                Host.SetAxis("Horizontal", 0.3f);
                Host.SetAxis("Vertical", 1f);
            }
            if (frame == 100)
            {
                Console.WriteLine("-- the fly hits the leaf");
                // Host.Touch sends the leaf a collision message with the fly as the other object.
                // The matching exit follows 15 frames later, at frame 115.
                Host.Touch(leaf, "OnCollisionEnter", fly);
            }
            if (frame == 103)
            {
                // Printed three frames after the hit, to show what LeafScript has changed on the
                // leaf's mass and sounds.
                Console.WriteLine(string.Format("   leaf mass={0} sounds={1} camera={2}",
                    leaf.rigidbody.mass, Playing(leafScript.audioHit, leafScript.audioFly), camera.transform.position));
            }
            if (frame == 115) Host.Touch(leaf, "OnCollisionExit", fly);
            if (frame == 250)
            {
                Console.WriteLine("-- input released");
                Host.SetAxis("Horizontal", 0f);
                Host.SetAxis("Vertical", 0f);
            }
            // Every 25th frame prints one status line. Playing can read group.source here because
            // Awake created it at activation.
            if (frame % 25 == 0)
            {
                Console.WriteLine(string.Format("t={0:F2} fly={1} camera={2} menu={3} blur={4} ambience={5} movement={6} leaf={7}",
                    Time.time, fly.transform.position, camera.transform.position, menuObject.activeSelf ? "shown" : "hidden",
                    blur.iterations, Playing(ambienceSources.ToArray()), Playing(buzz), leaf.activeInHierarchy ? "falling" : "gone"));
            }
            if (frame == 750)
            {
                Console.WriteLine("-- quit");
                menu.QuitGame();
            }
        }
        Console.WriteLine("The game has quit at t=" + Time.time.ToString("F2"));
        Directory.Delete(project, true);
    }

    private static GameObject Make(string name, GameObject parent)
    {
        // The new object starts at the origin, and setting parent keeps that world position, so
        // the child's local position becomes its world position minus the parent's.
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    private static PlayerAudioSource Sound(GameObject go, AudioType type, string list, string soundType, string group)
    {
        // Each source gets one group named after its object. The group's clip list stays empty, so
        // Awake fills it from AudioClipManager.GetGroup(list, type, group), and its AudioSource
        // stays null until then.
        PlayerAudioSource source = go.AddComponent<PlayerAudioSource>();
        AudioSourceGroup audioGroup = new AudioSourceGroup(go.name);
        audioGroup.audioType = type;
        audioGroup.list = list;
        audioGroup.type = soundType;
        audioGroup.group = group;
        audioGroup.loop = false;
        source.groups.Add(audioGroup);
        return source;
    }

    private static string Playing(params PlayerAudioSource[] sources)
    {
        string playing = "";
        foreach (PlayerAudioSource source in sources)
            foreach (AudioSourceGroup group in source.groups)
                if (group.source.isPlaying)
                    playing += string.Format("{0}{1}@{2:F2}", playing.Length > 0 ? "+" : "", group.source.clip.name, group.source.volume);
        return playing.Length > 0 ? playing : "off";
    }

    /// <summary>Writes a silent 8-bit mono WAV file of the given length in seconds.</summary>
    public static void WriteWav(string path, float seconds)
    {
        // 8-bit mono at 4000 Hz means one byte per sample and a byte rate of 4000, so size =
        // seconds * 4000. The 0.5-second hit.wav gets 2000 data bytes, which AudioClip.FromWav
        // turns back into 2000 / 4000 = 0.5 seconds.
        const int rate = 4000;
        int size = (int)(seconds * rate);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            // The RIFF size 36 + size counts everything after its own 8 bytes: "WAVE" (4), the fmt
            // chunk (8 + 16) and the data header (8), then the samples.
            w.Write("RIFF".ToCharArray()); w.Write(36 + size); w.Write("WAVEfmt ".ToCharArray());
            // The fmt fields, in order, are chunk size 16, PCM format 1, one channel, sample rate,
            // byte rate (rate × 1 channel × 1 byte), block align 1 and 8 bits per sample.
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate); w.Write((short)1); w.Write((short)8);
            w.Write("data".ToCharArray()); w.Write(size);
            w.Write(new byte[size]);
        }
    }
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RequireComponent makes the editor add an AudioClipManager alongside this one.
/// </summary>
[AddComponentMenu("Obvaria/Managers/Audio Manager"), System.Serializable, RequireComponent(typeof(AudioClipManager))]
public class AudioManager : MonoBehaviour
{
    public const string defaultValue = "Default";

    /// <summary>
    /// Index 0 holds the default material. Values serialized in the scene replace this initializer.
    /// </summary>
    [SerializeField]
    private List<string> materialType = new List<string>()
    {
        defaultValue,
        "Metal",
        "Wood",
        "Glass",
        "Concrete"
    };

    #region Instance

    /// <summary>
    /// <c>instance</c> ensures that the <c>AudioManager</c> is an instance to
    /// the stage object. It will auto initialize the <c>AudioManager</c> object if
    /// an invalid instance occours. Alternatively, if no <c>AudioManager</c> is attached to
    /// the stage object, it will create a new game object and attach the 
    /// <c>AudioManager</c> as a component instead.
    /// </summary>
    [SerializeField]
    private static AudioManager instance = null;
    /// <summary>
    /// Unity does not serialize static fields, so the cached reference is rebuilt at runtime by
    /// this getter or by Awake. A created instance gets the default material list and volumes of 1.
    /// </summary>
    private static AudioManager GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = (AudioManager)FindObjectOfType(typeof(AudioManager));

                if (instance == null)
                {
                    GameObject stageObject = new GameObject();
                    instance = stageObject.AddComponent<AudioManager>();
                    stageObject.name = "AudioManagerSingleton";
                    Debug.LogWarning("Instantiated the \"AudioManager\" on an empty stage object.");
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// If an instance if the AudioManager does not exist, it will default to
    /// false <see langword="false"/>, which needs to be specified wherein the object is 
    /// initialized to the scene.
    /// </summary>
    private static bool exist
    {
        get { return instance != null; }
    }

    #endregion

    

    /// <summary>
    /// <c>MaterialType</c> is list of strings that determines certain
    /// surfaces the Player can stand on, which will determine how the footstep
    /// sounds. Each index of this list prior to 5, denotes an instance of a sound
    /// bank to be instantiated per level. At index 0, the variable is always going
    /// to be established as default material that plays when other surfaces
    /// are not specified. Indicies afterwards denote a unique material type that 
    /// the Player can come into contact with.
    /// </summary>
    public static List<string> MaterialType
    {
        get { return GetInstance.materialType; }
        set { GetInstance.materialType = value; }
    }

    [SerializeField]
    private AudioClipManager _audioClipManager;

    /// <summary>
    /// Finds the AudioClipManager on the same GameObject, or attaches one, and caches it for later
    /// calls.
    /// </summary>
    private AudioClipManager audioClipManager
    {
        get
        {
            if (_audioClipManager == null)
            {
                _audioClipManager = this.gameObject.GetComponent<AudioClipManager>();

                if (_audioClipManager == null)
                {
                    Debug.LogWarning("No AudioClipManager script was found. Attaching now.", this.gameObject);
                    _audioClipManager = this.gameObject.AddComponent<AudioClipManager>();
                }
            }

            return _audioClipManager;
        }
    }

    public static AudioClipManager AudioClipManager
    {
        get
        {
            return GetInstance.audioClipManager;
        }
    }

    // The volume setting is refreshed upon entering the scene. Use this 
    // to dynamically alter the value of any of these values on the fly.
    public float musicVolume = 1;
    public float ambientVolume = 1;
    public float effectsVolume = 1;

    /// <summary>
    /// The modifiers are not serialized, so they start at 1 on every load. They multiply with the
    /// matching base volume rather than replacing it.
    /// </summary>
    private float ambientVolumeModifier = 1;
    private float effectsVolumeModifier = 1;
    private float musicVolumeModifier = 1;

    public static float MusicVolume
    {
        get
        {
            return GetInstance.musicVolume;
        }
        set
        {
            GetInstance.musicVolume = value;
        }
    }

    public static float AmbientVolume
    {
        get
        {
            return GetInstance.ambientVolume;
        }
        set
        {
            GetInstance.ambientVolume = value;
        }
    }

    public static float EffectsVolume
    {
        get
        {
            return GetInstance.effectsVolume;
        }
        set
        {
            GetInstance.effectsVolume = value;
        }
    }

    public static float AmbientVolumeModifier
    {
        get
        {
            return GetInstance.ambientVolumeModifier;
        }
        set
        {
            GetInstance.ambientVolumeModifier = value;
        }
    }

    public static float EffectsVolumeModifier
    {
        get
        {
            return GetInstance.effectsVolumeModifier;
        }
        set
        {
            GetInstance.effectsVolumeModifier = value;
        }
    }

    public static float MusicVolumeModifier
    {
        get
        {
            return GetInstance.musicVolumeModifier;
        }
        set
        {
            GetInstance.musicVolumeModifier = value;
        }
    }


    #region MonoBehaviour Methods

    // Use this for initialization
    void Awake()
    {
        // The first AudioManager to wake becomes the shared instance. Later ones do not replace
        // it.
        if (!exist)
        {
            instance = this;
        }
    }
    #endregion MonoBehaviour Methods

    /// <summary>
    /// <c>GetVolume</c> is a function that acquires <c>AudioType</c>s from
    /// the global <c>audioType</c> enum, and is used to modify the volume
    /// of any current volume the audio source may already be assigned. The
    /// parameters are as follow:
    /// <para>
    /// <c>type</c> : Determines what modifier is added onto the volume
    /// the audio source is playing. For more information on what type of
    /// enum the parameter will accept, see <c>audioType</c>.
    ///</para>
    /// <para>
    /// <c>volume</c> : Modifies the value the GetVolume function will return
    /// after having applied the proper <c>audioType</c>. By default, it will 
    /// always have a value of 1.
    ///</para>
    /// </summary>
    /// <param name="type">AudioType enum</param>
    /// <param name="volume">volume of the audio source (leave empty).</param>
    /// <returns>audio source volume</returns>
    public static float GetVolume(AudioType type, float volume)
    {
         return GetInstance._GetVolume(type, volume);
    }

    /// <summary>
    /// The result is volume × base × modifier. For example, Effect with volume 0.5, effectsVolume
    /// 0.8 and modifier 0.5 gives 0.2. No clamping is applied, and types other than the three
    /// handled return volume unchanged.
    /// </summary>
    private float _GetVolume(AudioType type, float volume)
    {
        if (type == AudioType.Ambient)
        {
            return volume * ambientVolume * ambientVolumeModifier;
        }
        else if (type == AudioType.Effect)
        {
            return volume * effectsVolume * effectsVolumeModifier;
        }
        else if (type == AudioType.Music)
        {
            return volume * musicVolume * musicVolumeModifier;
        }

        return volume;
    }
}

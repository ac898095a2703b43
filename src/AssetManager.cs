using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Script <c>AssetManager</c> stores references to the game objects which
/// are not assigned to other scripts on the scene. <c>Player</c> is a reference
/// to the game object you are playing as. This can be based out and changed whenever
/// if the need is required to. <c>Camera</c> is a reference to the camera that
/// is rendering the game objects onto the screen. And <c>AudioListener</c> is
/// a reference to the game object which is listening to the sound. 
/// </summary>
[AddComponentMenu("Obvaria/Managers/AssetManager")]
public class AssetManager : MonoBehaviour
{
    public GameObject player;
    public Camera camera;
    public AudioListener audioListener;

    [SerializeField]
    private List<GameObject> npcs;
    [SerializeField]
    private List<GameObject> misc;

    /// <summary>
    /// <c>GetInstance</c> ensures that the <c>AssetManager</c> is an instance to
    /// the stage object. It will auto initialize the <c>AssetManager</c> object if
    /// an invalid instance occours. Alternatively, if no <c>AssetManager</c> is found in
    /// the scene, it will create a new game object and attach the 
    /// <c>AssetManager</c> as a component instead.
    /// </summary>
    private static AssetManager instance = null;
    /// <summary>
    /// Resolves the shared instance lazily: cached field first, then a scene search, and only then
    /// a new GameObject. Any static accessor below can therefore create an object, and a created
    /// one has no player, camera or lists assigned.
    /// </summary>
    public static AssetManager getInstance
    {
        get
        {
            // A destroyed instance compares equal to null in Unity, so the search runs again after
            // the cached component is destroyed.
            if (!Exist)
            {
                instance = (AssetManager)FindObjectOfType(typeof(AssetManager));

                if (!Exist)
                {
                    GameObject stageObject = new GameObject();
                    // AddComponent runs Awake on the new component, which registers it through
                    // SetInstance; this assignment then stores that same component.
                    instance = stageObject.AddComponent<AssetManager>();
                    stageObject.name = "AssetManagerSingleton";
                    Debug.LogWarning("Instantiated the \"AssetManager\" on an empty stage object.");
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// If an instance of the <c>AssetManager</c> does not exist, it will default to
    /// <see langword="false"/>, which needs to be specified wherein the object is 
    /// initialized to the scene.
    /// </summary>
    public static bool Exist
    {
        get { return instance != null; }
    }

    public static GameObject Player
    {
        get
        {
            return getInstance.player;
        }
    }

    public static Camera Camera
    {
        get
        {
            return getInstance.camera;
        }
    }

    public static AudioListener AudioListener
    {
        get
        {
            return getInstance.audioListener;
        }
    }

    


    /// <summary>
    /// <c>SetInstance</c> ensures that there only exists one instance
    /// of the <c>AssetManager</c> per scene.
    /// </summary>
    private void SetInstance()
    {
        // The first AssetManager to register wins. Later ones stay in the scene but are never
        // returned by the static accessors.
        if (!Exist)
        {
            instance = this;
        }
    }

    /// <summary>
    /// <c>GetNpc</c> retuns the desired Non Playable Character at
    /// run-time, based on the name the character is given by Unity.
    /// The asset manager retrieves this information upon loading a
    /// scene. If multiple versions with the same name is apprearing,
    /// it will return the first instance of that game object found.
    /// The function will return <see langword="null"/> if an erroneous
    /// name is specified, or if no object exist by that name.
    /// </summary>
    /// <param name="name">name of Non Playable Character</param>
    /// <returns>game object of NPC</returns>
    public static GameObject GetNpc(string name)
    {
        return  getInstance.LocalGetNpc(name);
    }

    private GameObject LocalGetNpc(string name)
    {
        // Destroyed entries are dropped before the lookup, so a destroyed object with a matching
        // name is never returned.
        npcs.RemoveAll(go => go == null);
        // The name match is exact and case-sensitive, and the first match in list order is
        // returned.
        GameObject result = npcs.Find(go => go.name == name);

        if (result == null)
        {
            Debug.LogError("The desired NPC was not found. Name: " + name, this.gameObject);
        }
        return result;
    }

    /// <summary>
    /// <c>GetNpc</c> returns the desired Non Playable Character at
    /// run-time, based on an ID corresponding to the location in which
    /// the object is in the array. The arrays are populated in the order
    /// of addition when the scene is loaded. The function will return 
    /// <see langword="null"/> if an erroneous ID is specified, or if no 
    /// object exist by that ID.
    /// </summary>
    /// <param name="id">ID of Non Playable Character</param>
    /// <returns>game object of NPC</returns>
    public static GameObject GetNpc(int id)
    {
        return getInstance.LocalGetNpc(id);
    }

    private GameObject LocalGetNpc(int id)
    {
        // Pruning shifts indices. With [A, destroyed B, C], id 1 returns C and id 2 becomes
        // invalid.
        npcs.RemoveAll(go => go == null);
        GameObject result = null;
        // A negative id or one at or past Count throws inside the indexer. The catch logs it and
        // returns null.
        try
        {
            result = npcs[id];
        }
        catch (Exception)
        {
            Debug.LogError("The desired NPC was not found. ID not valid: " + id, this.gameObject);
        }
        return result;
    }

    /// <summary>
    /// <c>GetMisc</c> returns the desired Miscellaneous object at
    /// run-time, based on the name the object is given by Unity.
    /// The asset manager retrieves this information upon loading a
    /// scene. If multiple versions with the same name is apprearing,
    /// it will return the first instance of that game object found.
    /// The function will return <see langword="null"/> if an erroneous
    /// name is specified, or if no object exist by that name.
    /// </summary>
    /// <param name="name">name of Misc object</param>
    /// <returns>game object of Misc object</returns>
    public static GameObject GetMisc(string name)
    {
        return getInstance.LocalGetMisc(name);
    }

    private GameObject LocalGetMisc(string name)
    {
        // The loop walks backwards so that RemoveAt does not skip the element that slides into the
        // removed slot.
        for (int i = misc.Count - 1; i >= 0; i--)
        {
            if (misc[i] == null)
            {
                misc.RemoveAt(i);
            }
        }
        GameObject result = misc.Find(go => go.name == name);


        if (result == null)
        {
            Debug.LogError("The desired Misc object was not found. Name: " + name, this.gameObject);
        }
        return result;
    }

    /// <summary>
    /// <c>GetMisc</c> returns the desired Miscellaneous object at
    /// run-time, based on an ID corresponding to the location in which
    /// the object is in the array. The arrays are populated in the order
    /// of addition when the scene is loaded. The function will return 
    /// <see langword="null"/> if an erroneous ID is specified, or if no 
    /// object exist by that ID.
    /// </summary>
    /// <param name="id">ID of Misc object</param>
    /// <returns>game object of Misc object</returns>
    public static GameObject GetMisc(int id)
    {
        return getInstance.LocalGetMisc(id);
    }

    private GameObject LocalGetMisc(int id)
    {
        for (int i = misc.Count - 1; i >= 0; i--)
        {
            if (misc[i] == null)
            {
                misc.RemoveAt(i);
            }
        }
        GameObject result = null;

        try
        {
            result = misc[id];
        }
        catch (Exception)
        {
            Debug.LogError("The desired Misc object was not found. ID not valid: " + id, this.gameObject);

        }
        return result;
    }

    #region MonoBehaviour Methods

    /// <summary>
    /// This runs in the editor when the component is added or reset, so the camera and listener get
    /// filled in before play.
    /// </summary>
    void Reset()
    {
        SetInstance();
        FindElements();
    }

    /// <summary>
    /// Unity message <c>Awake</c>. Registers the instance and finds the scene elements.
    /// </summary>
    void Awake()
    {
        SetInstance();
        FindElements();

    }

    /// <summary>
    /// Only unassigned fields are looked up, so Inspector references take precedence.
    /// GameObject.Find matches exact names and only sees active objects.
    /// </summary>
    private void FindElements()
    {
        if (camera == null)
        {
            GameObject findCam = GameObject.Find("PlayerCamera");

            if (findCam != null)
            {
                camera = findCam.camera;
            }
        }
        if (audioListener == null)
        {
            GameObject findAudList = GameObject.Find("PlayerAudioListener");

            if (findAudList != null)
            {
                audioListener = findAudList.GetComponent<AudioListener>();
            }
        }

        // The lists may be unassigned, so they are checked before pruning.
        if (npcs != null)
        {
            npcs.RemoveAll(go => go == null);
        }

        if (misc != null)
        {
            misc.RemoveAll(go => go == null);
        }
    }

    #endregion MonoBehaviour Methods
}

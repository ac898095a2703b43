/*
 * Builds a three-level catalogue of AudioClips from the folder tree under the project's data path
 * and answers name lookups against it. ImportAudioClips empties the catalogue and creates an
 * AudioGroupMaster for each top-level folder. TypeDirectory, GroupDirectory and AudioClipFiles
 * then walk down into type folders, group folders and finally files, loading each file as an
 * AudioClip. AudioClipManagerUpdate is raised at the end. GetGroupMaster, GetTypeList and GetGroup
 * match names without regard to case.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Path = System.IO.Path;

[Serializable]
[AddComponentMenu("Obvaria/Managers/ AudioClip Manager")]
public class AudioClipManager : MonoBehaviour {

	/// <summary>
	/// Folder under Application.dataPath whose subfolders become master groups.
	/// </summary>
	private const string localPath = "Project Assets/AudioManager/";

    public enum ObjectGroup
    {
        Collision, 
        Swipe 
    }

	public int selectedType = 0;
	public List<string>	listTypes = new List<string>();
	public List<AudioGroupMaster> groupMasterLists = new List<AudioGroupMaster>();
	/// <summary>
	/// Separator used to cut type and group names out of folder paths. ImportAudioClips sets it to
	/// "/" in the OSX editor.
	/// </summary>
	private string directorySeparator = Path.DirectorySeparatorChar.ToString();

    /// <summary>
    /// Raised at the end of every ImportAudioClips call, including calls where the root folder was
    /// missing.
    /// </summary>
    public event Action AudioClipManagerUpdate;

	/// <summary>
	/// Returns null and logs an error when no master name matches. It does not fall back to the
	/// first master.
	/// </summary>
	public AudioGroupMaster GetGroupMaster(string masterName)
	{
		AudioGroupMaster temp = null;
		try
		{
			// Find the group specified in the master list.
			temp = groupMasterLists.First(n => n.groupName.ToLower() == masterName.ToLower());
		}
		catch(InvalidOperationException)
		{
			Debug.LogError("The desired GroupMaster("+masterName+") was not found.");
		}
		return temp;
	}

	/// <summary>
	/// If the master name is missing, falls back to the first master, and if the type name is
	/// missing, to that master's first type, logging a warning each time. Only when there is
	/// nothing to fall back to does it log an error and return a new empty list, so callers always
	/// get a list.
	/// </summary>
	public List<AudioClipGroup> GetTypeList( string list, string type = "Default" )
	{
        list = list.ToLower();
        type = type.ToLower();

		AudioGroupMaster tempMaster = null;
		// First throws InvalidOperationException when nothing matches. The empty catch leaves
		// tempMaster null, and the check below handles that case.
		try
		{
			// Find the group specified in the master list.
			tempMaster = groupMasterLists.First(m => m.groupName.ToLower() == list);
		}
		catch(InvalidOperationException)
		{
		}

		if(tempMaster == null)
		{
			if(groupMasterLists.Count > 0)
			{
				Debug.LogWarning("Master group " +list+ " does not exist. Check the AudioClip Manager for information about Master types.");
				tempMaster = groupMasterLists[0];
			}
			else
			{
				Debug.LogError("Master group " +list+ " does not exist. Check the AudioClip Manager for information about Master types.");
				return new List<AudioClipGroup>();
			}
		}

		AudioGroupType tempType = null;
		try
		{
			// Find the group specified in the type list.
			tempType = tempMaster.types.First(t => t.name.ToLower() == type);
		}
		catch(InvalidOperationException)
		{
		}

		if(tempType == null)
		{
			if(tempMaster.content.Count > 0)
			{
				Debug.LogWarning("Type "+type+" does not exist in "+list+". Check the AudioClip Manager for information about existing types.");
				tempType = tempMaster.types[0];
			}
			else
			{
				Debug.LogError("Type "+type+" does not exist in "+list+". Check the AudioClip Manager for information about existing types.");		
				return new List<AudioClipGroup>();
			}
		}

		// Returns the type's own groups list, so a caller that changes it changes the catalogue.
		return tempType.groups;
	}

	/// <summary>
	/// Uses the same fallback chain as GetTypeList, plus a third level: a missing group name falls
	/// back to the type's first group. The returned list is the group's own clips list.
	/// </summary>
	public List<AudioClip> GetGroup( string list, string type = "Default", string group = "Default" )
	{
        list = list.ToLower();
        type = type.ToLower();
        group = group.ToLower();

		AudioGroupMaster tempMaster = null;
		try
		{
			// Find the group specified in the master list.
			tempMaster = groupMasterLists.First(m => m.groupName.ToLower() == list);
		}
		catch(InvalidOperationException)
		{
		}

		if(tempMaster == null)
		{
			// A missing master named "default" falls back to the first master silently, without
			// the warning that other names get.
			if(list == "Default".ToLower() && groupMasterLists.Count > 0)
			{
				tempMaster = groupMasterLists[0];
			}
			else if(groupMasterLists.Count > 0)
			{
				Debug.LogWarning("Master group " +list+ " does not exist. Check the AudioClip Manager for information about Master types.");
				tempMaster = groupMasterLists[0];
			}
			else
			{
				Debug.LogError("Master group " +list+ " does not exist. Check the AudioClip Manager for information about Master types.");
				return new List<AudioClip>();
			}
		}

		AudioGroupType tempType = null;
		try
		{
			// Find the group specified in the type list.
			tempType = tempMaster.types.First(t => t.name.ToLower() == type);
		}
		catch(InvalidOperationException)
		{
		}

		if(tempType == null)
		{
			if(tempMaster.content.Count > 0)
			{
				Debug.LogWarning("Type "+type+" does not exist in "+list+". Check the AudioClip Manager for information about existing types.");
				tempType = tempMaster.types[0];
			}
			else
			{
				Debug.LogError("Type "+type+" does not exist in "+list+". Check the AudioClip Manager for information about existing types.");		
				return new List<AudioClip>();
			}
		}

		AudioClipGroup tempGroup = null;
		try
		{
			// Find the group specified in the type list.
			tempGroup = tempType.groups.First(g => g.name.ToLower() == group);
		}
		catch(InvalidOperationException)
		{
		}

		if(tempGroup == null)
		{
			if(tempType.groups.Count > 0)
			{
				Debug.LogWarning("The group "+group+" does not exist in the Type "+type+" in "+list+". Check the AudioClip Manager for information about existing groups.");
				tempGroup = tempType.groups[0];
			}
			else
			{
				Debug.LogError("The group "+group+" does not exist in the Type "+type+" in "+list+". Check the AudioClip Manager for information about existing groups.");		
				return new List<AudioClip>();
			}
		}

		return tempGroup.clips;
	}

	public void ImportAudioClips()
	{
		// Use the mac directory seperator when running in the OSX editor.
		if(Application.platform == RuntimePlatform.OSXEditor)
		{
			directorySeparator = "/";
		}

		// With a data path ending in Assets, the root becomes Assets/Project Assets/AudioManager/.
		string dataSubPath = Application.dataPath+"/"+localPath;

		// Existing masters and names are dropped before the rescan, so the catalogue ends up
		// holding only what the folders contain now.
		groupMasterLists.Clear();
		listTypes.Clear();

		try
		{
			// A missing root throws DirectoryNotFoundException, which is caught below and leaves
			// both lists empty.
			string[] directories = Directory.GetDirectories(dataSubPath);
			if(directories.Length > 0)
			{
				Debug.Log("Directory " +directories[0]);
			}
			foreach(string typeDir in directories)
			{
				//Get Directory name
				var tempMasterName = typeDir.Substring(typeDir.LastIndexOf("/")+1);

				// The master name above is the text after the last "/" of the folder path. Type
				// and group names are cut at directorySeparator instead.
				AudioGroupMaster tempMaster = new AudioGroupMaster(tempMasterName);
				groupMasterLists.Add(tempMaster);
				
				// listTypes holds the master names in the same order as groupMasterLists.
				listTypes.Add(tempMasterName);

				TypeDirectory(typeDir, tempMaster);
			}
		}
		catch(DirectoryNotFoundException)
		{
			Debug.LogError("The desired AudioManager Directory was not found at: "+dataSubPath);		
		}

		if(AudioClipManagerUpdate != null)
		{
			AudioClipManagerUpdate();
		}
	}

	/// <summary>
	/// Each subfolder of a master folder becomes an AudioGroupType named after that folder, which
	/// GroupDirectory then fills.
	/// </summary>
	private void TypeDirectory(string path, AudioGroupMaster masterGroup)
	{
		// Clearing first leaves the master with exactly one type per subfolder.
		masterGroup.Clear();
		try 
		{
			string[] directories = Directory.GetDirectories(path);
			foreach(string subDir in directories)
			{
				var tempTypeName = subDir.Substring(subDir.LastIndexOf(directorySeparator)+1);

				AudioGroupType newType = new AudioGroupType(tempTypeName);
				masterGroup.Add(newType);
				
				GroupDirectory(subDir, newType);
			}
		}
		catch(DirectoryNotFoundException)
		{
			Debug.LogWarning("No subdirectories were found in " + path);
		}
	}

	private void GroupDirectory(string path, AudioGroupType groupType)
	{
		// Clear also removes the "Default" group that the AudioGroupType constructor adds, so
		// after import the type holds only groups that come from folders.
		groupType.Clear();
		try
		{
			string[] directories = Directory.GetDirectories(path);
			foreach(string subDir in directories)
			{
				var tempGroupName = subDir.Substring(subDir.LastIndexOf(directorySeparator)+1);

				AudioClipGroup newGroup = new AudioClipGroup(tempGroupName);
				groupType.Add(newGroup); // Add the audio group to the given type.
				
				AudioClipFiles(subDir, newGroup);
			}
		}
		catch(DirectoryNotFoundException)
		{
			Debug.LogWarning("No groups were found in " + path);
		}
	}
	
	/// <summary>
	/// Loads each file in a group folder. The asset path passed to LoadAssetAtPath starts just
	/// after the slash before "/Assets/", so ".../Game/Assets/Project
	/// Assets/AudioManager/Music/Main/Calm/a.wav" becomes "Assets/Project
	/// Assets/AudioManager/Music/Main/Calm/a.wav".
	/// </summary>
	private void AudioClipFiles(string path, AudioClipGroup audioGroup)
	{
		// Clear drops the null slot that the AudioClipGroup constructor adds.
		audioGroup.Clear();
		try
		{
			string[] files = Directory.GetFiles(path);
			// Any path containing ".meta" is skipped.
			var audioFiles = files.Where(file => !file.Contains(".meta"));
			foreach(string file in audioFiles)
			{
				// Get the AudioClip at the location given.	
				AudioClip newClip = (AudioClip)Resources.LoadAssetAtPath(file.Substring(file.LastIndexOf("/Assets/")+1), typeof(AudioClip));

				// Files that do not load as an AudioClip are logged and skipped.
				if(newClip != null)
				{
					// Add the clip to the audio group.
					audioGroup.Add(newClip);
				}
				else
				{
					Debug.LogWarning("AudioClip was not found at "+file);
				}
			}
		}
		catch(FileNotFoundException)
		{
			Debug.LogWarning("No files were found in " + path);
		}
	}
}

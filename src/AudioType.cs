/// <summary>
/// <c>AudioType</c> is the category of a sound. <c>AudioManager.GetVolume</c>
/// applies the volume and modifier of that category.
/// </summary>
public enum AudioType
{
	Ambient,
	Effect,
	Music
}

/// <summary>
/// RANDOM switches the backdrop between night and day each round; FIXED keeps it.
/// </summary>
public enum BGControlSetting
{
	RANDOM,
	FIXED
}

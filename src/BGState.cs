/// <summary>
/// The backdrop's state, one of two values: night or day.
/// </summary>
public enum BGState
{
	BG_Night,
	BG_Day
}

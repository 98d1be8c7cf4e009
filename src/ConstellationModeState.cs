/// <summary>
/// The constellation tools, one button each: draw lines, erase stars, clear the drawing (asks
/// through the confirm menu).
/// </summary>
public enum ConstellationModeState
{
	CM_Draw = 0,
	CM_Erase = 1,
	CM_Clear = 2
}

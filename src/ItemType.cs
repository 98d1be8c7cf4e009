/// <summary>
/// 0-4 are the star colours (indexes of LevelData.prototypes). Values below 90 are pieces that
/// can be cleared; board objects and special items lie above 90.
/// </summary>
public enum ItemType
{
	blueType = 0,
	greenType = 1,
	yellowType = 2,
	orangeType = 3,
	pinkType = 4,
	erasedType = 5,
	Wire = 6,
	ICON_BEE = 7,
	stoneType = 91,
	specialType,
	cloudType,
	goldenStarType,
	gravityBallType,
	hammerType,
	TimePlusType,
	ColorShuffleType
}

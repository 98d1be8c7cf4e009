public enum SM_Direction
{
	// Opposite directions are negatives of each other: (SM_Direction)(-1 * (int)d) is the opposite of d.
	DirDown = -1,
	DirUp = 1,
	DirLeft = -2,
	DirRight = 2
}

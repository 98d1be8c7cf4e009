namespace GameData
{
	/// <summary>
	/// How cleared stars become notes: random keys, or StarPartitioner's keys from their rows and
	/// columns.
	/// </summary>
	public enum MelodyMode
	{
		MelodyRandom,
		MelodyPartitioned
	}
}

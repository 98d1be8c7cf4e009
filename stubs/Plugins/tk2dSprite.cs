// Stand-in for the 2D Toolkit sprite (tk2dSprite): a tint and the id of the sprite it shows, an index
// into its sprite collection's names.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId = 0;
	public Color color = Color.white;

	public int GetSpriteIdByName(string name)
	{
		return collection.GetSpriteIdByName(name);
	}
}

public class tk2dSpriteCollectionData : Object
{
	public string[] spriteNames = new string[0];

	// A name not in the collection gives 0, the first sprite, as in 2D Toolkit.
	public int GetSpriteIdByName(string name)
	{
		int id = System.Array.IndexOf(spriteNames, name);
		return id < 0 ? 0 : id;
	}
}

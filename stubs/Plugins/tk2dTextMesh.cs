// Stand-in for the 2D Toolkit text mesh (tk2dTextMesh): the text and color are applied to what it
// shows when Commit is called (and when it wakes).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	string m_shownText = "";
	Color m_shownColor = Color.white;

	void Awake()
	{
		Commit();
	}

	public void Commit()
	{
		m_shownText = text;
		m_shownColor = color;
	}

	// player: the text on screen since the last Commit.
	public string getShownText()
	{
		return m_shownText;
	}

	// player: the color on screen since the last Commit.
	public Color getShownColor()
	{
		return m_shownColor;
	}
}

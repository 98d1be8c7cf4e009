// Stand-in for the 2D Toolkit text mesh (tk2dTextMesh): text and color are applied to what it shows
// when Commit is called (and when it wakes).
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

	// player: the text and colour on screen since the last Commit.
	public string getShownText()
	{
		return m_shownText;
	}

	public Color getShownColor()
	{
		return m_shownColor;
	}
}

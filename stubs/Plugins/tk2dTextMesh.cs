// Stand-in for the 2D Toolkit text mesh (tk2dTextMesh): the text is applied to what it shows when
// Commit is called (and when it wakes).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	string m_shownText = "";

	void Awake()
	{
		Commit();
	}

	public void Commit()
	{
		m_shownText = text;
	}

	// player: the text on screen since the last Commit.
	public string getShownText()
	{
		return m_shownText;
	}
}

// Stand-in for NGUI's widgets and containers: labels, sprites and textures with a tint, the panel,
// the text input, the grid that lays out its children, the draggable panel and UICamera's highlight.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
	public Material material = new Material();
}

public class UIPanel : MonoBehaviour
{
}

public class UIDraggablePanel : MonoBehaviour
{
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string m_text = "";

	// What was typed; the label shows it.
	public string text
	{
		get { return m_text; }
		set
		{
			m_text = value;
			if (label != null)
				label.text = value;
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;

	// Lines the children up in one column from the top, cellHeight apart, keeping each child's depth
	// (NGUI's vertical arrangement, the one the game's list uses).
	public void Reposition()
	{
		int row = 0;
		foreach (Transform t in transform)
			t.localPosition = new Vector3(0f, -cellHeight * row++, t.localPosition.z);
	}
}

public class UICamera : MonoBehaviour
{
	// Nothing is ever under a hovering pointer: a touch screen has none.
	public static bool IsHighlighted(GameObject go)
	{
		return false;
	}
}

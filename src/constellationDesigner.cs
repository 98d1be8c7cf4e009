/*
 * Reads mouse or first-touch input each frame, snaps it to a grid star cell and forwards it to the
 * design tracker as a draw start, a draw move or an erase. The mode is chosen through
 * OnModeSelectionChange. The file buttons pass the text of the filename field to the tracker's
 * save and load.
 */
using UnityEngine;

public class ConstellationDesigner : MonoBehaviour
{
	public UIInput m_inputFilename;

	public ConstellationDesignTracker m_constTracker;

	private bool m_isTracking = false;

	private bool m_isDrawMode = true;

	private void Start()
	{
	}

	private void Update()
	{
		this.handleConstellationTouchInput();
	}

	public void OnModeSelectionChange(string selection)
	{
		// Any selection other than erase means draw.
		if (selection == "erase")
		{
			this.m_isDrawMode = false;
		}
		else
		{
			this.m_isDrawMode = true;
		}
	}

	private ConstVertex2D getHitPosition()
	{
		ConstVertex2D result = null;
		Vector3 position = Vector3.zero;
		bool hasInput = false;
		// The mouse is checked first, so touch is used only when no mouse button is held.
		if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
		{
			hasInput = true;
			position = Input.mousePosition;
		}
		else if (Input.touchCount > 0)
		{
			hasInput = true;
			Vector2 touchPosition = Input.touches[0].position;
			position = new Vector3(touchPosition.x, touchPosition.y, 0f);
		}
		if (hasInput)
		{
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(position);
			// Points outside the grid area, whose top is a fixed world y, give no hit.
			if (worldPos.x >= GameDefines.leftMargin && worldPos.x <= GameDefines.leftMargin + GameDefines.MAX_X * GameDefines.perGridWidth && worldPos.y >= GameDefines.bottomMargin && worldPos.y <= 2.3874998f)
			{
				// The position is at least the margin here, so the cast floors it to the cell
				// column and row.
				int gridX = (int)((worldPos.x - GameDefines.leftMargin) / GameDefines.perGridWidth);
				int gridY = (int)((worldPos.y - GameDefines.bottomMargin) / GameDefines.perGridHeight);
				float centerX = GameDefines.leftMargin + (gridX + 0.5f) * GameDefines.perGridWidth;
				float centerY = GameDefines.bottomMargin + (gridY + 0.5f) * GameDefines.perGridHeight;
				Vector3 offset = worldPos - new Vector3(centerX, centerY, worldPos.z);
				float magnitude = offset.magnitude;
				// Only points within 0.1 world units of a cell centre count, so touches between
				// stars return null and are ignored.
				if (magnitude < 0.1f)
				{
					result = new ConstVertex2D
					{
						x = gridX,
						y = gridY
					};
				}
			}
		}
		return result;
	}

	private bool handleConstellationTouchInput()
	{
		bool result = false;
		// A press starts tracking; later frames with the button held or the touch moving count as
		// moves, and a stationary touch sends nothing.
		if ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
		{
			this.m_isTracking = true;
			ConstVertex2D hitPosition = this.getHitPosition();
			if (hitPosition != null)
			{
				if (this.m_isDrawMode)
				{
					this.m_constTracker.OnStarTouchDesignStart(hitPosition.x, hitPosition.y);
				}
				else
				{
					this.m_constTracker.removeVertexAndEdges(hitPosition.x, hitPosition.y);
				}
			}
			else
			{
				Logger.Log("Hey, pos is null!");
			}
		}
		else if (this.m_isTracking && ((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Moved) || Input.GetMouseButton(0)))
		{
			ConstVertex2D hitPosition = this.getHitPosition();
			if (hitPosition != null)
			{
				if (this.m_isDrawMode)
				{
					this.m_constTracker.OnStarTouchDesignMoved(hitPosition.x, hitPosition.y);
				}
				else
				{
					this.m_constTracker.removeVertexAndEdges(hitPosition.x, hitPosition.y);
				}
			}
			else
			{
				Logger.Log("Hey, Pos is null!");
			}
		}
		else if (((Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0)) && this.m_isTracking)
		{
			// Release only stops tracking; the tracker keeps its anchor until the next press.
			this.m_isTracking = false;
		}
		return result;
	}

	public void handleFileSave()
	{
		string text = this.m_inputFilename.text;
		if (text.Length > 0)
		{
			this.m_constTracker.OnSaveFile(text);
		}
		else
		{
			Logger.Log("please specify a filename");
		}
	}

	public void handleFileLoad()
	{
		string text = this.m_inputFilename.text;
		if (text.Length > 0)
		{
			this.m_constTracker.OnLoadFile(text);
		}
		else
		{
			Logger.Log("please specify a filename");
		}
	}
}

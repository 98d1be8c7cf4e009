// Scene "loading", the constellation parts: the draw, erase and clear tool buttons on the HUD's constellation
// panel, the confirm buttons that the clear tool shows, and the thumbnail panel the HUD shows in a level.
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static partial void BuildConstellation(GameObject main)
		{
			HUDControl hud = main.GetComponent<LevelLogic>().hudControl;
			// One button per ConstellationModeState, in its order: each sends its state's number.
			string[] tools = { "DrawButton", "EraseButton", "ClearButton" };
			GameObject[] buttons = new GameObject[tools.Length];
			for (int i = 0; i < tools.Length; i++) {
				buttons[i] = Kit.Obj(tools[i], hud.ConstellationGUIObj);
				Kit.Add<TweenColor>(buttons[i]);
				Kit.Add<UIButtonMessageEx>(buttons[i], b => { b.target = main; b.functionName = "OnConstStateButton"; b.functionParam = i.ToString(); });
			}
			main.GetComponent<AnimConstStateChange>().BgBtns = buttons;

			GameObject yes = Kit.Inactive(Kit.Obj("ClearYes", hud.ConstellationGUIObj));
			Kit.Add<UIButtonMessage>(yes, b => { b.target = main; b.functionName = "OnConstClearConfirm"; });
			GameObject no = Kit.Inactive(Kit.Obj("ClearNo", hud.ConstellationGUIObj));
			Kit.Add<UIButtonMessage>(no, b => { b.target = main; b.functionName = "OnConstClearCancel"; });
			hud.YNCButtons = new[] { yes, no };
			// The level's thumbnail is drawn on the generator's panel, which the HUD hides outside the levels.
			hud.ThumbnailObjs = new[] { main.GetComponent<LevelLogic>().thumbGenerator.parentGUI };
		}
	}
}

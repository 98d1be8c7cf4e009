// Scene "designer": the constellation designer. Drags over the grid draw stars and the lines between
// them, a list switches between drawing and erasing, and buttons save, load, clear, preview and
// toggle the grid. The camera shows the board cells where the game's board puts them.
using UnityEngine;

namespace Player
{
	public static class DesignerScene
	{
		/// <summary>
		/// Builds the designer scene's objects inactive; Scenes.Register calls Kit.Finish
		/// afterwards, which activates them together.
		/// </summary>
		public static void Build()
		{
			// The same size and position as the game scene's camera.
			Kit.Camera(2.4f, 0, 1);

			// The tracker is made first because the designer, the preview helper and the ClearAll
			// button all refer to it.
			ConstellationDesignTracker tracker = Kit.Add<ConstellationDesignTracker>(Kit.Obj("Tracker"), t => {
				t.vertexProto = Sprite("vertex");
				t.lineProto = Sprite("line");
			});

			GameObject designer = Kit.Obj("Designer");
			GameObject fileName = Kit.Obj("FileName", designer, 0, 3);
			// The label is a UILabel on a child of FileName, made inside the setup so the input is
			// complete before the designer is given it.
			UIInput input = Kit.Add<UIInput>(fileName, i => i.label = Kit.Add<UILabel>(Kit.Obj("Label", fileName)));
			Kit.Add<ConstellationDesigner>(designer, d => {
				d.m_inputFilename = input;
				d.m_constTracker = tracker;
			});
			// Starts on "draw"; a new selection, such as one set by the "select Mode erase"
			// command, is sent to the designer's OnModeSelectionChange.
			Kit.Add<UIPopupList>(Kit.Obj("Mode", designer, 1, 3), p => {
				p.items.Add("draw");
				p.items.Add("erase");
				p.selection = "draw";
				p.eventReceiver = designer;
				p.functionName = "OnModeSelectionChange";
			});

			GameObject grid = Kit.Obj("Grid");
			Kit.Add<GridBuilder>(grid, g => g.lineProto = Sprite("gridline"));

			GameObject panel = Kit.Obj("ThumbPanel", null, 0, -1);
			Kit.Add<UIPanel>(panel);
			ConstellationThumbGenerator thumb = Kit.Add<ConstellationThumbGenerator>(Kit.Obj("Thumbnail", panel), g => {
				g.parentGUI = panel;
				g.starVertexProto = Widget("thumbstar");
				g.lineProto = Widget("thumbline");
			});
			GameObject helper = Kit.Obj("ThumbHelper");
			Kit.Add<ConstellationThumbHelper>(helper, h => {
				h.m_tracker = tracker;
				h.m_thumbGenerator = thumb;
			});

			// A row at y -0.6, from x -1.2 to 1.2 in steps of 0.6. With no tk2dButton on them, the
			// "press" command reaches each through OnClick.
			Button("Save", designer, "handleFileSave", -1.2f);
			Button("Load", designer, "handleFileLoad", -0.6f);
			Button("ClearAll", tracker.gameObject, "OnRemoveAllVertexAndEdges", 0);
			Button("Preview", helper, "doGenerateThumbnail", 0.6f);
			Button("GridToggle", grid, "OnToggleGrid", 1.2f);
		}

		static GameObject Sprite(string name)
		{
			return Kit.Prototype(Kit.Sprite(name, null));
		}

		/// <summary>
		/// A UISprite widget for the thumbnail, without the renderer that Kit.Sprite adds.
		/// </summary>
		static GameObject Widget(string name)
		{
			GameObject g = Kit.Obj(name);
			Kit.Add<UISprite>(g);
			return Kit.Prototype(g);
		}

		static void Button(string name, GameObject target, string function, float x)
		{
			Kit.Add<UIButtonMessage>(Kit.Obj(name, null, x, -0.6f), b => {
				b.target = target;
				b.functionName = function;
			});
		}
	}
}

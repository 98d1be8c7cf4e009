// Scene "ConstellationLevelSelect": the list of constellation levels (the built-in ones, then the
// player's own), each with its difficulty stars and lock; the chosen level's preview, difficulty,
// lock and unlock number; the star total; play and back buttons.
using UnityEngine;

namespace Player
{
	public static class LevelSelectScene
	{
		public static void Build()
		{
			Kit.Camera(2.4f, 0, 1);

			ConstellationLevelManager manager = Kit.Add<ConstellationLevelManager>(Kit.Obj("LevelManager"), m => m.m_levels = Levels.BuiltIn());

			GameObject list = Kit.Obj("LevelList", null, -200, 300);
			Kit.Add<UIPanel>(list);
			UIDraggablePanel draggable = Kit.Add<UIDraggablePanel>(list);
			GameObject grid = Kit.Obj("Grid", list);
			Kit.Add<UIGrid>(grid, g => g.cellHeight = 60);

			GameObject preview = Kit.Obj("Preview", null, 150, 100);
			Kit.Add<UIPanel>(preview);
			ConstellationThumbGenerator thumb = Kit.Add<ConstellationThumbGenerator>(Kit.Obj("Thumbnail", preview), g => {
				g.GUIDim = 250;
				g.parentGUI = preview;
				g.starVertexProto = Prototype("thumbstar");
				g.lineProto = Prototype("thumbline");
			});

			GameObject difficulty = Kit.Obj("Difficulty", null, 150, -100);
			GameObject[] stars = new GameObject[5];
			for (int i = 0; i < stars.Length; i++)
				stars[i] = Mark("difficulty" + (i + 1), difficulty, "*");

			GameObject lockStatus = Kit.Obj("LockStatus", null, 150, -150);
			Kit.Add<UILabel>(lockStatus, l => l.text = "locked, stars to unlock:");
			UILabel unlockNumber = Kit.Add<UILabel>(Kit.Obj("UnlockNumber", lockStatus));
			UILabel total = Kit.Add<UILabel>(Kit.Obj("TotalStars", null, 150, 300));

			GameObject select = Kit.Obj("LevelSelect");
			Kit.Add<ConstellationLevelSelectEx>(select, s => {
				s.constLevelMgr = manager;
				s.draggablePanel = draggable;
				s.gridObj = grid;
				s.levelItemProto = LevelItem();
				s.thumbGen = thumb;
				s.difficultyStars = stars;
				s.LevelLockStatus = lockStatus;
				s.LevelUnlockNumber = unlockNumber;
				s.totalStarsVal = total;
			});

			Kit.Add<UIButtonMessage>(Kit.Obj("Play", null, 150, -250), b => {
				b.target = select;
				b.functionName = "PlayLevel";
			});
			GameObject back = Kit.Obj("Back", null, -200, -400);
			Kit.Add<ButtonNavigater>(back, n => n.LevelName = "mainmenu");
			Kit.Add<UIButtonMessage>(back, b => b.functionName = "OnChangeLevel");
		}

		// A list item: its label, difficulty stars star1..star5 under "stars", a lock, and the
		// selection tween.
		static GameObject LevelItem()
		{
			GameObject item = Kit.Obj("LevelItem");
			Kit.Add<UISprite>(item);
			Kit.Add<UILabel>(Kit.Obj("Label", item));
			GameObject stars = Kit.Obj("stars", item);
			for (int i = 1; i <= 5; i++)
				Mark("star" + i, stars, "*");
			Mark("lock", item, "locked");
			Kit.Add<UIButtonMessage>(item);
			Kit.Add<UIDragPanelContents>(item);
			Kit.Add<TweenColor>(item, t => {
				t.to = Color.yellow;
				t.duration = 0.3f;
				t.enabled = false;
			});
			return Kit.Prototype(item);
		}

		static GameObject Prototype(string name)
		{
			GameObject g = Kit.Obj(name);
			Kit.Add<UISprite>(g);
			return Kit.Prototype(g);
		}

		// A sign with a text, so that "show" tells whether it is on.
		static GameObject Mark(string name, GameObject parent, string text)
		{
			GameObject g = Kit.Obj(name, parent);
			Kit.Add<UILabel>(g, l => l.text = text);
			return g;
		}
	}
}

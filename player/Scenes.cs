// The scenes the game loads, each built in code by a builder in Scenes/.
using System;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public static void RegisterAll()
		{
			Register("start", StartScene.Build);
			Register("loading0", Loading0Scene.Build);
			Register("mainmenu", MainMenuScene.Build);
			Register("designer", DesignerScene.Build);
			Register("ConstellationLevelSelect", LevelSelectScene.Build);
			Register("options1", OptionsScene.Build);
			Register("highscore1", HighScoreScene.Build);
			Register("tutorial", TutorialScene.Build);
			Register("loading", GameScene.Build);
		}

		static void Register(string name, Action build)
		{
			EngineHost.RegisterScene(name, () => {
				build();
				Kit.Finish();
			});
		}
	}
}

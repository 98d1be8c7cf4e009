// Scene "loading0": the loading screen between the title and the main menu.
using UnityEngine;

namespace Player
{
	public static class Loading0Scene
	{
		public static void Build()
		{
			Kit.Camera(2.4f, 0, 1);
			Kit.Add<StartNavigation>(Kit.Obj("Navigation"));
			Kit.Add<LoadingSpriteControl>(Kit.Obj("LoadingSprite", null, 0, 1));
		}
	}
}

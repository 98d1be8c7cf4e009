// Scene "loading" (the game), its share menu: the share button opens the menu tagged "ShareMenu" through
// LevelLogic and AnimMenuShow, which has the ScreenshotLoader on the camera capture a band of the screen
// onto the menu's UITexture; the message is typed into its UIInput, and the Facebook and Twitter buttons
// have LevelLogic run AnimFacebookShare and AnimTwitterShare with the loading sprite, logo and the label
// that tells of a share.
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		// main: the object with LevelLogic, where LevelLogic finds its AsyncAnims; the loading sprite is
		// the one of the AnimMenuShow there.
		static partial void BuildShareMenu(GameObject main, Camera camera)
		{
			LevelLogic logic = main.GetComponent<LevelLogic>();
			GameObject menu = Kit.Obj("ShareMenu", null, 0, -6, -5);
			menu.tag = "ShareMenu";
			Kit.Add<UIPanel>(menu);
			Kit.Add<TweenPosition>(menu, t => {
				t.from = new Vector3(0, -6, -5);
				t.to = new Vector3(0, 1, -5);
				t.duration = 0.5f;
				t.enabled = false;
			});
			logic.shareMenu = menu;
			GameObject message = Kit.Obj("sharemessage", menu, 0, -1.2f);
			logic.shareMessageInput = Kit.Add<UIInput>(message, i => i.label = Kit.Add<UILabel>(message));
			logic.screenshotLoader = Kit.Add<ScreenshotLoader>(camera.gameObject, s => {
				s.textureForDisplay = Kit.Add<UITexture>(Kit.Obj("sharescreenshot", menu, 0, 0.6f));
				s.panel = menu.GetComponent<UIPanel>();
			});
			ShareButton("sharebutton", null, main, "OnShareButton");
			ShareButton("shareclose", menu, main, "OnShareButton");
			AnimMenuShow show = AsyncAnim.getComponentInstance<AnimMenuShow>(main);
			show.cameraAudio = Kit.Clip("camera");
			GameObject loading = show.loadingSprite;
			GameObject blocker = Kit.Inactive(Kit.Obj("sharecollider", menu, 0, 0, -1));
			GameObject done = Kit.Obj("sharedone", menu, 0, -2);
			Kit.Add<UILabel>(done, l => {
				l.text = "Shared";
				l.color = Color.clear;
			});
			Kit.Add<TweenColor>(done, t => {
				t.from = Color.clear;
				t.to = Color.white;
				t.enabled = false;
			});
			Kit.Add<AnimFacebookShare>(main, a => {
				a.dummyCollider = blocker;
				a.loadingSprite = loading;
				a.logo = ShareLogo("sharefblogo", menu);
				a.msgLabel = done;
			});
			Kit.Add<AnimTwitterShare>(main, a => {
				a.dummyCollider = blocker;
				a.loadingSprite = loading;
				a.logo = ShareLogo("sharetwlogo", menu);
				a.msgLabel = done;
			});
			ShareButton("sharefacebook", menu, main, "OnFacebookShare");
			ShareButton("sharetwitter", menu, main, "OnTwitterShare");
		}

		static GameObject ShareLogo(string name, GameObject menu)
		{
			GameObject logo = Kit.Inactive(Kit.Obj(name, menu, 0, 0.5f, -2));
			Kit.Add<tk2dSprite>(logo);
			return logo;
		}

		static void ShareButton(string name, GameObject parent, GameObject target, string function)
		{
			Kit.Add<UIButtonMessage>(Kit.Obj(name, parent), b => {
				b.target = target;
				b.functionName = function;
			});
		}
	}
}

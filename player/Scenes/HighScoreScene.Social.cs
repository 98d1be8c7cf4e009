// Scene "highscore1", its sharing part: HighscoreSocialAgent's two buttons post the achievements through
// SocialShareManager, which captures the screen with the ScreenShareAgent beside it and shows its
// loading sprite and the service's logo while it posts, then the result on its label. GameCenterStub's two
// buttons show the leaderboards and the achievements.
using UnityEngine;

namespace Player
{
	public static partial class HighScoreScene
	{
		static partial void BuildSocial(GameObject root)
		{
			GameObject social = Kit.Obj("SocialShare", root);
			Kit.Add<ScreenShareAgent>(social);
			SocialShareManager manager = Kit.Add<SocialShareManager>(social, m => {
				m.dummyCollider = Kit.Inactive(Kit.Obj("dummycollider", social));
				m.loadingSprite = Kit.Inactive(Kit.Obj("loadingsprite", social));
				Kit.Add<tk2dSprite>(m.loadingSprite);
				Kit.Add<LoadingSpriteControl>(m.loadingSprite);
				m.FBlogo = Kit.Inactive(Kit.Obj("fblogo", social));
				Kit.Add<tk2dSprite>(m.FBlogo);
				m.TWlogo = Kit.Inactive(Kit.Obj("twlogo", social));
				Kit.Add<tk2dSprite>(m.TWlogo);
				m.msgLabel = Kit.Text("sharemsg", social, 0, -3.6f);
			});
			Kit.Add<HighscoreSocialAgent>(social, a => a.socialmanager = manager);
			SocialButton("facebookbutton", root, social, "shareAchievementWithFB");
			SocialButton("twitterbutton", root, social, "shareAchievementWithTW");
			GameObject gameCenter = Kit.Obj("GameCenter", root);
			Kit.Add<GameCenterStub>(gameCenter);
			SocialButton("leaderboard", root, gameCenter, "showLeaderboard");
			SocialButton("achievements", root, gameCenter, "showAchievement");
		}

		static void SocialButton(string name, GameObject root, GameObject agent, string message)
		{
			GameObject button = Kit.Obj(name, root);
			Kit.Add<tk2dSprite>(button);
			Kit.Add<tk2dButton>(button, b => {
				b.targetObject = agent;
				b.messageName = message;
			});
		}
	}
}

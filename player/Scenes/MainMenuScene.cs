// Scene "mainmenu": MenuHandler with a button for each of its handlers, the panels it slides out before
// a scene change (GUITween), the credits screen, MenuAnimationControl's stars, and the menu screen's
// decorations, each running on its own object; the stored sound settings apply from the start.
using UnityEngine;

namespace Player
{
	public static class MainMenuScene
	{
		public static void Build()
		{
			// The tk2d buttons below all send their messages to this MenuHandler object, so its
			// handlers must bear those names.
			Kit.Camera(2.4f, 0, 1);
			GameObject menu = Kit.Obj("MenuHandler");
			MenuHandler handler = Kit.Add<MenuHandler>(menu);

			// The title rests at (0, 2.9); its GUITween runs between (0, 5), above it, and that
			// place.
			GameObject title = Panel("title", 0, 2.9f, 0, 5);
			Kit.Add<tk2dSprite>(title);
			// The mode panel's off-screen point is (-3, 1.4), straight to the left of its place
			// (0, 1.4).
			GameObject modes = Panel("modepanel", 0, 1.4f, -3, 1.4f);
			GameObject arcade = Button("arcade", modes, 0, 0.6f, menu, "LoadGameArcade");
			GameObject classical = Button("classical", modes, 0, 0.2f, menu, "LoadGameClassical1");
			// The button named music sends LoadGameClassical2; the handler also keeps it as
			// musicButton, and it is listed again in mainButtons.
			handler.musicButton = Button("music", modes, 0, -0.2f, menu, "LoadGameClassical2");
			GameObject constellation = Button("constellation", modes, 0, -0.6f, menu, "LoadGameConstellation");
			GameObject free = Button("freeconstellation", modes, 0, -1.0f, menu, "LoadGameConstellationFree");
			GameObject screens = Panel("menupanel", 0, -0.9f, 0, -3);
			GameObject links = Panel("linkpanel", 1.3f, 1.4f, 3, 1.4f);
			// Fourteen buttons: five from the mode panel, four from the screens panel and five
			// from the link panel; credits is left out of this array.
			handler.mainButtons = new GameObject[] {
				arcade, classical, handler.musicButton, constellation, free,
				Button("options", screens, -0.9f, 0, menu, "Options"),
				Button("tutorial", screens, -0.3f, 0, menu, "Tutorial"),
				Button("highscore", screens, 0.3f, 0, menu, "HighScore"),
				Button("leaderboard", screens, 0.9f, 0, menu, "showLeaderboard"),
				Button("support", links, 0, 0.6f, menu, "DoSupportButton"),
				Button("tellfriend", links, 0, 0.2f, menu, "TellAFriend"),
				Button("rate", links, 0, -0.2f, menu, "RateTheGame"),
				Button("feedback", links, 0, -0.6f, menu, "Feedback"),
				Button("visitus", links, 0, -1.0f, menu, "VisitUS")
			};
			// Each Panel call added a GUITween, so these lookups find one on each of the four
			// panels, in the order title, modes, screens, links.
			handler.guiTweens = new GUITween[] {
				title.GetComponent<GUITween>(), modes.GetComponent<GUITween>(),
				screens.GetComponent<GUITween>(), links.GetComponent<GUITween>()
			};
			// A child of the arcade button, so the ring moves with it and its panel while rotating
			// at angular velocity 30.
			Kit.Add<ButtonRotater>(Kit.Obj("arcadering", arcade, 0, 0, 0.1f), r => r.angularVelocity = 30);

			// The credits toggle stays live while the main buttons are off: an NGUI button, which also
			// plays its click through AudioPlayUtil.
			GameObject credits = Kit.Obj("credits", links, 0, 1.0f);
			Kit.Add<tk2dSprite>(credits);
			Kit.Add<UIButtonMessage>(credits, m => { m.target = menu; m.functionName = "DoCredits"; });
			Kit.Add<UIButtonMessage>(credits, m => m.functionName = "PlayAudio");
			Kit.Add<AudioSource>(credits, a => a.clip = Kit.Clip("click"));
			Kit.Add<AudioPlayUtil>(credits);
			// The credits screen starts inactive at z -1, and its two texts are children, so they
			// show only when the screen is activated.
			handler.creditsScreen = Kit.Inactive(Kit.Obj("creditsscreen", null, 0, 1, -1));
			Kit.Text("creditstitle", handler.creditsScreen, 0, 1.5f, "Credits");
			Kit.Text("creditsthanks", handler.creditsScreen, 0, 0, "Thank you for playing");
			Kit.SoundSettings(credits);

			GameObject animation = Kit.Obj("menuanimation");
			MenuAnimationControl stars = Kit.Add<MenuAnimationControl>(animation);
			stars.stars = new GameObject[4];
			// Four stars spaced 0.8 apart from -1.2: x = -1.2, -0.4, 0.4, 1.2, all at y 3.2.
			for (int i = 0; i < stars.stars.Length; i++) {
				stars.stars[i] = Kit.Obj("menustar" + i, animation, -1.2f + i * 0.8f, 3.2f);
				Kit.Add<tk2dSprite>(stars.stars[i]);
			}
			BuildDecorations();
		}

		static void BuildDecorations()
		{
			// Three sky stars at x -1.4, 0 and 1.4; i % 2 lifts the middle one, giving y 2.2, 2.8,
			// 2.2.
			for (int i = 0; i < 3; i++)
				Kit.Add<StarControl>(Kit.Sprite("skystar" + i, null, -1.4f + i * 1.4f, 2.2f + (i % 2) * 0.6f));
			GameObject orbit = Kit.Obj("orbitcenter", null, -1.1f, 2.9f);
			// The orbiter sits at the local origin of orbitcenter and starts from angle 1.0.
			Kit.Add<OrbitControl>(Kit.Sprite("orbiter", orbit, 0, 0), o => o.startAngle = 1.0f);
			Kit.Add<BoardOrbitControl>(Kit.Sprite("boardorbit0", null, 0, 2.05f));
			// Both board orbits share one spot; the second sets direction -1, while the first
			// keeps its default.
			Kit.Add<BoardOrbitControl>(Kit.Sprite("boardorbit1", null, 0, 2.05f), o => o.direction = -1);
			// Shooting stars are bounded by the rectangle from (-1.4, 3.2) at top left to (1.4,
			// 1.6) at bottom right.
			Kit.Add<ShootingStarField>(Kit.Obj("shootingstarfield"), f => {
				f.TopLeftBound = new Vector2(-1.4f, 3.2f);
				f.BottomRightBound = new Vector2(1.4f, 1.6f);
				f.ShootingStarProto = Kit.Sprite("shootingstar", null, 0, 0);
				Kit.Add<ShootingStar>(f.ShootingStarProto);
				// The shooting star is turned into a prototype, a template for the field rather
				// than a live star.
				Kit.Prototype(f.ShootingStarProto);
			});
			Kit.Add<CloudControl>(Kit.Sprite("cloud0", null, -0.8f, 3.0f));
			Kit.Add<CloudControl>(Kit.Sprite("cloud1", null, 1.0f, 2.4f));
			Kit.Add<HaloControl>(Kit.Sprite("halo", null, 0, 2.9f));
			GameObject grass = Kit.Obj("grass", null, 0, -1.3f);
			Kit.Add<tk2dAnimatedSprite>(grass, s => {
				s.anim = new tk2dSpriteAnimation();
				// One clip named sway: sprites 0, 1, 0 at 8 fps, played once, so a sway takes 3 /
				// 8 = 0.375 s and ends on sprite 0.
				s.anim.clips = new tk2dSpriteAnimationClip[] { new tk2dSpriteAnimationClip {
					name = "sway", fps = 8, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once,
					frames = new tk2dSpriteAnimationFrame[] { new tk2dSpriteAnimationFrame { spriteId = 0 }, new tk2dSpriteAnimationFrame { spriteId = 1 }, new tk2dSpriteAnimationFrame { spriteId = 0 } }
				} };
			});
			Kit.Add<Grass>(grass);
			GameObject wind = Kit.Obj("wind", null, -2, 0.5f);
			Kit.Add<LineRenderer>(wind);
			Kit.Add<Wind>(wind);
			// Starts showing C; content holds the seven letters C through B, with SlideTime 2 and
			// TransitionTime 0.5.
			Kit.Add<CharSlideShow>(Kit.Text("noteslideshow", null, 1.3f, -0.4f, "C"), s => {
				s.SlideTime = 2;
				s.TransitionTime = 0.5f;
				s.content = "CDEFGAB";
			});
		}

		// A GUI element that MenuHandler slides out to its off-screen position.
		static GameObject Panel(string name, float x, float y, float outX, float outY)
		{
			GameObject g = Kit.Obj(name, null, x, y);
			// FromPos is the off-screen point and ToPos is the place the element was created at,
			// with a 0.5 duration between them.
			Kit.Add<GUITween>(g, t => {
				t.FromPos = new Vector3(outX, outY, 0);
				t.ToPos = new Vector3(x, y, 0);
				t.duration = 0.5f;
			});
			return g;
		}

		static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string message)
		{
			// A tk2d sprite button; a press sends message to target.
			GameObject g = Kit.Sprite(name, parent, x, y);
			Kit.Add<tk2dButton>(g, b => {
				b.targetObject = target;
				b.messageName = message;
			});
			return g;
		}
	}
}

// Scene "loading": the game. LevelLogic on the main object runs it, with the board (LevelData), the score,
// the queues, the animations and the HUD beside it; the stored sound settings apply from the start.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		/// <summary>
		/// One clip per name, in the given order, each a single frame whose triggerEvent is set.
		/// With no names, as for the stone and cloud pieces, the library has no clips.
		/// </summary>
		static tk2dSpriteAnimation Library(params string[] names)
		{
			tk2dSpriteAnimation lib = new tk2dSpriteAnimation();
			List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
			foreach (string n in names)
				clips.Add(new tk2dSpriteAnimationClip { name = n, frames = new[] { new tk2dSpriteAnimationFrame { triggerEvent = true } } });
			lib.clips = clips.ToArray();
			return lib;
		}

		/// <summary>
		/// Every sprite made here is given a collection with the same four sprite names.
		/// </summary>
		static GameObject Sprite(string name, GameObject parent = null)
		{
			GameObject g = Kit.Sprite(name, parent);
			g.GetComponent<tk2dSprite>().collection = new tk2dSpriteCollectionData { spriteNames = new[] { "nightbg", "daybg", "littlestar", "littlestarhalf" } };
			return g;
		}

		static GameObject Proto(GameObject g) { return Kit.Prototype(g); }

		/// <summary>
		/// Nine clips named from 0 to 8: "scaleA" gives scaleA0 to scaleA8.
		/// </summary>
		static AudioClip[] Notes(string name)
		{
			AudioClip[] clips = new AudioClip[9];
			for (int i = 0; i < clips.Length; i++) clips[i] = Kit.Clip(name + i);
			return clips;
		}

		// A labelled button that sends message to target when pressed.
		static GameObject ButtonTo(GameObject target, string name, GameObject parent, string message, float y)
		{
			// The label shows the button's own name, so "show" prints it as "name: name". With no
			// tk2dButton on it, the "press" command reaches it through OnClick.
			GameObject g = Kit.Obj(name, parent, 0, y);
			Kit.Add<UILabel>(g, l => l.text = name);
			Kit.Add<UIButtonMessage>(g, b => { b.target = target; b.functionName = message; });
			return g;
		}

		/// <summary>
		/// A piece prototype: renderer, an audio source with the bounce clip, an animated sprite
		/// with the given clips, and the piece component.
		/// </summary>
		static GameObject PieceProto(string name, params string[] clips)
		{
			GameObject g = Kit.Obj(name);
			Kit.Add<MeshRenderer>(g);
			Kit.Add<AudioSource>(g, a => a.clip = Kit.Clip("bounce"));
			Kit.Add<tk2dAnimatedSprite>(g, a => a.anim = Library(clips));
			Kit.Add<piece>(g);
			return Proto(g);
		}

		static GameObject Board(string name, params string[] children)
		{
			GameObject g = Kit.Obj(name);
			// Names ending in "Value" start empty, the others show their own name: "Combo" shows
			// "Combo", "Combo Value" shows nothing.
			foreach (string c in children) Kit.Text(c, g, 0, 0, c.EndsWith("Value") ? "" : c);
			return Proto(g);
		}

		public static void Build()
		{
			Camera camera = Kit.Camera(2.4f, 0, 1);
			Kit.Add<CameraAdapt>(camera.gameObject);
			string[] pieceClips = { "Idle", "Still", "Cry", "Move", "Sleep", "Wave" };
			// Every component the game looks up on the main object is added to it below, with
			// LevelLogic last.
			GameObject main = Kit.Obj("GameLogic");
			Kit.Add<LevelData>(main, d => {
				d.prototypes = new GameObject[5];
				// Five coloured piece prototypes, star0 to star4, one per index of prototypes.
				for (int i = 0; i < 5; i++) d.prototypes[i] = PieceProto("star" + i, pieceClips);
				d.stonePrototype = PieceProto("stone");
				d.specialItemPrototype = PieceProto("special", "Question", "Rotate", "GravityBall", "Hammer", "TimePlus", "ColorShuffle");
				d.cloudPrototype = PieceProto("cloud");
				// Each name in m_protoAnimNames gets its own library with the same six clips.
				foreach (string n in d.m_protoAnimNames) Resources.Register(n, Library(pieceClips));
			});
			Kit.Add<ScoreManager>(main);
			Kit.Add<ProcessQSequential>(main);
			Kit.Add<ProcessQParallel>(main);
			// The .star files, sorted by ordinal file name.
			Kit.Add<ConstellationLevelManager>(main, m => m.m_levels = Levels.BuiltIn());
			Kit.Add<ConstellationTrackerEx>(main, t => { t.lineProto = Proto(Sprite("line")); t.vertexProto = Proto(Sprite("vertex")); });

			// HUD
			GameObject hud = Kit.Obj("HUD");
			Kit.Add<GUIAdapt>(hud);
			GameObject timeRoot = Kit.Obj("TimeRoot", hud);
			GameObject timeBar = Sprite("TimeBar", timeRoot);
			Kit.Add<MeshFilter>(timeBar);
			Kit.Add<AlphaAnimator>(timeBar);
			Kit.Add<TimeBar>(timeBar);
			GameObject bottom = Kit.Obj("HudBottom", hud);
			GameObject starPower = Sprite("StarPower", bottom);
			Kit.Add<MeshFilter>(starPower);
			Kit.Add<StarPowerControl>(starPower);
			GameObject levelObj = Kit.Obj("Level", hud);
			Kit.Add<UILabel>(levelObj);
			Kit.Add<RomanNum>(levelObj);
			// Objects made inside this setup are inactive like the others, so they start with the
			// scene. The music panel is read back at the MusicVisualizer below, so this setup must
			// run first.
			HUDControl hudc = Kit.Add<HUDControl>(hud, h => {
				h.musicVisualizerPanel = Kit.Obj("MusicPanel", hud);
				GameObject constGui = Kit.Obj("ConstGUI", hud);
				h.ConstellationGUIObj = constGui;
				h.drawCountTxt = Kit.Add<UILabel>(Kit.Obj("DrawCount", constGui));
				h.eraseCountTxt = Kit.Add<UILabel>(Kit.Obj("EraseCount", constGui));
				h.HudBottomObj = bottom;
				h.timeBarObj = timeBar;
				h.score1PObj = Kit.Text("Score", hud);
				h.levelObj = levelObj;
				h.starPowerObj = starPower;
				h.dayValueObj = Kit.Text("Day", hud);
				h.RootTimeObj = timeRoot;
				h.RootZodiacCalObj = Kit.Obj("Zodiac", hud);
				h.ZodiacSigns = new GameObject[0];
			});

			GameObject bg = Sprite("Background");
			BackgroundControl bgc = Kit.Add<BackgroundControl>(bg, b => {
				// The background has no stars, clouds or halos.
				b.m_grass = Kit.Obj("grass", bg); b.m_stars = new GameObject[0]; b.m_clouds = new GameObject[0]; b.m_halos = new GameObject[0];
				b.m_starfield = Kit.Obj("starfield", bg); b.m_shootingStarField = Kit.Obj("shootingstars", bg);
			});
			GameObject sun = Kit.Obj("TheSun");
			Kit.Add<tk2dAnimatedSprite>(sun, a => a.anim = Library("sunsmile", "sunsurprise"));
			TheSun theSun = Kit.Add<TheSun>(sun);

			GameObject dlg = Kit.Obj("GuiDialog");
			GuiDialog guiDialog = Kit.Add<GuiDialog>(dlg, d => {
				// A dialog prototype with a result text and two tk2dButtons, each with a
				// ButtonText child.
				GameObject d2 = Kit.Obj("Dialog2");
				Kit.Add<Animation>(d2);
				Kit.Text("ResultText", d2);
				foreach (string b in new[] { "Button1", "Button2" }) {
					GameObject btn = Kit.Obj(b, d2);
					Kit.Add<tk2dButton>(btn);
					Kit.Text("ButtonText", btn);
				}
				d.DlgBox2Btn = Proto(d2);
			});

			GameObject sfx = Kit.Obj("SFXManager");
			// 27 sources cycling through note0 to note8 three times: i = 13 gets note4. Kit.Add
			// runs the setup at once, so i is read before the loop moves on.
			for (int i = 0; i < 27; i++) Kit.Add<AudioSource>(sfx, a => a.clip = Kit.Clip("note" + (i % 9)));
			Kit.Add<SFXManager>(sfx, s => s.m_chimeclips = new[] { Kit.Clip("chime0"), Kit.Clip("chime1"), Kit.Clip("chime2") });
			GameObject composer = Kit.Obj("MelodyComposer");
			Kit.Add<AudioSource>(composer);
			Kit.Add<MelodyComposer>(composer, m => { m.MelodyScale1 = Notes("scaleA"); m.MelodyScale2 = Notes("scaleB"); });

			// Made under the panel that the HUDControl setup created.
			GameObject mv = Kit.Obj("MusicVisualizer", hudc.musicVisualizerPanel);
			MusicVisualizer musicVis = Kit.Add<MusicVisualizer>(mv, m => {
				m.m_musicVisualPanel = Kit.Obj("MusicNotes", mv);
				GameObject note = Kit.Obj("note"); Kit.Add<UISlicedSprite>(note); m.musicnoteProto = Proto(note);
				m.m_colorSamples = new[] { Color.white, Color.red };
			});
			Kit.Add<AccelUtility>(Kit.Obj("Accel"));

			// anims
			Kit.Add<AnimCountDown>(main, a => a.countdownTextProtoType = Proto(Kit.Text("countdown", null, 0, 0, "Ready")));
			Kit.Add<AnimScorePlus>(main, a => a.scorePlusText = Kit.Text("ScorePlus", null));
			Kit.Add<AnimCombo>(main, a => a.comboText = Kit.Text("ComboText", null));
			Kit.Add<AnimMagicEffect>(main, a => { GameObject m = Kit.Obj("magic"); Kit.Add<ParticleSystem>(m); a.magicEffectPrototype = Proto(m); });
			Kit.Add<AnimMusic>(main, a => {
				GameObject n = Sprite("musicnote"); Kit.Add<MusicNoteAnimation>(n); Sprite("glow", n); a.musicNoteProto = Proto(n);
			});
			Kit.Add<AnimPass>(main, a => { a.passTextProto = Proto(Kit.Text("pass", null)); a.starObjProto = Proto(Sprite("passstar")); a.starpos = Kit.Obj("starpos").transform; });
			Kit.Add<AnimPixieDust>(main, a => { GameObject p = Kit.Obj("pixie"); Kit.Add<Animation>(p); Kit.Add<ParticleSystem>(Kit.Obj("dust", p)); a.m_pixieDustEffect = p; });
			Kit.Add<AnimTimeUp>(main, a => a.textProto = Proto(Kit.Text("timeup", null)));
			Kit.Add<AnimStatBoard>(main, a => a.statBoardProto = Board("statboard", "Combo", "Combo Value", "MaxCombo", "MaxCombo Value", "Stars Saved", "Stars Saved Value",
				"Stars Lost", "Stars Lost Value", "Completion", "Completion Value", "LongestTunes", "LongestTunes Value", "Cloud", "Cloud Value", "Stone", "Stone Value", "Score", "Score Value", "Continue"));
			Kit.Add<AnimLightning>(main, a => { a.lightningProtoH = Proto(Sprite("lightH")); a.lightningProtoV = Proto(Sprite("lightV")); a.electricSound = Kit.Clip("electric"); });
			Kit.Add<AnimGravityBall>(main, a => { a.gravityBallProto = Proto(Sprite("gball")); a.gravityTimeProto = Proto(Kit.Text("gtime", null)); a.iphoneIconProto = Proto(Sprite("iphone")); a.swipeSound = Kit.Clip("swipe"); });
			// The hammer plays its one clip once, on its own when it starts.
			Kit.Add<AnimHammer>(main, a => { GameObject h = Kit.Obj("hammer"); Kit.Add<MeshRenderer>(h); Kit.Add<tk2dAnimatedSprite>(h, s => { s.anim = Library("Hammer"); s.anim.clips[0].wrapMode = tk2dSpriteAnimationClip.WrapMode.Once; s.playAutomatically = true; });
				a.m_HammerProto = Proto(h); a.m_hammerAudio = Kit.Clip("hammer");
			});
			// The glow's particle renderer starts disabled; the time bar is the HUD's.
			Kit.Add<AnimTImePlus>(main, a => { GameObject g = Kit.Obj("timeglow"); Kit.Add<ParticleRenderer>(g, r => r.enabled = false); a.glowingEffect = g; a.timeBarIn = timeBar; a.clockSound = Kit.Clip("clock"); });
			Kit.Add<AnimColorShuffle>(main, a => { a.iconProto = Proto(Sprite("shuffleicon")); a.shuffleAudio = Kit.Clip("shuffle"); });
			Kit.Add<AnimCloudFade>(main, a => { a.cloudFadeProto = Proto(Sprite("cloudfade")); a.windSound = Kit.Clip("wind"); });
			Kit.Add<AnimInkBlot>(main, a => { a.m_inkBlotProto = Proto(Sprite("inkblot")); a.m_bubblePopSound = Kit.Clip("bubblepop"); });
			Kit.Add<SpecialItemPicker>(main, a => { GameObject p = Kit.Obj("picker"); GameObject c = Kit.Obj("item", p); Kit.Add<tk2dAnimatedSprite>(c, s => s.anim = Library("GoldenStar", "Hammer", "InkBlot", "GravityBall", "TimePlus", "ColorShuffle")); a.pickerPrototype = Proto(p); a.popSound = Kit.Clip("pop"); });
			// The loading sprite stays inactive at the start. The share menu takes it from this
			// AnimMenuShow, so this must be added before BuildShareMenu.
			Kit.Add<AnimMenuShow>(main, a => a.loadingSprite = Kit.Inactive(Kit.Obj("loadingsprite")));
			// Its particle system's object, which also has an AudioSource, is passed to
			// SoundSettings below, so the sound volume reaches it.
			AnimConstLevelComplete levelComplete = Kit.Add<AnimConstLevelComplete>(main, a => {
				a.dummyCollider = Kit.Obj("dummycollider");
				GameObject pcl = Kit.Obj("levelcomp"); Kit.Add<AudioSource>(pcl); a.LevelCompParticle = Kit.Add<ParticleSystem>(pcl);
				a.solvedLabel = Kit.Obj("solved"); Kit.Add<UILabel>(a.solvedLabel); Kit.Add<TweenColor>(a.solvedLabel);
			});
			// Comes after AnimConstLevelComplete's setup, because LevelCompParticle is only set
			// there.
			Kit.SoundSettings(composer, levelComplete.LevelCompParticle.gameObject);
			Kit.Add<AnimConstStateChange>(main);
			Kit.Add<AnimStatBoard2>(main, a => {
				GameObject b = Board("statboard2", "Title", "Time", "Time Value", "Erase", "Erase Value", "Draw", "Draw Value", "Score", "Continue");
				GameObject ls = Kit.Obj("littlestars", b);
				// Five little stars, littlestar1 to littlestar5, under one parent.
				for (int i = 1; i <= 5; i++) Sprite("littlestar" + i, ls);
				a.statBoardProto = b;
			});
			GameObject thumb = Kit.Obj("ThumbGen");
			ConstellationThumbGenerator thumbGen = Kit.Add<ConstellationThumbGenerator>(thumb, t => {
				// This panel is what BuildConstellation hands to the HUD as its thumbnail object.
				t.parentGUI = Kit.Obj("ThumbPanel", thumb);
				GameObject v = Kit.Obj("thumbstar"); Kit.Add<UISprite>(v); t.starVertexProto = Proto(v);
				GameObject l = Kit.Obj("thumbline"); Kit.Add<UISprite>(l); t.lineProto = Proto(l);
			});
			Kit.Add<AnimLiveTutorial>(main, a => {
				a.panelObject = Kit.Obj("TutorialPanel"); a.backdropProto = Proto(Sprite("backdrop")); a.titleProto = Proto(Sprite("tuttitle"));
				a.slidesProtoArcade = new[] { Proto(Sprite("slideA1")), Proto(Sprite("slideA2")) };
				a.slidesProtoClassic = new[] { Proto(Sprite("slideC1")) }; a.slidesProtoInfiniMusic = new[] { Proto(Sprite("slideM1")) }; a.slidesProtoConst = new[] { Proto(Sprite("slideK1")) };
			});
			// The menu waits above the view at y 4.5; its disabled tween moves it down to y 1.2
			// over half a second.
			GameObject menu = Kit.Obj("InGameMenu", null, 0, 4.5f, -5);
			Kit.Add<TweenPosition>(menu, t => { t.from = new Vector3(0, 4.5f, -5); t.to = new Vector3(0, 1.2f, -5); t.duration = 0.5f; t.enabled = false; });
			ButtonTo(main, "Resume", menu, "OnMenuButton", 0.4f);
			ButtonTo(main, "Retry", menu, "OnRetry", 0);
			ButtonTo(main, "MainMenu", menu, "OnMainMenu", -0.4f);
			// The HUD's menu button has a Button component as well as its message.
			Kit.Add<Button>(ButtonTo(main, "MenuButton", hud, "OnMenuButton", 0));

			// what follows the direction of gravity, and the board's grid
			string[] arrows = { "ArrowDown", "ArrowUp", "ArrowLeft", "ArrowRight" };
			// Paired by index with arrows: ArrowDown follows DirDown, and so on.
			SM_Direction[] dirs = { SM_Direction.DirDown, SM_Direction.DirUp, SM_Direction.DirLeft, SM_Direction.DirRight };
			for (int i = 0; i < 4; i++) {
				GameObject arrow = Kit.Obj(arrows[i], hud);
				Kit.Add<MeshRenderer>(arrow);
				Kit.Add<tk2dAnimatedSprite>(arrow, a => a.anim = Library("blue", "grey"));
				// The setup runs inside Kit.Add, so dirs[i] is read with the current i.
				Kit.Add<GravityArrow>(arrow, a => a.m_direction = dirs[i]);
			}
			GameObject npc = Kit.Obj("NPC", null, -1.3f, -0.6f);
			Kit.Add<Animation>(npc);
			Kit.Add<NPC>(npc);
			Kit.Add<GridBuilder>(Kit.Obj("Grid"), g => g.lineProto = Proto(Sprite("gridline")));
			Kit.Add<FrameRateDisplay>(Kit.Obj("FPS"));

			// Added after all the objects it is given, so every field refers to something already
			// built.
			Kit.Add<LevelLogic>(main, l => {
				l.hudControl = hudc; l.backgroundControl = bgc; l.guiDialog = guiDialog; l.theSun = theSun; l.musicVisualizer = musicVis;
				l.inGameMenu = menu; l.thumbGenerator = thumbGen;
			});
			// Both read LevelLogic and its HUD from main, so they must come after LevelLogic is
			// added.
			BuildShareMenu(main, camera);
			BuildConstellation(main);
		}

		// The share menu, with its screenshot loader and the Facebook and Twitter buttons (GameScene.Share.cs).
		static partial void BuildShareMenu(GameObject main, Camera camera);

		// The constellation tool buttons, the clear confirm buttons and the thumbnail panel (GameScene.Constellation.cs).
		static partial void BuildConstellation(GameObject main);
	}
}

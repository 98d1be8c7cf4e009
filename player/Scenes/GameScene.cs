// Scene "loading": the game. LevelLogic on the main object runs it, with the board (LevelData), the score,
// the queues, the animations and the HUD beside it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class GameScene
	{
		static tk2dSpriteAnimation Library(params string[] names)
		{
			tk2dSpriteAnimation lib = new tk2dSpriteAnimation();
			List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
			foreach (string n in names)
				clips.Add(new tk2dSpriteAnimationClip { name = n, frames = new[] { new tk2dSpriteAnimationFrame { triggerEvent = true } } });
			lib.clips = clips.ToArray();
			return lib;
		}

		static GameObject Text(string name, GameObject parent, float x = 0, float y = 0, string text = "")
		{
			GameObject g = Kit.Obj(name, parent, x, y);
			Kit.Add<MeshRenderer>(g);
			Kit.Add<tk2dTextMesh>(g, t => t.text = text);
			return g;
		}

		static GameObject Sprite(string name, GameObject parent = null)
		{
			GameObject g = Kit.Obj(name, parent);
			Kit.Add<MeshRenderer>(g);
			Kit.Add<tk2dSprite>(g, t => t.collection = new tk2dSpriteCollectionData { spriteNames = new[] { "nightbg", "daybg", "littlestar", "littlestarhalf" } });
			return g;
		}

		static GameObject Proto(GameObject g) { return Kit.Prototype(g); }

		static GameObject PieceProto(string name, params string[] clips)
		{
			GameObject g = Kit.Obj(name);
			Kit.Add<MeshRenderer>(g);
			Kit.Add<AudioSource>(g);
			Kit.Add<tk2dAnimatedSprite>(g, a => a.anim = Library(clips));
			Kit.Add<piece>(g);
			return Proto(g);
		}

		static GameObject Board(string name, params string[] children)
		{
			GameObject g = Kit.Obj(name);
			foreach (string c in children) {
				GameObject t = Text(c, g);
			}
			return Proto(g);
		}

		public static void Build()
		{
			Kit.Camera(2.4f, 0, 1);
			string[] pieceClips = { "Idle", "Still", "Cry", "Move", "Sleep", "Wave" };
			GameObject main = Kit.Obj("GameLogic");
			Kit.Add<LevelData>(main, d => {
				d.prototypes = new GameObject[5];
				for (int i = 0; i < 5; i++) d.prototypes[i] = PieceProto("star" + i, pieceClips);
				d.stonePrototype = PieceProto("stone");
				d.specialItemPrototype = PieceProto("special", "Question", "Rotate", "GravityBall", "Hammer", "TimePlus", "ColorShuffle");
				d.cloudPrototype = PieceProto("cloud");
			});
			Kit.Add<ScoreManager>(main);
			Kit.Add<ProcessQSequential>(main);
			Kit.Add<ProcessQParallel>(main);
			Kit.Add<ConstellationLevelManager>(main, m => m.m_levels = Levels.BuiltIn());
			Kit.Add<ConstellationTrackerEx>(main, t => { t.lineProto = Proto(Sprite("line")); t.vertexProto = Proto(Sprite("vertex")); });

			// HUD
			GameObject hud = Kit.Obj("HUD");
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
			HUDControl hudc = Kit.Add<HUDControl>(hud, h => {
				h.musicVisualizerPanel = Kit.Obj("MusicPanel", hud);
				GameObject constGui = Kit.Obj("ConstGUI", hud);
				h.ConstellationGUIObj = constGui;
				h.drawCountTxt = Kit.Add<UILabel>(Kit.Obj("DrawCount", constGui));
				h.eraseCountTxt = Kit.Add<UILabel>(Kit.Obj("EraseCount", constGui));
				h.YNCButtons = new GameObject[0];
				h.ThumbnailObjs = new GameObject[] { Kit.Obj("Thumb", hud) };
				h.HudBottomObj = bottom;
				h.timeBarObj = timeBar;
				h.score1PObj = Text("Score", hud);
				h.levelObj = levelObj;
				h.starPowerObj = starPower;
				h.dayValueObj = Text("Day", hud);
				h.RootTimeObj = timeRoot;
				h.RootZodiacCalObj = Kit.Obj("Zodiac", hud);
				h.ZodiacSigns = new GameObject[0];
			});

			GameObject bg = Sprite("Background");
			BackgroundControl bgc = Kit.Add<BackgroundControl>(bg, b => {
				b.m_grass = Kit.Obj("grass", bg); b.m_stars = new GameObject[0]; b.m_clouds = new GameObject[0]; b.m_halos = new GameObject[0];
				b.m_starfield = Kit.Obj("starfield", bg); b.m_shootingStarField = Kit.Obj("shootingstars", bg);
			});
			GameObject sun = Kit.Obj("TheSun");
			Kit.Add<tk2dAnimatedSprite>(sun);
			TheSun theSun = Kit.Add<TheSun>(sun);

			GameObject dlg = Kit.Obj("GuiDialog");
			GuiDialog guiDialog = Kit.Add<GuiDialog>(dlg, d => {
				GameObject d2 = Kit.Obj("Dialog2");
				Kit.Add<Animation>(d2);
				Text("ResultText", d2);
				foreach (string b in new[] { "Button1", "Button2" }) {
					GameObject btn = Kit.Obj(b, d2);
					Kit.Add<tk2dButton>(btn);
					Text("ButtonText", btn);
				}
				d.DlgBox2Btn = Proto(d2);
			});

			GameObject sfx = Kit.Obj("SFXManager");
			for (int i = 0; i < 27; i++) Kit.Add<AudioSource>(sfx, a => a.clip = Kit.Clip("note" + (i % 9)));
			Kit.Add<SFXManager>(sfx, s => s.m_chimeclips = new AudioClip[0]);

			GameObject mv = Kit.Obj("MusicVisualizer");
			MusicVisualizer musicVis = Kit.Add<MusicVisualizer>(mv, m => {
				m.m_musicVisualPanel = Kit.Obj("MusicNotes", mv);
				GameObject note = Kit.Obj("note"); Kit.Add<UISlicedSprite>(note); m.musicnoteProto = Proto(note);
				m.m_colorSamples = new[] { Color.white, Color.red };
			});
			Kit.Add<AccelUtility>(Kit.Obj("Accel"));

			// anims
			Kit.Add<AnimCountDown>(main, a => a.countdownTextProtoType = Proto(Text("countdown", null, 0, 0, "Ready")));
			Kit.Add<AnimScorePlus>(main, a => a.scorePlusText = Text("ScorePlus", null));
			Kit.Add<AnimCombo>(main, a => a.comboText = Text("Combo", null));
			Kit.Add<AnimMagicEffect>(main, a => { GameObject m = Kit.Obj("magic"); Kit.Add<ParticleSystem>(m); a.magicEffectPrototype = Proto(m); });
			Kit.Add<AnimMusic>(main, a => {
				GameObject n = Sprite("musicnote"); Kit.Add<MusicNoteAnimation>(n); Sprite("glow", n); a.musicNoteProto = Proto(n);
			});
			Kit.Add<AnimPass>(main, a => { a.passTextProto = Proto(Text("pass", null)); a.starObjProto = Proto(Sprite("passstar")); a.starpos = Kit.Obj("starpos").transform; });
			Kit.Add<AnimPixieDust>(main, a => { GameObject p = Kit.Obj("pixie"); Kit.Add<Animation>(p); Kit.Add<ParticleSystem>(Kit.Obj("dust", p)); a.m_pixieDustEffect = p; });
			Kit.Add<AnimTimeUp>(main, a => a.textProto = Proto(Text("timeup", null)));
			Kit.Add<AnimStatBoard>(main, a => a.statBoardProto = Board("statboard", "Combo", "Combo Value", "MaxCombo", "MaxCombo Value", "Stars Saved", "Stars Saved Value",
				"Stars Lost", "Stars Lost Value", "Completion", "Completion Value", "LongestTunes", "LongestTunes Value", "Cloud", "Cloud Value", "Stone", "Stone Value", "Score", "Score Value", "Continue"));
			Kit.Add<AnimLightning>(main, a => { a.lightningProtoH = Proto(Sprite("lightH")); a.lightningProtoV = Proto(Sprite("lightV")); });
			Kit.Add<AnimGravityBall>(main, a => { a.gravityBallProto = Proto(Sprite("gball")); a.gravityTimeProto = Proto(Text("gtime", null)); a.iphoneIconProto = Proto(Sprite("iphone")); });
			Kit.Add<AnimHammer>(main, a => { GameObject h = Kit.Obj("hammer"); Kit.Add<MeshRenderer>(h); Kit.Add<tk2dAnimatedSprite>(h); a.m_HammerProto = Proto(h); });
			Kit.Add<AnimTImePlus>(main, a => { GameObject g = Kit.Obj("glow"); Kit.Add<ParticleRenderer>(g); a.glowingEffect = g; a.timeBarIn = timeBar; });
			Kit.Add<AnimColorShuffle>(main, a => a.iconProto = Proto(Sprite("shuffleicon")));
			Kit.Add<AnimCloudFade>(main, a => a.cloudFadeProto = Proto(Sprite("cloudfade")));
			Kit.Add<AnimInkBlot>(main, a => a.m_inkBlotProto = Proto(Sprite("inkblot")));
			Kit.Add<SpecialItemPicker>(main, a => { GameObject p = Kit.Obj("picker"); GameObject c = Kit.Obj("item", p); Kit.Add<tk2dAnimatedSprite>(c); a.pickerPrototype = Proto(p); });
			Kit.Add<AnimMenuShow>(main, a => a.loadingSprite = Kit.Obj("loadingsprite"));
			Kit.Add<AnimConstLevelComplete>(main, a => {
				a.dummyCollider = Kit.Obj("dummycollider");
				GameObject pcl = Kit.Obj("levelcomp"); Kit.Add<AudioSource>(pcl); a.LevelCompParticle = Kit.Add<ParticleSystem>(pcl);
				a.solvedLabel = Kit.Obj("solved"); Kit.Add<UILabel>(a.solvedLabel); Kit.Add<TweenColor>(a.solvedLabel);
			});
			Kit.Add<AnimConstStateChange>(main, a => {
				a.BgBtns = new GameObject[3];
				for (int i = 0; i < 3; i++) { a.BgBtns[i] = Kit.Obj("modebtn" + i); Kit.Add<TweenColor>(a.BgBtns[i]); }
			});
			Kit.Add<AnimStatBoard2>(main, a => {
				GameObject b = Board("statboard2", "Title", "Time", "Time Value", "Erase", "Erase Value", "Draw", "Draw Value", "Score", "Continue");
				GameObject ls = Kit.Obj("littlestars", b);
				for (int i = 1; i <= 5; i++) Sprite("littlestar" + i, ls);
				a.statBoardProto = b;
			});
			GameObject thumb = Kit.Obj("ThumbGen");
			ConstellationThumbGenerator thumbGen = Kit.Add<ConstellationThumbGenerator>(thumb, t => {
				t.parentGUI = Kit.Obj("ThumbPanel", thumb);
				GameObject v = Kit.Obj("thumbstar"); Kit.Add<UISprite>(v); t.starVertexProto = Proto(v);
				GameObject l = Kit.Obj("thumbline"); Kit.Add<UISprite>(l); t.lineProto = Proto(l);
			});
			Kit.Add<AnimLiveTutorial>(main, a => {
				a.panelObject = Kit.Obj("TutorialPanel"); a.backdropProto = Proto(Sprite("backdrop")); a.titleProto = Proto(Sprite("tuttitle"));
				a.slidesProtoArcade = new[] { Proto(Sprite("slideA1")), Proto(Sprite("slideA2")) };
				a.slidesProtoClassic = new GameObject[0]; a.slidesProtoInfiniMusic = new GameObject[0]; a.slidesProtoConst = new GameObject[0];
			});
			GameObject menu = Kit.Obj("InGameMenu");
			Kit.Add<TweenPosition>(menu);

			Kit.Add<LevelLogic>(main, l => {
				l.hudControl = hudc; l.backgroundControl = bgc; l.guiDialog = guiDialog; l.theSun = theSun; l.musicVisualizer = musicVis;
				l.inGameMenu = menu; l.thumbGenerator = thumbGen;
			});
			BuildShareMenu(main);
		}

		// The share menu, with its screenshot loader and the Facebook and Twitter buttons (GameScene.Share.cs).
		static partial void BuildShareMenu(GameObject main);
	}
}

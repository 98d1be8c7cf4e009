// Scene "options1": the options screen. OptionsController with its music, vibrate, difficulty and speed
// buttons (tk2dButton, ButtonStateChanger), the left texts and the back button; below it the settings
// panel of NGUI controls (toggles, lists, sliders, mute), which slides in from the "settings" button and
// is left through "done", saving the settings.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class OptionsScene
	{
		public static void Build()
		{
			// Every tk2d button in this scene targets the Options object, so OptionsController
			// receives each handle... message.
			Kit.Camera(2.4f, 0, 1);
			GameObject options = Kit.Obj("Options");
			OptionsController controller = Kit.Add<OptionsController>(options);
			// The music note is built, given a sprite and made a prototype for the controller to
			// copy.
			controller.musicNoteProto = Kit.Obj("musicnote");
			Kit.Add<tk2dSprite>(controller.musicNoteProto);
			Kit.Prototype(controller.musicNoteProto);
			// Order: music, vibrate, difficulty, speed. Each text sits 0.4 above its control row:
			// difficulty text 2.0 over buttons at 1.6, speed 1.2 over 0.8.
			controller.leftTexts = new GameObject[] {
				Kit.Text("musictext", options, -0.8f, 2.8f, "Music"),
				Kit.Text("vibratetext", options, -0.8f, 2.4f, "Vibrate"),
				Kit.Text("difficultytext", options, -0.8f, 2.0f, "Difficulty"),
				Kit.Text("speedtext", options, -0.8f, 1.2f, "Speed")
			};
			// The sprite names come from the button's name, so music uses music_on and music_off.
			controller.musicButton = StateButton("music", options, 0.8f, 2.8f, options, "handleMusicButtonPress");
			controller.vibrateButton = StateButton("vibrate", options, 0.8f, 2.4f, options, "handleVibrateButtonPress");
			controller.difficulty = Kit.Obj("difficulty", options, 0, 1.6f);
			// Easy, medium and hard sit at local x -0.8, 0 and 0.8 under the difficulty group and
			// send handleDifficulty1 to handleDifficulty3.
			controller.difficultyButtons = new GameObject[] {
				StateButton("easy", controller.difficulty, -0.8f, 0, options, "handleDifficulty1"),
				StateButton("medium", controller.difficulty, 0, 0, options, "handleDifficulty2"),
				StateButton("hard", controller.difficulty, 0.8f, 0, options, "handleDifficulty3")
			};
			controller.speed = Kit.Obj("speed", options, 0, 0.8f);
			// Slow and fast sit at local x -0.4 and 0.4 and send handleSpeed1 and handleSpeed2.
			controller.speedButtons = new GameObject[] {
				StateButton("slow", controller.speed, -0.4f, 0, options, "handleSpeed1"),
				StateButton("fast", controller.speed, 0.4f, 0, options, "handleSpeed2")
			};
			controller.backButton = Kit.Obj("back", options, -1.0f, -1.0f);
			Kit.Add<tk2dSprite>(controller.backButton);
			Kit.Add<tk2dButton>(controller.backButton, b => {
				b.targetObject = options;
				b.messageName = "handleBackToMenu";
			});
			// The music button is passed so the NGUI MusicControler below can be given it.
			BuildSettings(options, controller.musicButton);
		}

		// The NGUI settings controls, each wired the way its controller's Start registers it.
		static void BuildSettings(GameObject options, GameObject musicButton)
		{
			// The panel starts at (0, -4), the same point as its tween's from, so it stays below
			// the view until the tween moves it to (0, -0.4).
			GameObject settings = Kit.Obj("Settings", null, 0, -4);
			Kit.Add<UIPanel>(settings);
			Kit.Add<TweenPosition>(settings, t => {
				t.from = new Vector3(0, -4, 0);
				t.to = new Vector3(0, -0.4f, 0);
				t.duration = 0.5f;
				// Disabled, so the tween does not play when the scene starts, only when the button
				// plays it.
				t.enabled = false;
			});
			// The settings button hangs on the Options object at (1, -1); UIButtonTween plays the
			// settings panel's tween.
			GameObject open = Kit.Obj("settings", options, 1.0f, -1.0f);
			Kit.Add<UIButtonTween>(open, t => t.tweenTarget = settings);
			Kit.Add<UIButtonTweenSwitcher>(open, s => s.TweenTargets = new GameObject[] { settings });

			GameObject master = Kit.Obj("SettingsMaster", settings);
			// The tutorial toggle sends ToggleTutorial to SettingsMaster, which is created before
			// it.
			GameObject tutorial = ClickButton("tutorialtoggle", settings, -0.8f, 1.2f, master, "ToggleTutorial");
			Kit.Add<UILabel>(Kit.Obj("Label", tutorial));
			Kit.Add<UIButtonBgChanger>(tutorial, c => c.stateStrings = new string[] { "on", "off" });
			GameObject vibration = ClickButton("vibratetoggle", settings, 0.8f, 1.2f, master, "ToggleVibration");
			Kit.Add<UIButtonSprChanger>(vibration, c => {
				c.StateSprite = Kit.Add<UISprite>(Kit.Obj("Sprite", vibration));
				c.SpriteNames = new string[] { "vibrate_on", "vibrate_off" };
			});
			GameObject difficultyList = List("difficultylist", settings, -0.8f, 0.8f, "easy", "medium", "hard");
			GameObject speedList = List("speedlist", settings, 0.8f, 0.8f, "slow", "fast");
			// Each receiver gets the message name that sets its state; the two lists also get the
			// message name that registers for their selection changes. The speed list is wired
			// through the animation fields.
			Kit.Add<GameSettingMasterController>(master, c => {
				c.tutorialReceiver = tutorial;
				c.tutorialSetMessageName = "SetBoolState";
				c.vibrationReceiver = vibration;
				c.vibrationSetMessageName = "SetBoolState";
				c.difficultyReceiver = difficultyList;
				c.difficultySetMessageName = "SetListSelection";
				c.difficultyRegCallBackEvent = "RegisterSelectionChangeEvent";
				c.animationReceiver = speedList;
				c.animationSetMessageName = "SetListSelection";
				c.animationRegCallBackEvent = "RegisterSelectionChangeEvent";
			});

			GameObject music = Kit.Obj("Music", settings);
			// One array for both uses: the AudioSource starts with the first clip, and
			// MusicControler gets the same two clips, matching the track list's items "1" and "2".
			AudioClip[] tracks = { Kit.Clip("music1"), Kit.Clip("music2") };
			Kit.Add<AudioSource>(music, a => {
				a.clip = tracks[0];
				a.loop = true;
			});
			// Mute sends ToggleMute to the Music object, where the MusicControler is.
			GameObject mute = ClickButton("mute", settings, -0.8f, 0.4f, music, "ToggleMute");
			Kit.Add<UIButtonSprChanger>(mute, c => {
				c.StateSprite = Kit.Add<UISprite>(Kit.Obj("Sprite", mute));
				c.SpriteNames = new string[] { "music_on", "music_off" };
			});
			GameObject trackList = List("tracks", settings, 0.8f, 0.4f, "1", "2");
			GameObject musicVolume = Slider("musicvolume", settings, 0, 0);
			MusicControler musicControler = Kit.Add<MusicControler>(music, c => {
				c.muteReceiver = mute;
				c.muteMessageName = "SetBoolState";
				c.volumeReceiver = musicVolume;
				c.volumeMessageName = "SetSliderValue";
				c.volumeReceiverRegisterCallbackMessageName = "RegisterValueChangeEvent";
				c.musicButton = musicButton;
				c.musicLists = tracks;
			});
			// NGUI's popup list sends functionName to eventReceiver when its selection changes, so
			// picking a track calls OnChangeMusic on Music.
			trackList.GetComponent<UIPopupList>().eventReceiver = music;
			trackList.GetComponent<UIPopupList>().functionName = "OnChangeMusic";

			GameObject melodySet = List("melodyset", settings, 0, -0.8f, "1", "2");
			Kit.Add<MelodySetController>(Kit.Obj("Melody", settings), c => {
				c.musController = musicControler;
				c.ListObj = melodySet;
				c.ListSetValueFunc = "SetListSelection";
				c.ListRegCallbackFunc = "RegisterSelectionChangeEvent";
				// musicMapping and soundMapping hold two entries each, as many as the melody list
				// has items, in opposite orders; animSpeedMapping is empty.
				c.musicMapping = new int[] { 0, 1 };
				c.soundMapping = new int[] { 1, 0 };
				c.animSpeedMapping = new int[0];
			});

			// With no target, ClickButton wires done to send OnChangeLevel to itself, which the
			// ButtonNavigater added next handles, with SaveSettings on.
			GameObject done = ClickButton("done", settings, 0, -1.2f, null, null);
			Kit.Add<ButtonNavigater>(done, n => n.SaveSettings = true);
			GameObject sound = Slider("soundvolume", settings, 0, -0.4f);
			Kit.Add<AudioMasterController>(Kit.Obj("Audio", settings), c => {
				// Four buttons, each given an AudioSource by ClickButton.
				c.audioSrcObjects = new GameObject[] { tutorial, vibration, mute, done };
				c.volumeReceiver = sound;
				c.volumeMessageName = "SetSliderValue";
				c.volumeReceiverRegisterCallbackMessageName = "RegisterValueChangeEvent";
			});
		}

		// A tk2d button whose on/off state ButtonStateChanger shows, with its caption in the child "text".
		static GameObject StateButton(string name, GameObject parent, float x, float y, GameObject target, string message)
		{
			GameObject g = Kit.Obj(name, parent, x, y);
			Kit.Add<tk2dSprite>(g);
			Kit.Add<tk2dButton>(g, b => {
				b.targetObject = target;
				b.messageName = message;
			});
			// The caption child is named text and starts empty.
			Kit.Text("text", g, 0, 0, "");
			Kit.Add<ButtonStateChanger>(g, s => {
				s.buttonSpriteNameOn = name + "_on";
				s.buttonSpriteNameOff = name + "_off";
				s.bChangeTextOnOff = true;
			});
			return g;
		}

		// An NGUI button: a click sends message to target (with a target), or OnChangeLevel to its
		// ButtonNavigater (without), and plays its click sound through AudioPlayUtil.
		static GameObject ClickButton(string name, GameObject parent, float x, float y, GameObject target, string message)
		{
			GameObject g = Kit.Obj(name, parent, x, y);
			Kit.Add<UISprite>(g);
			Kit.Add<UIButtonMessage>(g, m => {
				// Unity's Object bool test fails for a null target, so a button without one
				// messages itself.
				m.target = target ? target : g;
				m.functionName = target ? message : "OnChangeLevel";
			});
			Kit.Add<AudioSource>(g, a => a.clip = Kit.Clip("click"));
			Kit.Add<AudioPlayUtil>(g);
			// A second UIButtonMessage on the same object, so one click both acts and plays the
			// click through AudioPlayUtil.
			Kit.Add<UIButtonMessage>(g, m => {
				m.target = g;
				m.functionName = "PlayAudio";
			});
			return g;
		}

		static GameObject List(string name, GameObject parent, float x, float y, params string[] items)
		{
			GameObject g = Kit.Obj(name, parent, x, y);
			Kit.Add<UIPopupList>(g, l => {
				// The params array is copied into the List that UIPopupList holds.
				l.items = new List<string>(items);
				// The Label child shows the current selection.
				l.textLabel = Kit.Add<UILabel>(Kit.Obj("Label", g));
			});
			Kit.Add<UIPopListProxy>(g);
			return g;
		}

		static GameObject Slider(string name, GameObject parent, float x, float y)
		{
			GameObject g = Kit.Obj(name, parent, x, y);
			Kit.Add<UISlider>(g);
			Kit.Add<UISliderValueSetter>(g);
			return g;
		}
	}
}

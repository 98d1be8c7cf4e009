// Scene building: objects are made inactive, given their components and fields, and activated together
// when the scene is done, so that Awake and Start see their fields set, as in a loaded Unity scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static class Kit
	{
		static readonly List<GameObject> s_made = new List<GameObject>();
		static readonly HashSet<GameObject> s_inactive = new HashSet<GameObject>();

		public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject g = new GameObject(name);
			g.SetActive(false);
			if (parent) g.transform.parent = parent.transform;
			g.transform.localPosition = new Vector3(x, y, z);
			s_made.Add(g);
			return g;
		}

		public static T Add<T>(GameObject g, Action<T> setup = null) where T : Component
		{
			T c = g.AddComponent<T>();
			if (setup != null) setup(c);
			return c;
		}

		// A text: a tk2dTextMesh with its renderer.
		public static GameObject Text(string name, GameObject parent, float x = 0, float y = 0, string text = "")
		{
			GameObject g = Obj(name, parent, x, y);
			Add<MeshRenderer>(g);
			Add<tk2dTextMesh>(g, t => t.text = text);
			return g;
		}

		// A sprite: a tk2dSprite with its renderer.
		public static GameObject Sprite(string name, GameObject parent, float x = 0, float y = 0)
		{
			GameObject g = Obj(name, parent, x, y);
			Add<MeshRenderer>(g);
			Add<tk2dSprite>(g);
			return g;
		}

		// The object stays inactive when the scene starts.
		public static GameObject Inactive(GameObject g) { s_inactive.Add(g); return g; }

		// The object is a prototype: it runs nothing, and the game copies it with Instantiate.
		public static GameObject Prototype(GameObject g) { return EngineHost.Prefab(g); }

		public static Camera Camera(float orthographicSize, float x, float y)
		{
			GameObject g = Obj("Main Camera", null, x, y, -10);
			g.tag = "MainCamera";
			return Add<Camera>(g, c => c.orthographicSize = orthographicSize);
		}

		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

		// The controllers that apply the stored sound settings from a scene's start, with no control on screen, as
		// the options scene wires them: music on/off and volume on the scene's tracks, the melody set, and the sound
		// volume on the listed objects' audio sources, NGUI and SFXManager.
		public static void SoundSettings(params GameObject[] audioSources)
		{
			GameObject music = Obj("Music");
			AudioClip[] tracks = { Clip("music1"), Clip("music2") };
			Add<AudioSource>(music, a => {
				a.clip = tracks[0];
				a.loop = true;
			});
			MusicControler musicControler = Add<MusicControler>(music, c => c.musicLists = tracks);
			Add<MelodySetController>(Obj("Melody"), c => {
				c.musController = musicControler;
				c.musicMapping = new int[] { 0, 1 };
				c.soundMapping = new int[] { 1, 0 };
				c.animSpeedMapping = new int[0];
			});
			Add<AudioMasterController>(Obj("Audio"), c => c.audioSrcObjects = audioSources);
		}

		// Activates the scene's objects, parents before children.
		public static void Finish()
		{
			foreach (GameObject g in s_made)
				if (g && !s_inactive.Contains(g)) g.SetActive(true);
			s_made.Clear();
			s_inactive.Clear();
		}
	}
}

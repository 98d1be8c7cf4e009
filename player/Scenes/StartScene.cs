// Scene "start": the title screen. StartScreenControl plays the intro and, on a tap, loads "loading0".
using UnityEngine;

namespace Player
{
	public static class StartScene
	{
		public static void Build()
		{
			Kit.Camera(2.4f, 0, 1);
			GameObject title = Kit.Obj("StartScreen");
			Kit.Add<AudioSource>(title, a => a.clip = Kit.Clip("start"));
			Kit.Add<StartScreenControl>(title, c => {
				c.cloud = Kit.Obj("cloud", title, 0, 2.5f);
				c.startText = Kit.Obj("starttext", title, 0, -0.5f);
				Kit.Add<tk2dTextMesh>(c.startText, t => t.text = "Tap to start");
				// The orange star sits at z -2, ahead of the other title objects at z 0.
				c.orangeStar = Kit.Obj("orangestar", title, 0.6f, 0.84f, -2);
				Kit.Add<tk2dSprite>(c.orangeStar);
				c.stars = new GameObject[5];
				for (int i = 0; i < c.stars.Length; i++) {
					// Five stars spaced 0.6 apart: x from -1.2 to 1.2 at y 1.9.
					c.stars[i] = Kit.Obj("star" + i, title, -1.2f + i * 0.6f, 1.9f);
					Kit.Add<MeshRenderer>(c.stars[i]);
					Kit.Add<AudioSource>(c.stars[i], a => a.clip = Kit.Clip("note" + i));
					Kit.Add<tk2dAnimatedSprite>(c.stars[i]);
					// The index gives both the clip, note0 to note4, and the piece type, 0 to 4,
					// which are the five star colours blue to pink.
					Kit.Add<piece>(c.stars[i], p => p.type = (ItemType)i);
				}
				c.magicProto = Kit.Obj("magic");
				Kit.Add<ParticleSystem>(c.magicProto);
				// The magic particle object is made a prototype for copies.
				Kit.Prototype(c.magicProto);
			});
		}
	}
}

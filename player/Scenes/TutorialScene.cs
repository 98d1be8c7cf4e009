// Scene "tutorial": the tutorial pages. SlideControl lays out its slides, makes a dot per slide from the
// indicator prototype (clips "on" and "off") and the two arrow buttons from their prototypes, and moves a
// page on a swipe or an arrow; TutoMenuControl's back button leaves to the main menu.
using UnityEngine;

namespace Player
{
	public static class TutorialScene
	{
		public static void Build()
		{
			// The view is one slide wide (SlideControl's width 1.48).
			Kit.Camera(1.11f, 0, 1);
			GameObject pager = Kit.Obj("Slides");
			Kit.Add<SlideControl>(pager, c => {
				c.slides = new GameObject[5];
				for (int i = 0; i < c.slides.Length; i++) {
					c.slides[i] = Kit.Obj("slide" + (i + 1), pager);
					Kit.Add<tk2dSprite>(c.slides[i]);
				}
				c.indicatorProto = Kit.Obj("indicator");
				Kit.Add<tk2dAnimatedSprite>(c.indicatorProto, s => s.anim = new tk2dSpriteAnimation {
					clips = new tk2dSpriteAnimationClip[] { Clip("off", 0), Clip("on", 1) }
				});
				Kit.Prototype(c.indicatorProto);
				c.leftbuttonProto = Arrow("leftarrow");
				c.rightbuttonProto = Arrow("rightarrow");
			});
			GameObject menu = Kit.Obj("TutoMenu");
			Kit.Add<TutoMenuControl>(menu, c => {
				c.btn = Kit.Obj("back", menu, -0.6f, 2.0f, -2);
				Kit.Add<tk2dSprite>(c.btn);
				Kit.Add<tk2dButton>(c.btn, b => {
					b.targetObject = menu;
					b.messageName = "BackToMainMenu";
				});
			});
		}

		static tk2dSpriteAnimationClip Clip(string name, int spriteId)
		{
			return new tk2dSpriteAnimationClip {
				name = name,
				frames = new tk2dSpriteAnimationFrame[] { new tk2dSpriteAnimationFrame { spriteId = spriteId } }
			};
		}

		static GameObject Arrow(string name)
		{
			GameObject g = Kit.Obj(name);
			Kit.Add<tk2dSprite>(g);
			Kit.Add<tk2dButton>(g);
			return Kit.Prototype(g);
		}
	}
}

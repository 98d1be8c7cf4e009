// Stand-in for the 2D Toolkit sprite animation: a library of named clips (tk2dSpriteAnimation), each a
// list of frames shown at fps frames a second of game time, looping or once; tk2dAnimatedSprite plays
// a clip, shows each frame's sprite and calls animationEventDelegate on the frames marked as events.
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public int spriteId;
	public bool triggerEvent;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : Object
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	// -1 for a name that is not in the library.
	public int GetClipIdByName(string name)
	{
		for (int i = 0; i < clips.Length; i++)
			if (clips[i].name == name)
				return i;
		return -1;
	}
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);

	public tk2dSpriteAnimation anim;
	public int clipId = 0;
	public bool playAutomatically = false;
	public AnimationEventDelegate animationEventDelegate;

	tk2dSpriteAnimationClip m_clip;
	float m_clipTime;
	int m_frame;
	bool m_playing;

	void Start()
	{
		if (playAutomatically)
			Play(clipId);
	}

	public int GetClipIdByName(string name)
	{
		return anim ? anim.GetClipIdByName(name) : -1;
	}

	public void Play()
	{
		Play(clipId);
	}

	public void Play(string name)
	{
		Play(GetClipIdByName(name));
	}

	// Starts the clip from its first frame; an id outside the library stops the sprite.
	public void Play(int id)
	{
		clipId = id;
		m_playing = anim && id >= 0 && id < anim.clips.Length;
		if (!m_playing)
			return;
		m_clip = anim.clips[id];
		m_clipTime = 0f;
		m_frame = -1;
		showFrame(0);
	}

	void Update()
	{
		if (!m_playing)
			return;
		m_clipTime += Time.deltaTime * m_clip.fps;
		int frame = (int)m_clipTime;
		if (m_clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && frame >= m_clip.frames.Length)
		{
			frame = m_clip.frames.Length - 1;
			m_playing = false;
		}
		// Every frame passed since the last shown one counts, so no event is skipped.
		while (m_frame < frame)
			showFrame(m_frame + 1);
	}

	// frame counts on past the end of a looping clip.
	void showFrame(int frame)
	{
		m_frame = frame;
		int index = frame % m_clip.frames.Length;
		tk2dSpriteAnimationFrame data = m_clip.frames[index];
		spriteId = data.spriteId;
		if (data.triggerEvent && animationEventDelegate != null)
			animationEventDelegate(this, m_clip, data, index);
	}
}

/*
 * Board and menu effects, each a coroutine subclass of AsyncAnim whose AnimRoutine receives a
 * callback and a CBContext carrying board data, targets, grid coordinates, positions or extra
 * parameters. Most routines change the board through ctxt.data or spawn prefabs animated with
 * iTween and AlphaAnimator, wait through yields, and then pass the same context to the callback
 * when it is not null, so the caller can chain the next step. The two falling routines share the
 * static piece.readycount: they zero it, start piece movement, and poll until it is zero again or
 * one second passes. Several classes keep pools or caches on the instance across runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimHidePiecesGeneric : AsyncAnim
{
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		// A non-empty targets array takes precedence, and target is used only when targets is null
		// or empty; if both are absent nothing is hidden, but the callback still runs after one
		// frame.
		if (ctxt.targets != null && ctxt.targets.Length > 0)
		{
			foreach (GameObject obj in ctxt.targets)
			{
				ctxt.data.hidePiece(obj);
			}
		} else
		if (null != ctxt.target)
		{
			ctxt.data.hidePiece(ctxt.target);			
		}
		
		// The callback runs one frame after the hide rather than in the frame the routine was
		// started.
		yield return 0;

		if (cb != null)
		{
			cb(ctxt);
		}
	}
}

public class AnimHidePiecesGoldStar : AsyncAnim
{
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		// The group returned for the tapped cell (ctxt.x, ctxt.y) is erased in one batch through
		// hidePieces.
		ArrayList eraseQ = ctxt.data.getConnectedPiecesGoldenStar(ctxt.x, ctxt.y);
		ctxt.data.hidePieces(eraseQ);

		yield return 0;

		if (cb != null)
		{
			cb(ctxt);
		}
	}
}

public class AnimHidePiecesNormal : AsyncAnim
{
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		ArrayList sfxidx = new ArrayList();		
		// Column indices of the connected pieces are gathered without duplicates; for example,
		// pieces in columns 2, 2 and 3 give [2, 3].
		ArrayList eraseQ = ctxt.data.getConnectedPiecesNormal(ctxt.x, ctxt.y);
		foreach (GameObject obj in eraseQ)
		{
			int x = obj.GetComponent<piece>().x;
			if (!sfxidx.Contains(x))
				sfxidx.Add(x);				
		}

		Logger.Log("whowho?");
	
		ctxt.data.hidePieces(eraseQ);

		yield return 0;

		if (cb != null)
		{
			cb(ctxt);
		}
	}
}

public class AnimInitFalling : AsyncAnim
{
	private const float TIMEOUT = 1f;
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		//initiate fall
		piece.readycount = 0;
		
		int j;
		int i;
		// Rows are started one per frame, beginning with row 0: every column of row j is sent to
		// its destination without bounce and then the routine yields, so launching a board of
		// MAX_Y rows takes MAX_Y frames.
		for (j = 0; j < GameDefines.MAX_Y; j++)
		{
            for (i = 0; i < GameDefines.MAX_X; i++)
            {
                ctxt.data.m_pieces[i, j].moveToDestinatedPlaceNoBounce();
            }
			yield return 0;
		}
        float waittime = 0;
        // The wait ends when piece.readycount is back to zero or after TIMEOUT (1 s, about ten 0.1
        // s polls); on timeout the counter is forced to zero so the next fall starts from a clean
        // count.
        while (piece.readycount != 0 && waittime < TIMEOUT)
        {
            waittime += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        if (piece.readycount != 0)
            piece.readycount = 0;

		if (cb != null)
		{
			cb(ctxt);
		}
	}
}

public class AnimInkBlot : AsyncAnim
{
	public GameObject m_inkBlotProto;
	public AudioClip m_bubblePopSound;
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
	    // The blot spawns at a fixed point in front of the board (z -1) and grows from a tenth of
	    // its prefab scale with an elastic ease over 0.8 s.
	    GameObject inkBlot = (GameObject) Instantiate(m_inkBlotProto,new Vector3(0f,1f,-1f),Quaternion.identity);
	    iTween.ScaleFrom(inkBlot, iTween.Hash("scale", new Vector3(0.1f,0.1f,0.1f), "time", 0.8f,  "easetype", iTween.EaseType.easeOutElastic));

        NGUITools.PlaySound(m_bubblePopSound);

        // The whole run takes about 5.8 s: 1 s before fading, then a 4.8 s fade. The blot is
        // destroyed only after the fade, and only then does the callback fire.
        yield return new WaitForSeconds(1f);
        AlphaAnimator.getAnimatorComponent(inkBlot).fadeOut(4.8f);
	    yield return new WaitForSeconds(4.8f);
	    Destroy(inkBlot);

        if (cb != null)
        {
            cb(ctxt);
        }
	}
}

public class AnimLightning : AsyncAnim
{
	public AudioClip electricSound;
	public GameObject lightningProtoH;
	public GameObject lightningProtoV;
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
        if (GameSettings.GetEnableVibrate())
        {
            Handheld.Vibrate();
        }
        int hitx = ctxt.x;
		int hity = ctxt.y;
		
		// The target's world x and y place the two beams. The horizontal prefab sits at x 0 on the
		// target's y. The vertical prefab is rotated 90 degrees about z at the target's x with a
		// fixed y of 0.938. Both are at z -2.
		float hpos = ctxt.target.transform.position.x;
		float vpos = ctxt.target.transform.position.y;
		GameObject lightningH = (GameObject)Instantiate(lightningProtoH, new Vector3(0, vpos, -2), Quaternion.identity);
		GameObject lightningV = (GameObject)Instantiate(lightningProtoV, new Vector3(hpos, 0.938f, -2), Quaternion.AngleAxis(90, new Vector3(0, 0, 1)));

        // When CameraAdapt asks for it, the vertical beam is enlarged by 18% in x and y, and z is
        // left unchanged.
        if (CameraAdapt.NeedAdapt())
        {
            lightningV.transform.localScale = new Vector3(lightningV.transform.localScale.x * 1.18f, lightningV.transform.localScale.y * 1.18f, lightningV.transform.localScale.z);
        }
		
		NGUITools.PlaySound(electricSound);
		yield return new WaitForSeconds(1.2f);
		
		// Unity's Destroy takes effect at the end of the frame, so each renderer is turned off
		// first to remove the beam from view immediately.
		lightningH.renderer.enabled = false;
		Destroy(lightningH);
		
		lightningV.renderer.enabled = false;
		Destroy(lightningV);
		
		if (cb != null)
		{
			cb(ctxt);
		}
	}
}

public class AnimLiveTutorial : AsyncAnim
{
	public GameObject backdropProto;
	public GameObject titleProto;
	public GameObject panelObject;
	public GameObject[] slidesProtoConst;
	public GameObject[] slidesProtoArcade;
	public GameObject[] slidesProtoClassic;
	public GameObject[] slidesProtoInfiniMusic;
	
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		// Timeline: after a 1 s delay the backdrop and title are added under panelObject. The
		// title slides from local x -600 to 0, holds, slides out to 600 and is destroyed 1 s
		// later. The backdrop stays until every slide is done.
		yield return new WaitForSeconds(1f);
		GameObject backdropObj = NGUITools.AddChild(panelObject, backdropProto);
		GameObject titleObj = NGUITools.AddChild(panelObject, titleProto);
		titleObj.transform.localPosition = new Vector3(-600f, 0f, 0f);
		iTween.MoveTo(titleObj, iTween.Hash("x", 0, "time", 0.7, "easetype", iTween.EaseType.easeInOutElastic, "islocal", true));
		
		yield return new WaitForSeconds(1.5f);
		
		iTween.MoveTo(titleObj, iTween.Hash("x", 600, "time", 0.7, "easetype", iTween.EaseType.easeInOutElastic, "islocal", true));
		
		yield return new WaitForSeconds(1f);
		
		Destroy(titleObj);
		
		GameObject[] slidesProto = null;
		// GameMode selects the slide set: 0 arcade, 1 classic, 2 InfiniMusic, 3 the Const set. Any
		// other value is logged and shows no slides, but the backdrop is still removed and the
		// callback still runs.
		switch (ctxt.levelLogic.GameMode)
		{
		case 0:
			slidesProto = slidesProtoArcade;
			break;
			
		case 1:
			slidesProto = slidesProtoClassic;
			break;
			
		case 2:
			slidesProto = slidesProtoInfiniMusic;
			break;
			
		case 3:
			slidesProto = slidesProtoConst;
			break;
			
		default:
			Logger.Log("gamemode error!");
			break;
		}
		
		if (slidesProto != null)
		{
			foreach (GameObject slide in slidesProto)
			{
				GameObject slideObj = NGUITools.AddChild(panelObject, slide);
				// Each slide drops from local y 830 to 0. After 1 s the routine waits frame by
				// frame for a new touch or left mouse press. Presses made while levelLogic reports
				// a menu open do not advance the slide.
				slideObj.transform.localPosition = new Vector3(0f, 830f, 0f);
				iTween.MoveTo(slideObj, iTween.Hash("y", 0, "time", 0.7, "easetype", iTween.EaseType.easeOutBounce, "islocal", true));
				yield return new WaitForSeconds(1f);
				
				bool click = false;
				while (!click)
				{
					yield return 0;
					if (!ctxt.levelLogic.getIsInMenu())
						click = (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) || Input.GetMouseButtonDown(0);
				}
				Destroy(slideObj);
			}
		}
		
		Destroy(backdropObj);
		
		if (cb != null)
		{
			cb(ctxt);
		}
	}
}

public class AnimMagicEffect : AsyncAnim
{
	private const int MAX_EFFECTS = 10;
	private const int skipThreshold = 4;
	
	public GameObject magicEffectPrototype;
	private ArrayList m_effectPool = new ArrayList();
	
	/// <summary>
	/// Trims the pool down to MAX_EFFECTS by destroying the oldest entries first, without checking
	/// whether they are still playing.
	/// </summary>
	public void cleanUp()
	{
		while (m_effectPool.Count > MAX_EFFECTS)
		{
			GameObject obj = (GameObject) m_effectPool[0];
			m_effectPool.RemoveAt(0);
			Destroy(obj);
		}
	}
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		// With more than skipThreshold positions, the first four get effects and after that only
		// even indices do; for example, 8 positions play at indices 0, 1, 2, 3, 4 and 6.
		bool skip = ctxt.positions.Length > skipThreshold;
		int effectIdx = 0;
		int currIdx = 0;
		foreach (Vector3 pos in ctxt.positions)
		{
			if (!skip || (skip && (effectIdx < skipThreshold || effectIdx % 2 == 0)))
			{
				bool found = false;
				// The reuse search starts at currIdx, one past the last reused entry, so a pool
				// entry reused in this call is not revisited. When no idle system is found, a new
				// instance is created and appended, and the pool keeps growing until cleanUp is
				// called.
				for (int i = currIdx; i < m_effectPool.Count; ++i)
				{
					ParticleSystem ps = ((GameObject)m_effectPool[i]).GetComponent<ParticleSystem>();
					if (!ps.IsAlive(true))
					{
						ps.gameObject.transform.position = pos;
						ps.Play();
						currIdx = i + 1;
						found = true;
						break;
					}
				}
				
				if (!found)
				{
					GameObject effect = GameObject.Instantiate(magicEffectPrototype, pos, Quaternion.identity) as GameObject;
					m_effectPool.Add(effect);
				}
			}
			effectIdx ++;
		}
		
		// The callback fires before the routine's only yield, so the caller continues without
		// waiting for the particles.
		if (cb != null)
		{
			cb(ctxt);
		}
		
		yield return 0;
	}
}

public class AnimMelodyComposer : AsyncAnim
{
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		// The "keys" entry of extraParams is cast to ArrayList and played as one batch through the
		// SFXManager singleton.
		ArrayList keys = (ArrayList)ctxt.extraParams["keys"];
		SFXManager.getInstance().PlaySFXBatch(keys);
		yield return 0;
		
		if (cb != null)
		{
			cb(ctxt);
		}	
	}
}

public class AnimMenuShow : AsyncAnim
{
	public AudioClip cameraAudio;
	public GameObject loadingSprite;
	
	private bool bIsScreenLoaded;
	
	private void Start()
	{
	}
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		// MenuLock is held until the tweens are started and one frame has passed. The in-menu flag
		// and current menu are set before the tweens when going forward, and cleared after them
		// when going back.
		ctxt.levelLogic.MenuLock = true;
		GameObject menu = (GameObject) ctxt.extraParams["menu"];
		bool isForward = (bool) ctxt.extraParams["forward"];
		
		
		if (isForward)
		{
			ctxt.levelLogic.setIsInMenu(true);
			ctxt.levelLogic.SetCurrentMenuObj(menu);
		}
		
		// Opening the share menu needs a screenshot first. After the loader's capture is
		// invalidated, if it is not ready a loading sprite is shown and the loader is told to call
		// screenshotLoadComplete on this object. The routine then polls that flag every frame
		// before playing the tweens.
		if (menu.tag == "ShareMenu" && isForward)
		{
			NGUITools.PlaySound(cameraAudio);
			
			ScreenshotLoader loader = (ScreenshotLoader) ctxt.extraParams["screenshotloader"];
			loader.InvalidateScreencap();
			bIsScreenLoaded = loader.IsScreenCapReady();
			if (!bIsScreenLoaded)
			{
				loadingSprite.active = true;
				loader.EventReceiver = gameObject;
				loader.EventFunc = "screenshotLoadComplete";
				loader.CaptureAndDisplayScreenByRegion();
				while (!bIsScreenLoaded)
					yield return 0;
				loadingSprite.active = false;
			}
		}
		
		// Every UITweener on the menu plays forward to show the menu or in reverse to hide it,
		// following the forward flag.
		UITweener[] mTweens = menu.GetComponents<UITweener>();
		foreach (UITweener tween in mTweens)
		{
			tween.Play(isForward);
		}
		
		yield return 0;
		if (!isForward)
		{
			ctxt.levelLogic.setIsInMenu(false);
			ctxt.levelLogic.SetCurrentMenuObj(null);
		}
		ctxt.levelLogic.MenuLock = false;
		
		if (cb != null)
		{
			cb(ctxt);
		}
		yield return 0;
	}
	
	/// <summary>
	/// Called by name by the ScreenshotLoader through EventReceiver and EventFunc; setting the flag
	/// ends the wait loop in AnimRoutine.
	/// </summary>
	private void screenshotLoadComplete()
	{
		bIsScreenLoaded = true;
	}
}

public class AnimMergePieces : AsyncAnim
{
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		// Every target except ctxt.target flies to the target's position, offset 0.1 in z, over
		// 0.6 s; auto animation is switched off on all targets, including the destination.
		Vector3 destPos = ctxt.target.transform.position;
		float duration = 0.6f;
		int totalNumber = ctxt.targets.Length;
		destPos.z += 0.1f;
		foreach (GameObject obj in ctxt.targets)
		{
			obj.GetComponent<piece>().SetAutoAnimationOff();
			if (obj != ctxt.target)
			{
				iTween.MoveTo(obj, iTween.Hash("position", destPos, "time", duration, "easetype", iTween.EaseType.easeOutCirc));				
			}
		}
		
		// With duration 0.6 the timing runs as follows. Movers fade over the second half (0.3 s,
		// starting at 0.3 s). At 0.4 s the destination scales to 2x in x and y and fades over 0.2
		// s. At 0.6 s all targets, the destination included, are hidden on the board.
		yield return new WaitForSeconds(duration / 2);
		
		foreach (GameObject obj in ctxt.targets)
		{
			if (obj != ctxt.target)
			{
				AlphaAnimator.getAnimatorComponent(obj).fadeOut(duration / 2);
			}
		}

		yield return new WaitForSeconds(duration / 2 - 0.2f);
		
		iTween.ScaleTo(ctxt.target, iTween.Hash("scale", new Vector3(2f, 2f, 1f), "time", 0.2f, "easetype", iTween.EaseType.easeOutCirc));
		AlphaAnimator.getAnimatorComponent(ctxt.target).fadeOut(0.2f);
		
		yield return new WaitForSeconds(0.2f);
		
		foreach (GameObject obj in ctxt.targets)
		{
			ctxt.data.hidePiece(obj);
		}


		// With int bounds Random.Range excludes the upper bound, so typeRnd is 1 to 5, one value
		// per case. A hammer is granted only when there is at least one stone and more stones than
		// hammers; for example, 2 stones and 1 hammer give a hammer, but 2 and 2 give a colour
		// shuffle.
		int typeRnd = Random.Range(1, 6);
		ItemType type = ItemType.TimePlusType;
		
		switch(typeRnd)
		{
		case 1:	//Golden Star
			type = ItemType.goldenStarType;
			break;
		case 2:	//Gravity Ball
			type = ItemType.gravityBallType;
			break;
		case 3:	//hammer
			type = ItemType.hammerType;
			if(ctxt.data.checkTypeCount(ItemType.stoneType) < 1 || ctxt.data.checkTypeCount(ItemType.stoneType) <= ctxt.data.checkTypeCount(ItemType.hammerType))
			{
				type = ItemType.ColorShuffleType;
			}
			break;
		case 4:	//time plus
			type = ItemType.TimePlusType;
			break;
		case 5:	//shuffle
			type = ItemType.ColorShuffleType;
			break;
		}
		
		if (type == ItemType.hammerType)
		{
			ctxt.data.addTypeCount(ItemType.hammerType, 1);
		}
		
		// A granted hammer is counted before the cell at (ctxt.x, ctxt.y) becomes the chosen item.
		ctxt.data.changeToSpecialType(ctxt.x, ctxt.y, type);
		
		if (cb != null)
		{
			cb(ctxt);
		}
	}
}

public class AnimMusic : AsyncAnim
{
	public GameObject musicNoteProto;
	
	private ArrayList cachedObjects = new ArrayList();

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		GameObject note = null;
		// Notes are pooled. A cached note is reactivated, its sprite reset to opaque white and its
		// children to 60% alpha, placed one unit in front of the target, and given a random colour
		// and reset position. Otherwise a new note is instantiated and subscribes RecycleObject,
		// so it returns to the cache when MusicNoteAnimation raises objRecycleFunc.
		if (cachedObjects.Count > 0)
		{
			note = (GameObject)cachedObjects[0];
			cachedObjects.Remove(note);
			note.active = true;

			note.GetComponent<tk2dSprite>().color = Color.white;
			foreach (Transform child in note.transform)
			{
				child.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0.6f);
			}
			note.transform.position = new Vector3(ctxt.target.transform.position.x, ctxt.target.transform.position.y, ctxt.target.transform.position.z - 1f);
			note.GetComponent<MusicNoteAnimation>().randColor();
			note.GetComponent<MusicNoteAnimation>().resetPos();
		}
		else 
		{
            note = (GameObject)Instantiate(musicNoteProto, new Vector3(ctxt.target.transform.position.x, ctxt.target.transform.position.y, ctxt.target.transform.position.z - 1f), Quaternion.identity);
			note.GetComponent<MusicNoteAnimation>().objRecycleFunc += new MusicNoteAnimation.ObjectRecycleEvent(RecycleObject);
		}
		
		yield return 0;
		
		// One frame after placement the note fades over 2 s and its animation starts; the callback
		// does not wait for the fade.
		AlphaAnimator.getAnimatorComponent(note).fadeOut(2f);
		note.GetComponent<MusicNoteAnimation>().SetActive();
		
		if (cb != null)
		{
			cb(ctxt);
		}
	}

	/// <summary>
	/// Deactivates the note and appends it to the cache, and the next AnimRoutine takes the first
	/// entry.
	/// </summary>
	private void RecycleObject(GameObject obj)
	{
		obj.active = false;
		Logger.Log("Music note recycled");
		cachedObjects.Add(obj);
	}
}

public class AnimPass : AsyncAnim
{
	public GameObject passTextProto;
	public GameObject starObjProto;
	public Transform starpos;
	
	private Vector3 destPos = new Vector3(1f, -0.62f, -2f);
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		GameObject obj = (GameObject)Instantiate(passTextProto, destPos, Quaternion.identity);
		// The text rises 0.2 over 2.4 s while fading over 1.2 s. The star scales to 1.6 over 0.5 s
		// while fading. Each tween calls cleanupText on this object with its own object when it
		// ends, so both objects are destroyed by their tweens and not by the routine.
		iTween.MoveBy(obj, iTween.Hash("y", .2f, "time", 2.4f, "oncomplete", "cleanupText", "oncompletetarget", this.gameObject, "oncompleteparams", obj));
		
		AlphaAnimator.getAnimatorComponent(obj).fadeOut(1.2f);
		
		GameObject star = (GameObject) Instantiate(starObjProto,new Vector3(starpos.position.x,starpos.position.y,-3f),Quaternion.identity);
	    iTween.ScaleTo(star, iTween.Hash("scale", new Vector3(1.6f,1.6f,1.6f), "time", 0.5f, "oncomplete", "cleanupText", "oncompletetarget", this.gameObject, "oncompleteparams", star));
		
		AlphaAnimator.getAnimatorComponent(star).fadeOut(0.5f);

		yield return 0;
		
		if (cb != null)
		{
			cb(ctxt);
		}
	}
	
	private void cleanupText(GameObject obj)
	{
		Destroy(obj);
	}
}

public class AnimPieceFall: AsyncAnim
{
	private const float TIMEOUT = 1f;
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
	{
		// Uses the same count-and-timeout wait as AnimInitFalling, but movement is started by
		// calculatePiecesFalling along ctxt.currDir. setNeedHandleGap runs only after the wait,
		// whether it ended with the count at zero or on the 1 s timeout.
		piece.readycount = 0;
		ctxt.data.calculatePiecesFalling(ctxt.currDir);
        float waittime = 0;
        while (piece.readycount != 0 && waittime < TIMEOUT)
        {
            waittime += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        if (piece.readycount != 0)
            piece.readycount = 0;

        ctxt.data.setNeedHandleGap();
        
		if (cb != null)
		{
			cb(ctxt);
		}
	}
}

public class AnimPixieDust : AsyncAnim
{
    public GameObject m_pixieDustEffect;

    private void StopParticles()
    {
        foreach (Transform e in m_pixieDustEffect.transform)
        {
            e.GetComponent<ParticleSystem>().Stop();
        }
        m_pixieDustEffect.animation.Stop();
		Invoke("MoveToStartPos", 3);
    }
	
	private void MoveToStartPos()
	{
		m_pixieDustEffect.transform.position = new Vector3(-2.34f,1.14f, -0.5f);
	}

    private void StartParticles()
    {
        foreach (Transform e in m_pixieDustEffect.transform)
        {
            e.GetComponent<ParticleSystem>().Play();
        }
    }
    /// <summary>
    /// The animation and particles start, StopParticles is scheduled 6 s later and MoveToStartPos 3
    /// s after that, so the effect returns to its fixed start position 9 s after the call. The
    /// callback is invoked at once, before the first yield.
    /// </summary>
    public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt)
    {
		m_pixieDustEffect.animation.Play();
		StartParticles();
		Invoke("StopParticles", 6);
        cb(ctxt);
		yield return 0;
    }
	
}

/*
 * Keeps game settings and records in static fields backed by PreviewLabs.PlayerPrefs. Every getter
 * first calls checkInitLoad, which reads all stored values at once the first time it runs. Setters
 * write through to PlayerPrefs, and most call Flush right away; the volume setters and
 * SetTutorialAllEnable leave writing to a later Flush or SaveAll. The twelve high scores share one
 * array indexed by difficulty plus three times game mode. Several values are clamped when written,
 * and two of them also when loaded.
 */
using System;
using System.IO;
using UnityEngine;
using PreviewLabs; 
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public static class GameSettings 
{
	
	private const string DIFFICULTY_NAME 	= "GameDifficulty";
	private const string ENABLE_AUDIO_NAME 	= "GameEnableAudio";
	private const string ENABLE_VIBRATE_NAME = "GameEnableVibrate";
	private const string MAX_COMBO_NAME	= "GameMaxCombo";
	private const string STARS_RESCUED_NAME = "GameStarsRescued";
	/// <summary>
	/// Twelve slots cover difficulty 0 to 2 for game modes 0 to 3 under the index difficulty +
	/// gamemode * 3.
	/// </summary>
	private const int	HIGHSCORE_SLOT = 12;
	private const string HIGHSCORE_NAME	= "GameHighScore";
	private const string GAMESPEED_NAME	= "GameSpeed";
	private const string ENABLE_MELODY_NAME = "GameEnableMeldoy";
	private const string MUSIC_VOL = "GameMusicVol";
	private const string SOUND_VOL = "GameSoundVol";
	private const string TOTALS_STAR_GAINED = "GameUpubmTubsHbjofe"; 	
	/// <summary>
	/// Used only as the monitor for lock blocks; it holds no settings data.
	/// </summary>
	private static UnityEngine.Object s_lock = new UnityEngine.Object();
	
	// Settings record
	private static bool s_initLoad 		= false;
	private static int  s_difficulty 	=  0; 
	private static bool s_enableAudio 	=  true; 
	private static bool s_enableVibrate	=  true; 
	private static int  s_maxCombo		=  0; 
	private static int	s_starsRescued	=  0;
	private static int[] s_highscores 	=  new int[HIGHSCORE_SLOT];
	private static int s_gameSpeed	=  0;
	private static bool s_enableMelody	= true;
	private static float s_musicVolume = 1.0f;
	private static float s_soundVolume = 1.0f;
	/// <summary>
	/// Stored as twice the value so half points survive integer storage; see TotalStarGained.
	/// </summary>
	private static int s_totalStarGained = 0; 
	public const int TUTORIAL_SLOT = 4;
	private const string TUTORIAL_NAME = "GameTutorEnable";
	private static bool[] s_enableTutorial = {true, true, true, true};
	private const string SHARE_COUNT="GameShareC";
	private static int s_shareCount = 0;
	private const string LVL_COMPLETENESS="GameLvComp";
	private static int s_bestcompleteness = 0;
	private const string LONGEST_TUNES="GameMaxTuneLen";
	private static int s_longestTunes = 0; 
	
	public static int LongestTunes
	{
		get { checkInitLoad(); return s_longestTunes; }
		// Only a larger value is kept, so the record never goes down: with 40 stored, setting 30
		// does nothing and setting 90 stores 81.
		set { checkInitLoad(); if(value > s_longestTunes) { s_longestTunes = Mathf.Clamp(value, 0,81); PlayerPrefs.SetInt(LONGEST_TUNES, s_longestTunes); PlayerPrefs.Flush();} }
	
	}
	public static int BestLevelCompleteness
	{
		get { checkInitLoad(); return s_bestcompleteness; }
		// Same rising-only rule with a 0 to 100 cap: setting 120 over a stored 75 stores 100.
		set { checkInitLoad(); if(value > s_bestcompleteness) { s_bestcompleteness = Mathf.Clamp(value, 0,100); PlayerPrefs.SetInt(LVL_COMPLETENESS, s_bestcompleteness); PlayerPrefs.Flush();} }
	
	}
	
	public static int ShareCount
	{
		get { checkInitLoad(); return s_shareCount; }
		// Clamps to 0 to 999999 and writes straight away, without loading first.
		set {  s_shareCount = Mathf.Clamp(value, 0, 999999); PlayerPrefs.SetInt(SHARE_COUNT,s_shareCount); PlayerPrefs.Flush();}
	
	}
	
	public static float TotalStarGained
	{
		// Halves the stored integer, so 7 in storage reads back as 3.5.
		get { checkInitLoad(); return  s_totalStarGained / 2f; }
		// Doubles and truncates, so 3.7 becomes 7 and reads back as 3.5; the cap of 1999998 keeps
		// the doubled value within int range.
		set { s_totalStarGained = (int)(Mathf.Clamp(value, 0f, 1999998f) * 2f); PlayerPrefs.SetInt( TOTALS_STAR_GAINED, s_totalStarGained ); PlayerPrefs.Flush();}
	
	}
	
	/// <summary>
	/// Runs before any member is used and zeroes all high score slots until checkInitLoad reads the
	/// stored ones.
	/// </summary>
	static GameSettings()
	{
		Logger.Log("Persistant Path is  " + Application.persistentDataPath);
		for(int i = 0; i<HIGHSCORE_SLOT; ++i)
		{
			s_highscores[i] =  0;
		
		}
	}
	
	/// <summary>
	/// Reads every stored setting into the static fields, using the defaults shown when a key is
	/// missing.
	/// </summary>
	private static void checkInitLoad()
	{
		// The flag is checked outside the lock and set last, so an exception while reading leaves
		// it false and the next call reads everything again.
		if( false== s_initLoad)
		{
			lock(s_lock)
			{
				s_difficulty = PlayerPrefs.GetInt(DIFFICULTY_NAME,0);
				s_enableAudio = PlayerPrefs.GetBool(ENABLE_AUDIO_NAME,true);
				s_enableVibrate = PlayerPrefs.GetBool(ENABLE_VIBRATE_NAME,true);
				s_maxCombo = PlayerPrefs.GetInt(MAX_COMBO_NAME,0);
				s_starsRescued = PlayerPrefs.GetInt(STARS_RESCUED_NAME,0);
				
				for(int i = 0; i<HIGHSCORE_SLOT; ++i)
				{
					string itemName = HIGHSCORE_NAME + i.ToString();
					s_highscores[i] = PlayerPrefs.GetInt(itemName,0);
				}
				
				s_gameSpeed = PlayerPrefs.GetInt(GAMESPEED_NAME, 0);
				// The melody flag is not read from storage; it copies the audio flag.
				s_enableMelody = s_enableAudio;
				s_musicVolume = PlayerPrefs.GetFloat(MUSIC_VOL, 1f);
				s_soundVolume = PlayerPrefs.GetFloat(SOUND_VOL, 1f);
				s_totalStarGained = PlayerPrefs.GetInt(TOTALS_STAR_GAINED,0);
				for(int i= 0; i<TUTORIAL_SLOT; ++i) 
				{
					s_enableTutorial[i] = PlayerPrefs.GetBool(TUTORIAL_NAME+i.ToString(),true); 
				}
				s_shareCount = PlayerPrefs.GetInt(SHARE_COUNT, 0);
				s_bestcompleteness = PlayerPrefs.GetInt(LVL_COMPLETENESS, 0); 
				// Stored values are clamped on load as well, so out-of-range data reads back
				// within 0 to 100 here and 0 to 81 below.
				s_bestcompleteness = Mathf.Clamp(s_bestcompleteness, 0, 100);
				s_longestTunes = PlayerPrefs.GetInt(LONGEST_TUNES, 0); 
				s_longestTunes = Mathf.Clamp(s_longestTunes, 0, 81);
				s_initLoad = true;
			}
		}
	}
	
	
	
	public static int GetDifficulty()
	{
		checkInitLoad();
		return s_difficulty;
	}
	
	public static bool GetEnableAudio()
	{
		checkInitLoad();
		return s_enableAudio;
	}
	public static bool GetEnableMelody()
	{
		checkInitLoad();
		// Returns the audio flag, so melody is on exactly when audio is.
		return s_enableAudio;
	}
	
	public static bool GetEnableVibrate()
	{
		checkInitLoad();
		return s_enableVibrate;
	}
	
	public static int GetCurrentHighScore(int gamemode)
	{
		checkInitLoad();
		// Uses the stored difficulty: with difficulty 1 and gamemode 2 the slot is 1 + 6 = 7. An
		// index outside 0 to 11 throws IndexOutOfRangeException.
		return s_highscores[s_difficulty + gamemode*3];
	}
	public static int GetHighScore(int difficulty, int gamemode)
	{
		checkInitLoad();
		return s_highscores[difficulty + gamemode*3];
	}
	
	public static float MusicVolume
	{
		get {checkInitLoad(); return s_musicVolume; }
		// Clamped to 0 to 1, so 1.4 becomes 1; not flushed here.
		set { Logger.Log("set mus vol to "+value.ToString()); s_musicVolume = Mathf.Clamp(value, 0f, 1f); PlayerPrefs.SetFloat(MUSIC_VOL, s_musicVolume); } 
	}
	
	public static float SoundVolume
	{
		get {checkInitLoad(); return s_soundVolume; }
		set { Logger.Log("set sound vol to "+value.ToString()); s_soundVolume = Mathf.Clamp(value, 0f, 1f); PlayerPrefs.SetFloat(SOUND_VOL, s_soundVolume); }
	}
	
	public static int GameSpeed
	{
		get { checkInitLoad(); return s_gameSpeed;} 
		set {
			lock(s_lock)
			{
				s_gameSpeed = value;
				PlayerPrefs.SetInt(GAMESPEED_NAME,s_gameSpeed);	
				PlayerPrefs.Flush();
			}		
		}	
	}
		
	public static int MaxCombo
	{
		set {
			lock(s_lock)
			{
				
				// Overwrites unconditionally, so a lower value replaces a higher one.
				s_maxCombo = value;
				PlayerPrefs.SetInt(MAX_COMBO_NAME,s_maxCombo);
				PlayerPrefs.Flush();
			}		
		}
		get {
			checkInitLoad();
			return s_maxCombo;
			
		}
	
	}
	
	public static int StarsRescued
	{
		get {
			checkInitLoad();
			return s_starsRescued;
			
		}
	}
	public static void AddStarsRescued(int count)
	{
		// Adds to the stored count before persisting it.
		checkInitLoad();
		s_starsRescued += count;
		lock(s_lock)
		{
			PlayerPrefs.SetInt(STARS_RESCUED_NAME,s_starsRescued);	
			PlayerPrefs.Flush();
		}
	
	}
	
	public static bool GetTutorialAllEnable()
	{
		bool res = true;
		checkInitLoad();
		for(int i = 0; i<TUTORIAL_SLOT; ++i)
		{
			// True only when every slot is enabled; a single disabled slot makes the result false.
			res = res && s_enableTutorial[i];
		}
		return res;
	
	}
	
	public static bool GetTutorialEnable(int idx)
	{
		bool res = false;
		checkInitLoad();
		// Indexes at or above TUTORIAL_SLOT return false; a negative index still reaches the array
		// and throws.
		if(idx<TUTORIAL_SLOT)
		{
			res =  s_enableTutorial[idx];
			
		}
		return res;
	}
	public static void SetTutorialEnable(int idx, bool on)
	{
		if(idx < TUTORIAL_SLOT)
		{
			s_enableTutorial[idx] = on;
			PlayerPrefs.SetBool(TUTORIAL_NAME+idx.ToString(), on); 
			PlayerPrefs.Flush();
		}
	}
	/// <summary>
	/// Does not flush, so the new flags are written on the next Flush or SaveAll.
	/// </summary>
	public static void SetTutorialAllEnable(bool on)
	{
		for(int i = 0; i<TUTORIAL_SLOT;++i)
		{
			s_enableTutorial[i] = on;
			PlayerPrefs.SetBool(TUTORIAL_NAME+i.ToString(), on);
		}
	}
	public static void SetCurrentHighScore(int highscore, int gamemode)
	{
		// The slot comes from s_difficulty as held in memory, read without calling checkInitLoad.
		// The key is the name plus the index, so difficulty 1, mode 1 writes GameHighScore4.
		int idx = s_difficulty + gamemode * 3; 
		s_highscores[idx] =  highscore;
		lock(s_lock)
		{
			PlayerPrefs.SetInt(HIGHSCORE_NAME+idx.ToString(), s_highscores[idx]);		
			PlayerPrefs.Flush();
		}
	}
	
	public static void SetDifficulty(int difficulty)
	{
		checkInitLoad();
		
		lock(s_lock)
		{
			s_difficulty = difficulty; 
			PlayerPrefs.SetInt(DIFFICULTY_NAME, s_difficulty); 
			PlayerPrefs.Flush();			
		}
	}
	
	public static void setEnableAudio(bool enableAudio)
	{
		checkInitLoad();
		lock(s_lock)
		{			
			s_enableAudio = enableAudio;
			PlayerPrefs.SetBool( ENABLE_AUDIO_NAME, s_enableAudio );
			PlayerPrefs.Flush();
		}
	}
	
	public static void setEnableMelody(bool enableMelody)
	{
	}
	
	public static void setEnableVibrate(bool enableVibrate)
	{
		checkInitLoad();
		lock(s_lock)
		{
			s_enableVibrate = enableVibrate;
			PlayerPrefs.SetBool(ENABLE_VIBRATE_NAME, s_enableVibrate);
			PlayerPrefs.Flush();
		}	
	}
	
	/// <summary>
	/// Writes every pending PlayerPrefs change, including unflushed volume and tutorial changes.
	/// </summary>
	public static void SaveAll()
	{
		PlayerPrefs.Flush(); 
	}
	
}

/*
 * Holds game-wide settings for board layout, item and cloud counts, note timing and sharing. Most
 * are compile-time constants, but leftMargin, MAX_X and MAX_ANIMATION_Q_CNT are static fields that
 * can be changed at run time.
 */
using GameData;

public class GameDefines
{
    public const int maxNumOfStones = 4;

    public const int minSpecialItems = 2;
    public const int maxSpecialItems = 5;

    public const int maxClouds = 16;
    public const int minClouds = 6;

    public const float bottomMargin = -0.2f;  //-0.7937
    public const float totalWidth = 2.38f; //10 * 0.3417
    public const float deltax = 0.3f;  //小于0.34175证明有重叠
    public const float deltay = 0.2875f;
    /// <summary>
    /// Cell size reuses the spacing, so changing deltax or deltay also resizes grid cells.
    /// </summary>
    public const float perGridWidth = deltax;
    public const float perGridHeight = deltay;
    /// <summary>
    /// Because this is a static field, not const, code that reads it gets the current value, not
    /// one fixed at compile time.
    /// </summary>
    public static float leftMargin = -1.2f;
    public static int MAX_X = 8;
    public const int MAX_Y = 9;
    
    public static int MAX_ANIMATION_Q_CNT = 96;
    
    public const bool USE_SFX_MANAGER = true;

    public const int NoteDuration = 13230;
    public const float NoteWaitTime = 0.21f;

	public const int StarMergeThreshold = 4;

	public const int ImageScaleDownWidth = 400;

	public const float FBShareTimeout = 5.0f;

    public const float BeatDuration = 0.54545456f;
    
    public const MelodyMode StarMelodyMode = MelodyMode.MelodyRandom;
    
    public static void SetGameDefines()
    {
    }
};

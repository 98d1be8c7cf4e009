/*
 * Holds the flags that choose what a level generates and how cleared gaps are handled. Each set
 * method writes one fixed combination of the same seven flags. bIsConstellationFreeMode,
 * iSFXMgrSelector, bGlow and m_template are left unchanged by all of them.
 */
using UnityEngine;

public class LevelConfig
{
	// default setting is Arcade mode
    public bool bGenStones = true;
    public bool bGenSpecialItems = true;
	public bool bGenClouds = true;
    public bool bHasCloudConstraint = true;
    public bool bRefill = false;
    public bool bHandleGaps = false;
    public bool bIsConstellationMode = false;
    public bool bIsConstellationFreeMode = true;
    public int iSFXMgrSelector = 0;
	public bool bGlow = true;

    public int[,] m_template = null;

    public LevelConfig()
    {
    }

    // arcade mode, originally with constellation delete mode and candy crush delete mode together
    public void setArcadeMode()
    {
        bGenStones = true;
        bGenSpecialItems = true;
        bGenClouds = true;
        bHasCloudConstraint = true;

        bRefill = false;
        bHandleGaps = false;
        bIsConstellationMode = false;
    }
	
	/// <summary>
	/// The two classical modes differ only in bRefill and bHandleGaps, which each mode sets to
	/// opposite values.
	/// </summary>
	public void setClassicalMode1()
    {
        bGenStones = false;
        bGenSpecialItems = false;
        bGenClouds = false;
        bHasCloudConstraint = false;

        bRefill = false;
        bHandleGaps = true;
        bIsConstellationMode = false;
    }
	
    public void setClassicalMode2()
    {
        bGenStones = false;
        bGenSpecialItems = false;
        bGenClouds = false;
        bHasCloudConstraint = false;

        bRefill = true;
        bHandleGaps = false;
        bIsConstellationMode = false;
    }	

    /// <summary>
    /// Matches setClassicalMode2 apart from bIsConstellationMode.
    /// </summary>
    public void setConstellationMode()
    {
        bGenStones = false;
        bGenSpecialItems = false;
        bGenClouds = false;
        bHasCloudConstraint = false;

        bRefill = true;
        bHandleGaps = false;
        bIsConstellationMode = true;
    }
}

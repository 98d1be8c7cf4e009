/*
 * Switches the scene backdrop between night and day by swapping the background sprite and toggling
 * starfields, clouds, halos, stars and grass. randomBG flips the state only when BgControl is
 * RANDOM; otherwise it reapplies the current state.
 */
using UnityEngine;

public class BackgroundControl : MonoBehaviour {

    public GameObject m_grass;
    public GameObject[] m_stars;
    public GameObject[] m_clouds;
    public GameObject[] m_halos;
    public GameObject m_starfield;
    public GameObject m_shootingStarField;

    /// <summary>
    /// Start applies this initial value, so the inspector setting decides the first backdrop.
    /// </summary>
    public BGState m_state = BGState.BG_Night;
    public BGControlSetting BgControl;

	// Use this for initialization
	void Start () {

        SetState(m_state);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void randomBG()
    {
        if (BgControl == BGControlSetting.RANDOM)
        {
            if (m_state == BGState.BG_Night)
            {
                m_state = BGState.BG_Day;
            }
            else
            {
                m_state = BGState.BG_Night;
            }
            // Each call alternates the state, so repeated calls go night, day, night rather than
            // picking at random.
            SetState(m_state);
        }
        else
        {
            SetState(m_state);
        }

    }

    public void SetState(BGState state)
    {
        m_state = state;
        // The backdrop itself is a tk2dSprite on this object; it must carry sprites named nightbg
        // and daybg.
        tk2dSprite spr = base.gameObject.GetComponent<tk2dSprite>();
        if (m_state == BGState.BG_Night)
        {
            m_starfield.active = true;
            m_shootingStarField.active = true;
            spr.spriteId = spr.GetSpriteIdByName("nightbg");
            foreach (GameObject obj in m_clouds)
            {
                obj.active = false;
            }
            foreach(GameObject obj in m_halos)
            {
                obj.active = false;
            }
            foreach (GameObject obj in m_stars)
            {
                obj.active = false;
            }
            m_grass.active = false;
        }
        else
        {
            m_starfield.active = false;
            m_shootingStarField.active = false;
            spr.spriteId = spr.GetSpriteIdByName("daybg");
            // The first two entries of m_stars are left untouched in day mode, e.g. with five
            // stars only the last three are activated.
            int numberOfStars2Skip = 2;
            foreach (GameObject obj in m_stars)
            {
                if (numberOfStars2Skip > 0)
                {
                    numberOfStars2Skip--;
                    continue;
                }
                obj.active = true;
                // Day stars are activated but not drawn, unlike clouds and halos, which get their
                // renderers turned on.
                obj.renderer.enabled = false;
            }
            foreach (GameObject obj in m_clouds)
            {
                obj.active = true;
                obj.renderer.enabled = true;
            }
            foreach (GameObject obj in m_halos)
            {
                obj.active = true;
                obj.renderer.enabled = true;
            }
            m_grass.active = true;
        }
    }
}

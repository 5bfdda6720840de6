/*
 * Scene-wide light switch found on ScriptsHolderGO: turning lamps on or off toggles every cached
 * Light, plays each lamp Animator's Light or Idle state, sets the shared lamp material's emission
 * and swaps the ambient colours. Darker mode, set from level data before the lamps are switched,
 * dims the emission to gray and uses the darker gradient instead of the bright one.
 */
using System.Collections.Generic;
using UnityEngine;

public class LampsManager : MonoBehaviour {



	//singleton
	static LampsManager _instance;
	public static LampsManager Instance {
		get {
			if (_instance == null)
			{
				Init();
			}
			return _instance;
		}
		private set {
			_instance = value;
		}
	}

    public List<GameObject> m_lamps;
    /// <summary>
    /// Filled once in Initialize from the lamps' children, so lights added later are not included;
    /// GetComponentsInChildren by default skips inactive objects.
    /// </summary>
    List<Light> m_lampsLight;
    /// <summary>
    /// Shared material: its emission change shows on every renderer that uses it.
    /// </summary>
    public Material m_sharedLampsMaterial;

    public Gradient m_brightGradient;
    public Gradient m_darkerGradient;
    public Gradient m_darkGradient;

    public bool m_isExtraLightEnabled;
    public bool m_isDarkerMode;

    void Awake()
    {
        if (_instance == null)
        {
            Init();
        } 
        else if (_instance != this) 
        {
            Destroy(gameObject);
        }
    }

    static void Init ()
    {
        _instance = GameObject.Find("ScriptsHolderGO").GetComponent<LampsManager>();
        _instance.Initialize();
    }

    void Initialize ()
    {
        m_lampsLight = new List<Light>();

        foreach(GameObject g in m_lamps)
        {
           m_lampsLight.AddRange(g.GetComponentsInChildren<Light>());
        }

        enabled = true;
    }

    [ContextMenu("TurnOn")]
    public void TurnOn()
    {
        TurnLamps(true);
    }
    [ContextMenu("TurnOff")]
    public void TurnOff()
    {
        TurnLamps(false);
    }

    public void TurnLamps(bool isOn)
    {
        if(m_isDarkerMode)
        {
            // Darker mode also forces the extra light flag on, whether lamps are being turned on
            // or off.
            m_isExtraLightEnabled = true;
        }

        foreach(Light l in m_lampsLight)
        {
            l.enabled = isOn;
        }

        foreach(GameObject g in m_lamps)
        {
            if(g.GetComponent<Animator>() != null)
            {
                g.GetComponent<Animator>().Play(isOn ? "Light" : "Idle");
            }
        }

        if(isOn)
        {
            if(m_isDarkerMode)
            {
                m_sharedLampsMaterial.SetColor("_EmissionColor", Color.gray);
            }
            else 
            {
                m_sharedLampsMaterial.SetColor("_EmissionColor", Color.white);
            }
        }
        else
        {
            m_sharedLampsMaterial.SetColor("_EmissionColor", Color.black);
        }
            
        ChangeEnvironmentGradient(isOn);
    }

    void ChangeEnvironmentGradient(bool isBright)
    {
        // Each gradient is sampled at its start, middle and end for the sky, equator and ground
        // ambient colours.
        if(isBright)
        {
            if(m_isDarkerMode)
            {
                RenderSettings.ambientSkyColor = m_darkerGradient.Evaluate(0);
                RenderSettings.ambientEquatorColor = m_darkerGradient.Evaluate(0.5f);
                RenderSettings.ambientGroundColor = m_darkerGradient.Evaluate(1);
            }
            else
            {
                RenderSettings.ambientSkyColor = m_brightGradient.Evaluate(0);
                RenderSettings.ambientEquatorColor = m_brightGradient.Evaluate(0.5f);
                RenderSettings.ambientGroundColor = m_brightGradient.Evaluate(1);
            }
        }
        else 
        {
            // Off uses the dark gradient regardless of darker mode.
            RenderSettings.ambientSkyColor = m_darkGradient.Evaluate(0);
            RenderSettings.ambientEquatorColor = m_darkGradient.Evaluate(0.5f);
            RenderSettings.ambientGroundColor = m_darkGradient.Evaluate(1);
        }
    }
}

/*
 * Swaps textures and _Color values on listed materials to match the current suit type. Awake reads
 * the packaged suit, replaces None with Football when the default-map flag is set, and passes the
 * result to Modifier. Modifier applies both arrays at the index SwitchSuitType returns. Subclasses
 * may override Awake and Modifier; this class never invokes or subscribes to ReloadModifier.
 */
using UnityEngine;
using System;

public class MissionEnvironmentModifier : MonoBehaviour
{
    /// <summary>
    /// m_textures is indexed by suit: 0 None, 1 NewYear, 2 Football. It must be long enough for the
    /// index in use.
    /// </summary>
    [Serializable]
    public class EnviromentModifier
    {
        public Material material;
        public Texture[] m_textures;
    }

    [Serializable]
    public class MaterialColorModifier
    {
        public Material material;
        public Color[] m_colors;
    }

    public static Action<SuitManager.SuitType> ReloadModifier;

    protected SuitManager.SuitType m_type = SuitManager.SuitType.None;

    [Header("Common")]
    public EnviromentModifier[] enviromentModifiers = null;

    [Header("MaterialColor")]
    public MaterialColorModifier[] materialColorModifiers = null;

    /// <summary>
    /// Sets mainTexture on the material object itself, so every renderer sharing that material
    /// changes.
    /// </summary>
    protected void ModifierMaterials(SuitManager.SuitType _suitType = SuitManager.SuitType.None)
    {
        int typeIndex = SwitchSuitType(_suitType);
        for (int i = 0; i < enviromentModifiers.Length; i++)
        {
            if (enviromentModifiers[i].material != null)
            {
                enviromentModifiers[i].material.mainTexture = enviromentModifiers[i].m_textures[typeIndex];
            }
        }
    }

    protected void ModifierMaterialsColor(SuitManager.SuitType _suitType = SuitManager.SuitType.None)
    {
        int typeIndex = SwitchSuitType(_suitType);
        for (int i = 0; i < materialColorModifiers.Length; i++)
        {
            if (materialColorModifiers[i].material != null)
            {
                materialColorModifiers[i].material.SetColor("_Color", materialColorModifiers[i].m_colors[typeIndex]);
            }
        }
    }

    /// <summary>
    /// Any suit type not listed maps to 0, the same as None.
    /// </summary>
    protected int SwitchSuitType(SuitManager.SuitType _suitType)
    {
        int index = 0;
        switch (_suitType)
        {
            case SuitManager.SuitType.None:
                index = 0;
                break;
            case SuitManager.SuitType.NewYear:
                index = 1;
                break;
            case SuitManager.SuitType.Football:
                index = 2;
                break;

            default:
                index = 0;
                break;
        }
        return index;
    }

    protected virtual void Awake()
    {
        ToLoaded();
    }

    protected virtual void OnDestroy()
    {
    }

    /// <summary>
    /// The same None-to-Football fallback as ToLoaded, so subclasses calling Modifier directly with
    /// None get it too.
    /// </summary>
    protected virtual void Modifier(SuitManager.SuitType _suitType = SuitManager.SuitType.None)
    {
        if(Yodo1SDKManager.instance.IsOpenFifaMapDefault)
        {
            _suitType = _suitType == SuitManager.SuitType.None ? SuitManager.SuitType.Football : _suitType;
        }
        ModifierMaterials(_suitType);
        ModifierMaterialsColor(_suitType);
    }

    private void ToLoaded()
    {
        if (Yodo1SDKManager.instance.IsOpenFifaMapDefault)
        {
            m_type = SuitManager.instance.GetPackageSuit() == SuitManager.SuitType.None ? SuitManager.SuitType.Football : SuitManager.instance.GetPackageSuit();
        }
        else
        {
            m_type = SuitManager.instance.GetPackageSuit();
        }
        Modifier(m_type);
    }
}

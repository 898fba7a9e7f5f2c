/*
 * Spins this object about its local y axis and sets a material's tiling to a target while
 * LowGravity is active with more than easeOutDuration left. After that, it eases the rotation and
 * tiling back to their rest values over easeOutDuration.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class LowGravityRotator : MonoBehaviour
{
    public float rotationSpeed = -55.0f;

    public GoEaseType easeOutFunc = GoEaseType.BackOut;
    public float easeOutDuration = 1.0f;

    public Renderer stretchMaterialRenderer;
    public Vector2 stretchMaterialTargetTiling = new Vector2(1, 15);
    
    /// <summary>
    /// Equals easeOutDuration when idle; zero marks the first frame of an ease-out.
    /// </summary>
    private float m_easeOutTimer;
    private float m_easeOutStartRotation;
    private float m_easeOutEndRotation;

    private Material m_stretchMaterial;
    private Vector2 m_stretchMaterialBaseScale;
    
    private void Awake()
    {
        if (stretchMaterialRenderer)
        {
            // Renderer.material returns this renderer's own material copy, so tiling changes don't
            // reach other renderers.
            m_stretchMaterial = stretchMaterialRenderer.material;
            m_stretchMaterialBaseScale = m_stretchMaterial.mainTextureScale;
        }
    }

    private void OnEnable()
    {
        // Starts idle and at rest, so no ease-out runs until a spin has happened.
        m_easeOutTimer = easeOutDuration;
        transform.localRotation = Quaternion.identity;

        if (m_stretchMaterial)
            m_stretchMaterial.mainTextureScale = m_stretchMaterialBaseScale;
    }

    private void Update()
    {
        if (Singleton<LowGravity>.Instance && Singleton<LowGravity>.Instance.IsActive && Singleton<LowGravity>.Instance.TimeRemaining > easeOutDuration)
        {
            m_easeOutTimer = 0;

            transform.localEulerAngles += new Vector3(0, rotationSpeed * Time.deltaTime, 0);
            if (m_stretchMaterial)
                m_stretchMaterial.mainTextureScale = stretchMaterialTargetTiling;
        }
        else if (m_easeOutTimer < easeOutDuration)
        {
            // Records the starting angle on the first ease-out frame only.
            if (m_easeOutTimer == 0)
            {
                m_easeOutStartRotation = transform.localEulerAngles.y;
                m_easeOutEndRotation = 0;
            }

            m_easeOutTimer += Time.deltaTime;

            if (m_easeOutTimer >= easeOutDuration)
            {
                transform.localRotation = Quaternion.identity;
                if (m_stretchMaterial)
                    m_stretchMaterial.mainTextureScale = m_stretchMaterialBaseScale;
            }
            else
            {
                GoTweenUtils.EaseFunc easeFunction = GoTweenUtils.easeFunctionForType(easeOutFunc);

                // Mathf.Lerp and Vector2.Lerp clamp the eased value to 0..1, so any overshoot of
                // the ease curve is cut off. Because the y angle reads as 0..360, a start of 300
                // moves back through 150 to 0.
                float p = m_easeOutTimer / easeOutDuration;
                float lerp = easeFunction(p, 0, 1, 1);
                transform.localEulerAngles = new Vector3(0, Mathf.Lerp(m_easeOutStartRotation, m_easeOutEndRotation, lerp), 0);
                if (m_stretchMaterial)
                    m_stretchMaterial.mainTextureScale = Vector2.Lerp(stretchMaterialTargetTiling, m_stretchMaterialBaseScale, lerp);
            }
        }
    }
}

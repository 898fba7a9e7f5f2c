using UnityEngine;

public class CarVisuals : MonoBehaviour
{
    public string[] frontWheelNodes;
    public string[] rearWheelNodes;
    public float wheelRadius = 0.5f;
    public Vector3 rotationAxis = new Vector3(1f, 0f, 0f);

    private Actor_Skier m_skier;
    private Transform[] m_frontWheelTransforms;
    private Transform[] m_rearWheelTransforms;

    void Start()
    {
        m_skier = GetComponent<Actor_Skier>();

        // Do not run if there is no skier, fail silently
        if (!m_skier)
        {
            return;
        }

        // If the model is missing the wheel arrays stay null and FixedUpdate skips them.
        if (!m_skier.model)
        {
            return;
        }

        m_frontWheelTransforms = new Transform[frontWheelNodes.Length];
        for (int i = 0; i < frontWheelNodes.Length; i++)
        {
            m_frontWheelTransforms[i] = m_skier.model.FindNode(frontWheelNodes[i]);
        }

        m_rearWheelTransforms = new Transform[rearWheelNodes.Length];
        for (int i = 0; i < rearWheelNodes.Length; i++)
        {
            m_rearWheelTransforms[i] = m_skier.model.FindNode(rearWheelNodes[i]);
        }
    }

    void FixedUpdate()
    {
        // Do not run if there is no skier, fail silently
        if (!m_skier || m_frontWheelTransforms == null || m_rearWheelTransforms == null)
        {
            return;
        }

        // Turns by maximum speed over radius in degrees every physics step, cast to int, and not
        // scaled by the step time; speed 10 with radius 0.5 gives about 1146 degrees per step.
        Quaternion deltaRotation = Quaternion.AngleAxis((int)m_skier.basePhysics.maxSpeed / wheelRadius * Mathf.Rad2Deg, rotationAxis);

        foreach (var wheel in m_frontWheelTransforms)
        {
            wheel.localRotation *= deltaRotation;
        }

        foreach (var wheel in m_rearWheelTransforms)
        {
            wheel.localRotation *= deltaRotation;
        }
    }

}

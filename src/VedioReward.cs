using ArabicSupport;
using UnityEngine;

/// <summary>
/// Has no behaviour yet; both Unity callbacks are empty.
/// </summary>
public class VedioReward : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

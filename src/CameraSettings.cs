using System;

/// <summary>
/// Camera settings a location carries with its environment.
/// </summary>
[Serializable]
public class CameraSettings
{
}

using UnityEngine;

/// <summary>
/// Amazon-based local file handler.
/// </summary>
public class FileManager_Amazon : FileManager_Local
{
}

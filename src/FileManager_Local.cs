using UnityEngine;

/// <summary>
/// Local file handler; the store-specific file managers derive from it.
/// </summary>
public class FileManager_Local
{
}

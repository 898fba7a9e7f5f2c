/*
 * Subclasses FileManager_Local without adding or overriding any members.
 */
using UnityEngine;

public class FileManager_GooglePlay : FileManager_Local
{
}

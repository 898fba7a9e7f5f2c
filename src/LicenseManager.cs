/*
 * A MonoBehaviour exposing a static Instance and an editable repeat-check interval that defaults
 * to 120.
 */
using Core.Json;
using UnityEngine;

public class LicenseManager : MonoBehaviour
{
	public static LicenseManager Instance;

	public float repeatCheckInterval = 120f;
}

/*
 * Keeps a serialised list of Unity objects, registered by reference and looked up later by object
 * name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class SerialisationManager : Singleton< SerialisationManager >
{
  [SerializeField]
  private List< UnityEngine.Object > m_references = new List< UnityEngine.Object >();
  public List< UnityEngine.Object > References
  {
    get { return m_references; }
  }

  /// <summary>
  /// An object is stored only once, and its name is returned as the lookup key.
  /// </summary>
  public string AddReference(UnityEngine.Object obj)
  {
    if (!m_references.Contains(obj))
      m_references.Add(obj);
    return obj.name;
  }

  public UnityEngine.Object GetReference(string refname)
  {
    // Returns the first registered object with that name, or null if none matches.
    return m_references.Find(c => c.name == refname);
  }

}

[Serializable]
public class SerialisationReference
{
  public Component component;

}

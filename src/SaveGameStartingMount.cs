/*
 * Records one starting mount of a mission as an id plus a flag that merging can only set. Missions
 * copy, merge and serialise lists of these through the shared element hooks.
 */
using System.Collections;
using UnityEngine;

public class SaveGameStartingMount : SaveGameElement< SaveGameStartingMount >
{
  public SaveGameStartingMount ()
  {
    Id = string.Empty;
    IsFinalised = false;
  }

  public SaveGameStartingMount (string id)
  {
    Id = id;
    IsFinalised = false;
  }

  public string Id { get; set; }

  public bool IsFinalised { get; set; }


  // === Unwrapping interface ===

  protected override void CopyFrom (SaveGameStartingMount other)
  {
    Id = other.Id;
    IsFinalised = other.IsFinalised;
  }

  /// <summary>
  /// A different id is rejected with false. Otherwise only a false-to-true change of IsFinalised is
  /// taken and reported.
  /// </summary>
  protected override bool MergeFrom (SaveGameStartingMount other)
  {
    // Invalid input.
    if (other.Id != Id)
      return false;

    bool hasChanged = false;

    // Merge every field.
    if (other.IsFinalised && !IsFinalised)
    {
      IsFinalised = true;
      hasChanged = true;
    }

    return hasChanged;
  }

  protected override void Save (Hashtable data)
  {
    data ["id"] = Id;
    data ["is_finalised"] = IsFinalised;
  }

  protected override void Load (Hashtable data)
  {
    // Keys are read by direct cast, so both must exist with these types.
    Id = (string) data ["id"];
    IsFinalised = (bool) data ["is_finalised"];
  }


  // === Object methods ===

  public override string ToString ()
  {
    string str = "  " + Id;

    if (IsFinalised)
      str += " *";

    return str;
  }
}

/*
 * Records one medal of a mission as an id plus a flag that merging can only turn on. Its copy,
 * merge, save and load hooks let missions deep-copy, combine and serialise their medal lists.
 */
using System.Collections;
using UnityEngine;

public class SaveGameMedal : SaveGameElement< SaveGameMedal >
{
  public SaveGameMedal ()
  {
    Id = string.Empty;
    IsFinalised = false;
  }

  public SaveGameMedal (string id)
  {
    Id = id;
    IsFinalised = false;
  }

  public string Id { get; set; }

  public bool IsFinalised { get; set; }


  // === Unwrapping interface ===

  protected override void CopyFrom (SaveGameMedal other)
  {
    Id = other.Id;
    IsFinalised = other.IsFinalised;
  }

  /// <summary>
  /// A different id is rejected with false. Otherwise only a false-to-true change of IsFinalised
  /// counts as a change.
  /// </summary>
  protected override bool MergeFrom (SaveGameMedal other)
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
    // Keys are read by direct cast, so both must be present with these types.
    Id = (string)data ["id"];
    IsFinalised = (bool)data ["is_finalised"];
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

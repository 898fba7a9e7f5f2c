using System.Collections;

/// <summary>
/// A zero value means no rating; RequiresSubmit marks a local value not yet confirmed by the other
/// side.
/// </summary>
public class SaveGameRating : SaveGameElement< SaveGameRating >
{
  public SaveGameRating ()
  {
    m_value = InvalidValue;
    RequiresSubmit = false;
  }


  public int Value
  {
    get { return m_value; }

    set
    {
      // Setting the same value again does not raise RequiresSubmit.
      if (value != m_value)
      {
        m_value = value;
        RequiresSubmit = true;
      }
    }
  }

  public bool RequiresSubmit
  {
    get; set;
  }


  // === Unwrapping interface ===

  protected override void CopyFrom (SaveGameRating other)
  {
    m_value = other.m_value;
    RequiresSubmit = other.RequiresSubmit;
  }

  protected override bool MergeFrom (SaveGameRating other)
  {
    // Default is to keep our local value until it is submitted,
    // then to use whatever value it has on the server.
    if (RequiresSubmit)
    {
      // A pending local value is replaced only by a confirmed, valid, different value, which also
      // clears the pending flag.
      if (!other.RequiresSubmit && other.Value != InvalidValue && other.Value != Value)
      {
        m_value = other.Value;
        RequiresSubmit = false;
        return true;
      }
    }
    // This is an imported result of multiple devices, always overwrite.
    else if (other.RequiresSubmit)
    {
      m_value = other.Value;
      RequiresSubmit = true;
      return true;
    }

    return false;
  }

  protected override void Save (Hashtable data)
  {
    data ["value"] = m_value;
    data ["requires_submit"] = RequiresSubmit;
  }

  protected override void Load (Hashtable data)
  {
    m_value = HashtableUtils.GetInt (data, "value", InvalidValue);
    RequiresSubmit = HashtableUtils.GetBool (data, "requires_submit", false);
  }


  // === Object methods ===

  public override string ToString ()
  {
    string rating = m_value == InvalidValue ? "invalid" : m_value.ToString();

    if (RequiresSubmit)
      rating += " (not yet submitted)";

    return rating;
  }


  // === Members ===

  private const int InvalidValue = 0;
  private int m_value;
}

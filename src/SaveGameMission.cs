/*
 * Holds one mission's saved progress: leaderboard, medals, starting mounts, best distance and
 * rating. Copying rebuilds every nested element, so the copy shares no element objects with its
 * source. Merging folds another copy of the same mission into this one and reports whether
 * anything changed. Save and Load map the fields to hashtable keys, with nested lists going
 * through SaveGameUtils. Equality compares only the mission id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SaveGameMission :
  SaveGameElement< SaveGameMission >,
  IEquatable< SaveGameMission >
{
  public SaveGameMission ()
  {
  }

  /// <summary>
  /// The parameterless constructor leaves the id null and the leaderboard settings at their
  /// defaults; Load or CopyFrom is expected to fill them.
  /// </summary>
  public SaveGameMission (string missionId, LeaderboardUnits units, LeaderboardSorting sorting)
  {
    m_id = missionId;

    // Leaderboard info needs to be known up-front, since there are missions where leaderboard
    // submission is allowed but we don't want to keep it. Don't want to allow any
    // changes to this afterwards though.
    m_leaderboard.Units = units;
    m_leaderboard.Sorting = sorting;
  }


  public SaveGameLeaderboard Leaderboard
  {
    get { return m_leaderboard; }
  }

  public List< SaveGameMedal > Medals
  {
    get { return m_medals; }
  }

  public List< SaveGameStartingMount > StartingMounts
  {
    get { return m_startingMounts; }
  }

  public int BestDistance
  {
    get { return m_bestDistance; }
    set { m_bestDistance = value; }
  }

  public int Rating
  {
    get { return m_rating.Value; }
    // Setting a value different from the current one marks the rating as needing submission, as
    // SaveGameRating's setter does; setting the same value leaves that flag alone.
    set { m_rating.Value = value; }
  }

  public bool RatingRequiresSubmit
  {
    get { return m_rating.RequiresSubmit; }
    set { m_rating.RequiresSubmit = value; }
  }

  public string Id
  {
    get { return m_id; }
  }


  // === Unwrapping interface ===

  protected override void CopyFrom (SaveGameMission other)
  {
    m_id = other.m_id;

    // The leaderboard, rating, medals and starting mounts are all copied, so no element objects
    // are shared with the source.
    m_leaderboard = other.m_leaderboard.Copy();

    m_medals = new List< SaveGameMedal >();
    foreach (SaveGameMedal otherMedal in other.m_medals)
      m_medals.Add (otherMedal.Copy());

    m_startingMounts = new List< SaveGameStartingMount >();
    foreach (SaveGameStartingMount otherStartingMount in other.m_startingMounts)
      m_startingMounts.Add (otherStartingMount.Copy());

    m_bestDistance = other.m_bestDistance;

    m_rating = other.m_rating.Copy();
  }

  /// <summary>
  /// hasChanged is OR-ed across every part, so one change anywhere makes the whole merge report
  /// true.
  /// </summary>
  protected override bool MergeFrom (SaveGameMission other)
  {
    bool hasChanged = false;

    hasChanged |= Leaderboard.Merge (other.Leaderboard);

    // Merge every medal.
    foreach (SaveGameMedal otherMedal in other.m_medals)
    {
      // Medals are matched by id. A matched medal merges in place; an unmatched one is added as a
      // copy so the other mission's objects are never shared.
      SaveGameMedal medal = m_medals.Find (
        delegate (SaveGameMedal m)
        {
          return m.Id == otherMedal.Id;
        }
      );

      if (medal != null)
        hasChanged |= medal.Merge (otherMedal);
      else
      { 
        // Incoming entries with a null or empty id are dropped rather than added.
        if(string.IsNullOrEmpty(otherMedal.Id)) 
        {
          continue;
        }
        m_medals.Add (otherMedal.Copy());
        hasChanged = true;
      }
    }

    // Merge every starting mount.
    foreach (SaveGameStartingMount otherStartingMount in other.m_startingMounts)
    {
      SaveGameStartingMount startingMount = m_startingMounts.Find (
        delegate (SaveGameStartingMount m)
        {
          return m.Id == otherStartingMount.Id;
        }
      );

      if (startingMount != null)
        hasChanged |= startingMount.Merge (otherStartingMount);
      else 
      {
        if(string.IsNullOrEmpty(otherStartingMount.Id)) 
        {
          continue;
        }
        m_startingMounts.Add (otherStartingMount.Copy());
        hasChanged = true;
      }
    }

    // Merge best distance.
    if (other.m_bestDistance > m_bestDistance)
    {
      hasChanged = true;
      m_bestDistance = other.m_bestDistance;
    }

    // Merge rating.
    hasChanged |= m_rating.Merge (other.m_rating);

    return hasChanged;
  }

  protected override void Save (Hashtable data)
  {
    data ["id"] = m_id;
    data ["leaderboard"] = Leaderboard.ToHashtable();
    data ["medals"] = SaveGameUtils.ListToArrayList (m_medals);
    data ["starting_mounts"] = SaveGameUtils.ListToArrayList (m_startingMounts);
    data ["best_distance"] = m_bestDistance;
    data ["rating"] = m_rating.ToHashtable();
  }

  /// <summary>
  /// The lists are not cleared first, so loaded medals and mounts are appended to whatever the
  /// lists already hold. Missing keys fall back to an empty id and a distance of 0.
  /// </summary>
  protected override void Load (Hashtable data)
  {
    m_id = HashtableUtils.GetString (data, "id", string.Empty);

    m_leaderboard.FromHashtable (HashtableUtils.GetHashtable (data, "leaderboard"));

    SaveGameUtils.ListFromArrayList (m_medals, HashtableUtils.GetArrayList (data, "medals"));

    SaveGameUtils.ListFromArrayList (m_startingMounts, HashtableUtils.GetArrayList (data, "starting_mounts"));
    
    m_bestDistance = HashtableUtils.GetInt (data, "best_distance", 0);

    m_rating.FromHashtable (HashtableUtils.GetHashtable (data, "rating"));
  }


  // === IEquatable interface ===

  public bool Equals (SaveGameMission other)
  {
    // Only the id is compared, so two snapshots of one mission with different progress are equal.
    return m_id == other.m_id;
  }

  // === Object methods ===

  public override bool Equals (object other)
  {
    if (other is SaveGameMission)
      return Equals ((SaveGameMission)other);

    return base.Equals (other);
  }

  /// <summary>
  /// Produces an indented multi-line dump, for example "m1:" followed by the leaderboard, then "
  /// [Medals]" with either one line per medal or "&lt;no entries&gt;".
  /// </summary>
  public override string ToString ()
  {
    StringBuilder sb = new StringBuilder();

    sb.Append (m_id).Append (":\n");

    sb.Append (Leaderboard.ToString());

    sb.Append ("  ").Append ("[Medals]\n");
    if (m_medals.Count > 0)
      foreach (SaveGameMedal m in m_medals)
        sb.Append ("  ").Append ("  ").Append (m.ToString()).Append ("\n");
    else
      sb.Append ("  ").Append ("  ").Append ("<no entries>\n");
    
    sb.Append ("  ").Append ("[Starting Mounts]\n");
    if (m_startingMounts.Count > 0)
      foreach (SaveGameStartingMount m in m_startingMounts)
        sb.Append ("  ").Append ("  ").Append (m.ToString()).Append ("\n");
    else
      sb.Append ("  ").Append ("  ").Append ("<no entries>\n");
    
    sb.Append ("  ").Append ("[Best Distance] ").Append (m_bestDistance.ToString()).Append ("\n");

    sb.Append ("  ").Append ("[Rating] ").Append (m_rating.ToString()).Append ("\n");

    return sb.ToString();
  }

  // === Members ===

  private string m_id;
  private SaveGameLeaderboard m_leaderboard = new SaveGameLeaderboard();
  private List< SaveGameMedal > m_medals = new List< SaveGameMedal >();
  private List< SaveGameStartingMount > m_startingMounts = new List< SaveGameStartingMount >();
  private int m_bestDistance = 0;
  /// <summary>
  /// This field is public, unlike the other fields, so code outside the class can reach the rating
  /// element directly.
  /// </summary>
  public SaveGameRating m_rating = new SaveGameRating();
}

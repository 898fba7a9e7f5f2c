using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public static class SaveGameUtils
{
  // Saving and loading of save-game elements.

  public static ArrayList ListToArrayList< T > (List< T > list)
    where T : SaveGameElement< T >, new ()
  {
    ArrayList al = new ArrayList (list.Count);
    foreach (T t in list)
      al.Add (t.ToHashtable());
    return al;
  }

  public static void ListFromArrayList< T > (List< T > list, ArrayList data)
    where T : SaveGameElement< T >, new ()
  {
    // Each entry must be a Hashtable, or the foreach cast throws; a null list argument also
    // throws.
    foreach (Hashtable ht in data)
    {
      T t = new T();
      t.FromHashtable (ht);

      // Contains uses the element's Equals, so types keyed by id keep the first of any duplicates
      // and ignore later ones.
      if (!list.Contains (t))
        list.Add (t);
    }
  }


  /// <summary>
  /// Returns how many elements were added or changed; for example 2 new and 1 changed out of 5
  /// gives 3.
  /// </summary>
  public static int MergeList< T > (List< T > list, List< T > otherList)
    where T : SaveGameElement< T >, IEquatable< T >, new ()
  {
    int updateCount = 0;

    // Go through all items in the imported list.
    foreach (T otherElement in otherList)
    {
      // Find matching element in our list.
      T element = list.Find (
        delegate (T e)
        {
          return e.Equals (otherElement);
        }
      );

      // Found it in our list.
      if (element != null)
      {
        // Merge it and increment updateCount if there were any changes.
        if (element.Merge (otherElement))
          ++updateCount;
      }
      // Not in our list yet, add a copy.
      else
      {
        // Added elements count as updates, as in MergeDictionary below.
        ++updateCount;
        list.Add (otherElement.Copy());
      }
    }

    // Return count.
    return updateCount;
  }

  public static string ListToDebugString< T > (
    string title,
    List<T> list,
    bool expanded,
    int maxCount = int.MaxValue)
  {
    string str = string.Format ("[{0}] ({1})", title, list.Count);

    if (list.Count > 0 && expanded)
    {
      int count = 0;
      foreach (T value in list)
      {
        // Stops after maxCount items; count then equals maxCount+1, which triggers the truncation
        // note.
        if (++count > maxCount)
          break;

        str += "\n" + value.ToString();
      }

      if (count > maxCount)
        str += "\n... (truncated)";
    }

    return str;
  }


  public static Hashtable DictionaryToHashtable< T > (Dictionary< string, T > dictionary)
    where T : SaveGameElement< T >, new ()
  {
    Hashtable ht = new Hashtable (dictionary.Count);
    foreach (KeyValuePair< string, T > p in dictionary)
      ht [p.Key] = p.Value.ToHashtable();
    return ht;
  }

  public static void DictionaryFromHashtable< T > (Dictionary< string, T > dictionary, Hashtable data)
    where T : SaveGameElement< T >, new ()
  {
    foreach (DictionaryEntry entry in data)
    {
      T t = new T();
      t.FromHashtable ((Hashtable) entry.Value);
      // Entries with the same key replace existing ones instead of merging with them.
      dictionary [(string) entry.Key] = t;
    }
  }


  public static int MergeDictionary< T > (Dictionary< string, T > dictionary, Dictionary< string, T > otherDictionary)
    where T : SaveGameElement< T >, new ()
  {
    int updateCount = 0;

    // Go through all items.
    foreach (KeyValuePair< string, T > p in otherDictionary)
    {
      // Key already in our dictionary.
      T element;
      if (dictionary.TryGetValue (p.Key, out element))
      {
        // Merge it and increment updateCount if there were any changes.
        if (element.Merge (p.Value))
          ++updateCount;
      }
      // Not in our dictionary yet, add a copy.
      else
      {
        // Added keys count as updates, as in MergeList.
        ++updateCount;
        dictionary [p.Key] = p.Value.Copy();
      }
    }

    // Return count.
    return updateCount;
  }


  public static string DictionaryToDebugString< T > (
    string title,
    Dictionary< string, T > dictionary,
    bool expanded,
    int maxCount = int.MaxValue)
  {
    StringBuilder sb = new StringBuilder();

    sb.AppendFormat ("[{0}] ({1})", title, dictionary.Count);

    if (dictionary.Count > 0 && expanded)
    {
      List< string > keys = new List< string > (dictionary.Keys);
      // Keys are sorted case-insensitively so the output is stable however the dictionary is
      // ordered.
      keys.Sort (StringComparer.OrdinalIgnoreCase);

      int count = 0;
      foreach (string key in keys)
      {
        if (++count > maxCount)
          break;

        sb.Append ("\n").Append (key).Append (" = ").Append (dictionary [key]);
      }

      if (count > maxCount)
        sb.Append ("\n... (truncated)");
    }

    return sb.ToString();
  }
}

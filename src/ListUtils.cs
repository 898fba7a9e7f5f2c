using System;
using System.Collections.Generic;

/// <summary>
/// Helpers for lists and arrays (both are IList).
/// </summary>
public static class ListUtils
{
	public static bool Contains<T>(IList<T> list, T value)
	{
		return list != null && list.IndexOf(value) >= 0;
	}

	/// <summary>
	/// The elements of list that are not in other, in list's order.
	/// </summary>
	public static T[] Except<T>(IList<T> list, IList<T> other)
	{
		List<T> result = new List<T>(list.Count);
		foreach (T element in list)
		{
			if (!Contains(other, element))
			{
				result.Add(element);
			}
		}
		return result.ToArray();
	}

	public static T Find<T>(IList<T> list, Predicate<T> match)
	{
		foreach (T element in list)
		{
			if (match(element))
			{
				return element;
			}
		}
		return default(T);
	}

	public static T FindByName<T>(IList<T> list, string name) where T : UnityEngine.Object
	{
		return Find(list, e => e != null && e.name == name);
	}

	/// <summary>
	/// The first element whose own type is exactly type.
	/// </summary>
	public static T FindByType<T>(IList<T> list, Type type)
	{
		return Find(list, e => e != null && e.GetType() == type);
	}

	public static void ForEach<T>(IList<T> list, Action<T> action)
	{
		foreach (T element in list)
		{
			action(element);
		}
	}

	/// <summary>
	/// Removes the matching elements in place, moving the kept ones down, without allocating.
	/// Returns how many were removed.
	/// </summary>
	public static int RemoveAllNoAlloc<T>(List<T> list, Predicate<T> match)
	{
		int kept = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			if (!match(list[i]))
			{
				list[kept++] = list[i];
			}
		}
		int removed = list.Count - kept;
		list.RemoveRange(kept, removed);
		return removed;
	}

	public static void Shuffle<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; --i)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T value = list[i];
			list[i] = list[j];
			list[j] = value;
		}
	}

	/// <summary>
	/// Adds each value the list does not hold yet.
	/// </summary>
	public static void AddRangeUnique<T>(this List<T> list, IEnumerable<T> values)
	{
		if (values == null)
		{
			return;
		}
		foreach (T value in values)
		{
			if (!list.Contains(value))
			{
				list.Add(value);
			}
		}
	}
}

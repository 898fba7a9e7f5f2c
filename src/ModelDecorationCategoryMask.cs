using System;

/// <summary>
/// The kinds of decoration a model carries, combinable as a mask.
/// </summary>
[Flags]
public enum ModelDecorationCategoryMask
{
	Effects = 1
}

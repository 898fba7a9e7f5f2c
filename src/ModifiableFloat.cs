using System;

/// <summary>
/// A float whose read value is the base value passed through every registered callback in turn
/// (for example low gravity capping the location's gravity).
/// </summary>
[Serializable]
public class ModifiableFloat
{
	public delegate void Modify(ref float value);

	public float baseValue;

	[NonSerialized]
	public Modify addCallback;

	public ModifiableFloat(float value)
	{
		baseValue = value;
	}

	public float Value
	{
		get
		{
			float value = baseValue;

			if (addCallback != null)
				addCallback(ref value);

			return value;
		}
	}

	public static implicit operator ModifiableFloat(float value)
	{
		return new ModifiableFloat(value);
	}

	public static implicit operator float(ModifiableFloat modifiableFloat)
	{
		return modifiableFloat == null ? 0.0f : modifiableFloat.Value;
	}
}

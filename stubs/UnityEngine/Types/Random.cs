// Stand-in for the Unity engine: Random, a seedable xorshift128 generator (same seed, same sequence), seeded afresh
// at each start as the engine does.
using System;

namespace UnityEngine
{
	public static class Random
	{
		[Serializable]
		public struct State
		{
			public uint s0;
			public uint s1;
			public uint s2;
			public uint s3;
		}

		static State s_state;

		static Random()
		{
			InitState(Guid.NewGuid().GetHashCode());
		}

		public static void InitState(int seed)
		{
			uint x = (uint)seed;
			uint y = x * 1812433253u + 1u;
			uint z = y * 1812433253u + 1u;
			uint w = z * 1812433253u + 1u;
			s_state.s0 = x;
			s_state.s1 = y;
			s_state.s2 = z;
			s_state.s3 = w;
		}

		static uint NextUInt()
		{
			uint t = s_state.s0 ^ (s_state.s0 << 11);
			s_state.s0 = s_state.s1;
			s_state.s1 = s_state.s2;
			s_state.s2 = s_state.s3;
			s_state.s3 = s_state.s3 ^ (s_state.s3 >> 19) ^ t ^ (t >> 8);
			return s_state.s3;
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (NextUInt() & 0x7FFFFFu) / 8388607f; }
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// min included, max excluded (when max > min).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			long span = (long)max - (long)min;
			if (span > 0)
				return (int)(min + (long)(NextUInt() % (ulong)span));
			return (int)(min - (long)(NextUInt() % (ulong)(-span)));
		}
	}
}

using UnityEngine;

/// <summary>
/// Random picks drawn from UnityEngine.Random, so a seeded run repeats them.
/// </summary>
public static class RandFuncs {
	/// <summary>
	/// Index i comes up with chance weights[i] / sum of weights, so a zero weight never does; with
	/// all weights zero the last index is returned.
	/// </summary>
	public static int Sample(float[] weights) {
		float total = 0f;
		for (int i = 0; i < weights.Length; i++) total += weights[i];

		float pick = Random.Range(0f, total);
		for (int i = 0; i < weights.Length; i++) {
			pick -= weights[i];
			if (pick < 0f) return i;
		}
		return weights.Length - 1;
	}

	/// <summary>
	/// An index from 0 to count - 1.
	/// </summary>
	public static int RndRange(int count) {
		return Random.Range(0, count);
	}
}

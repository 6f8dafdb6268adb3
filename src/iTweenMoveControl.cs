using UnityEngine;

/// <summary>
/// The object that drives a score area tile's iTween moves; ScoreAreaTile only keeps a reference
/// to it.
/// </summary>
public class iTweenMoveControl : MonoBehaviour {
}

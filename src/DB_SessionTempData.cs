using UnityEngine;

/// <summary>
/// Per-board counters for one session. Initialize sets every string to empty rather than null, so
/// callers can read Length or append without a null check.
/// </summary>
public class DB_SessionTempData  {

	public bool leveled_up_dirty;

	/** Number of seconds that the player has spent on the current board in scrambles and word ways **/
	public float time_spent_on_board;

	/** Number of points that the player has scored on the current board in scrambles and word ways **/
	public int points_scored_on_board;

	/** Total number of bonuses scored on current level */
	public int num_bonuses_scored;

	/** Bonus types scored on current level */
	public string bonus_types_scored;

	/** Powerups the player has remaining to use on a board **/
	public string power_ups_remaining;

	/** Powerups currently running on a board from a user selection **/
	public string powerups_running;

	public void Initialize(){

		this.leveled_up_dirty = false;

		this.time_spent_on_board = 0f;

		this.points_scored_on_board = 0;

		this.num_bonuses_scored = 0;

		this.bonus_types_scored = string.Empty;

		this.power_ups_remaining = string.Empty;

		this.powerups_running = string.Empty;
	}
}

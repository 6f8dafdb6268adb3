/// <summary>
/// The running game's state: the board in play, the round's totals and the level progress, over the
/// per-board data of DB_SessionTempData. GameDataController makes a new one and Resets it for each
/// game.
/// </summary>
public class DB_WordWays_GameData : DB_SessionTempData {

	/** Words of the board in play: its answer, its shuffled letters and what the player wrote **/
	public string original_word;
	public string current_scrambled_word;
	public string current_written_word;
	public int current_board_seed;

	/** Level of the player, and of the boards being made **/
	public int current_game_level;
	public int next_game_board_level;
	public int current_game_score_progression;
	public int current_game_cleared_boards;
	public int game_boards_created_progress;

	/** Board indices: the one in play, the next one to make, and how many the game opens with **/
	public int current_game_board_index;
	public int next_game_board_index;
	public int start_game_board_index;
	/** Seconds until the next board drops in **/
	public float next_game_board_time;

	/** Round totals **/
	public int current_round_score;
	public int current_round_letters_used;
	public int current_round_bonuses;
	public string current_round_bonus_pickups;
	public string current_round_best_word;
	public int current_round_best_word_score;
	public float current_round_time;
	public float current_round_freeze_time;
	public float current_round_multiplier_time;
	public int powerup_hint_activated;

	/// <summary>
	/// Back to the start of a game: level 1, no boards, no score. next_game_board_time is left at 0
	/// so that GameDataController seeds it from the level.
	/// </summary>
	public void Reset() {
		Initialize();

		original_word = current_scrambled_word = current_written_word = string.Empty;
		current_board_seed = 0;

		current_game_level = next_game_board_level = 1;
		current_game_score_progression = current_game_cleared_boards = game_boards_created_progress = 0;

		current_game_board_index = next_game_board_index = 0;
		// The first board to play and two waiting in the stack.
		start_game_board_index = 3;
		next_game_board_time = 0f;

		current_round_score = current_round_letters_used = current_round_bonuses = current_round_best_word_score = 0;
		current_round_bonus_pickups = current_round_best_word = string.Empty;
		current_round_time = current_round_freeze_time = current_round_multiplier_time = 0f;
		powerup_hint_activated = 0;
	}
}

/*
 * Defines the record shapes for a game session: a session holds a list of rounds, a round holds a
 * list of boards, and each board keeps its layout, word and both players' submissions. Numeric ids
 * and scores start at -1, and submitted strings start at "-", until they are set. A round maps a
 * user id to a player slot only after RegisterPlayers, while a board takes scores by player flag.
 * DB_UpdatePacketGameData groups a user with three lists of sessions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// Game Board
public class DB_GameBoard
{
	public long board_id 					= -1;
	public long round_id 					= -1;
	public int board_index 					= -1;
	public int board_type 					= -1;
	public int board_category				= -1;
	public int board_random_seed 			= -1;
	public string word_scrambled 			= string.Empty;
	public string word_original 			= string.Empty;

	public int player1_word_score			= 0;
	public int player2_word_score			= 0;	
	
	public string player1_word_submitted 	= "-";
	public string player2_word_submitted 	= "-";
	
	public string player1_bonuses_scored	= "-";
	public string player2_bonuses_scored	= "-";
	
	public string player1_powerups_submitted= "-";
	public string player2_powerups_submitted= "-";
	
	public float player1_time_taken 		= -1.0f;
	public float player2_time_taken			= -1.0f;
	public bool initialized					= false;
	
	public void SetBoardData( int boardIndex, int boardType, int boardCategory, int boardRandomSeed, string wordOriginal, string wordScrambled )
	{
		board_index = boardIndex;
		board_type = boardType;
		board_category = boardCategory;
		board_random_seed = boardRandomSeed;
		word_original = wordOriginal;
		word_scrambled = wordScrambled;
	}
	
	/// <summary>
	/// Writes player 1's fields when player1 is true, even if player2 is also true; with both flags
	/// false nothing changes.
	/// </summary>
	public void SubmitBoardScore( int score, float time, string word, string bonuses, string powerups, bool player1, bool player2 )
	{
		if( player1 )
		{
			player1_word_score = score;
			player1_time_taken = time;
			player1_word_submitted = word;
			player1_bonuses_scored = bonuses;
			player1_powerups_submitted = powerups;
		}
		else if( player2 )
		{
			player2_word_score = score;
			player2_time_taken = time;
			player2_word_submitted = word;
			player2_bonuses_scored = bonuses;
			player2_powerups_submitted = powerups;
		}
	}
	
};

// Game Round
public class DB_GameRound
{
	public long round_id = -1;
	public long session_id = -1;
	public int round_index = -1;
	public int player1_round_score = -1;
	public int player2_round_score = -1;
	public bool round_completed 	= false;
	
	// Game board array
	public List<DB_GameBoard> game_boards; 
	
	// we need the two player id's to register the score that is submitted
	[NonSerialized]
	private long player1 = -1;
	[NonSerialized]
	private long player2 = -1;
	
	// Constructor - initialize the GameBoards array list
	public DB_GameRound()
	{
		game_boards = new List<DB_GameBoard>();	
	}
	
	/// <summary>
	/// Must run before UpdateRoundScore; until then both player slots hold -1.
	/// </summary>
	public void RegisterPlayers( long p1, long p2 )
	{
		this.player1 = p1;
		this.player2 = p2;
	}
	
	/// <summary>
	/// Matches userId against the registered ids, player 1 first. An unknown id changes nothing;
	/// before RegisterPlayers, a userId of -1 would set player 1's score.
	/// </summary>
	public void UpdateRoundScore( long userId, int score )
	{
		if( userId == player1 )
		{
			player1_round_score = score;
		}
		else if( userId == player2 )
		{
			player2_round_score = score;
		}
	}
	
	// Add a new game board instance to the round
	public void AddGameBoard( DB_GameBoard board )
	{
		game_boards.Add( board );
	}
	
	// Gets a game board by index
	public DB_GameBoard GetGameBoard( int index )
	{
		// Returns null for an index at or past the end, for example index 3 with three boards, or
		// when the round has no boards yet.
		if( game_boards.Count > 0 && game_boards.Count > index )
		{
			return game_boards[index];
		}
		return null;
	}
};


// Game Session
[System.Serializable]
public class DB_GameSession : MonoBehaviour
{
	#region Data
	
	public long session_id	= -1;
	public long player1_user_id = -1;
	public long player2_user_id = -1;
	public int session_type = -1;
	public int current_round = -1;
	public bool session_started = false;
	public long next_player_id = -1;
	public long current_player_id = -1;
	/// <summary>
	/// Each timestamp defaults to the UTC time at which the session object is constructed.
	/// </summary>
	public System.DateTime time_start = DateTime.UtcNow;
	public System.DateTime time_finish = DateTime.UtcNow;
	public System.DateTime time_lastround = DateTime.UtcNow;
	public System.DateTime time_last_update = DateTime.UtcNow;
	public int player1_session_score = -1;
	public int player2_session_score = -1;
	public bool game_tied = false;
	public long game_winner = -1;
	public long game_loser = -1;
	
	public List<DB_GameRound> game_rounds;
	
	public string player1_name = string.Empty;
	public string player2_name = string.Empty;	
	
	public string player1_pic_square = string.Empty;
	public string player2_pic_square = string.Empty;
	
	public string jsonData;
	
	#endregion

	/// <summary>
	/// The rounds list is created here, so a new session can take rounds right away, as
	/// CreateNewSinglePlayerSession does.
	/// </summary>
	public DB_GameSession()
	{
		game_rounds = new List<DB_GameRound>();
	}
}

public class DB_UpdatePacketGameData
{
	public DB_User user;
	
	public List<DB_GameSession>	your_games;
	public List<DB_GameSession>	their_games;
	public List<DB_GameSession>	old_games;
};

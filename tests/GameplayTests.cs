using System.Linq;
using Xunit;
using GR = GlobalReferences;

// The gameplay jobs, from a tap on Play to game over, driven by the example's commands.
public class GameplayTests
{
	/// <summary>
	/// Read afresh on each use, so after a submit or a pass it returns the new board and not the
	/// one a test started on.
	/// </summary>
	static GameDataController Data { get { return GameDataController.Instance; } }
	static GameBoard Board { get { return GameBoardController.Instance.currentGameBoard; } }

	// Taps Play, then the shop's Start, and waits out the Get Ready count.
	internal static Game Play(GR.PowerupType powerup = GR.PowerupType.PowerupType_None, bool remote = false, int awarded = 1)
	{
		var game = new Game(remote: remote);
		// A starting powerup as the debug switch gives one.
		SaveData_Local_Controller.Instance.switch_debug_starting_powerups = powerup != GR.PowerupType.PowerupType_None;
		SaveData_Local_Controller.Instance.debug_starting_powerup = powerup;
		// Both awards are raised together and only above one. A call with awarded 2 gives a second
		// tap of the powerup button, whether it holds a freeze or a star.
		if (awarded > 1) SaveData_Local_Controller.Instance.ceServerSettingsData.multiplier_awarded = SaveData_Local_Controller.Instance.ceServerSettingsData.freeze_awarded = awarded;
		// The final wait outlasts the Get Ready count, so callers can tap the board and read the
		// timer at once.
		game.Run("tap PlayButton", "tap StartButton", "wait 4.2");
		return game;
	}

	// Taps the board's letters of a word, one a tap, as a player does.
	internal static void Spell(Game game, string letters)
	{
		// A tapped piece leaves the letter state, so a repeated letter is taken from the next
		// matching piece. A letter the board lacks makes First throw.
		foreach (char c in letters)
		{
			GameBoardSetupPiece piece = Board.setupBoardPieces.First(p => p.eState == GameBoardSetupPiece.eSetupPiece_State.eSTATE_LETTER && p.letterTile.characterString == c.ToString());
			// The half second lets each letter land in the score row before the next tap, since
			// callers read the row right after.
			game.Run("tap " + Board.name + "/" + piece.name, "wait 0.5");
		}
	}

	/// <summary>
	/// Counts only pieces still showing a letter; tiles moved to the score row are not counted.
	/// </summary>
	static int LettersOnBoard() { return Board.setupBoardPieces.Count(p => p.eState == GameBoardSetupPiece.eSetupPiece_State.eSTATE_LETTER); }

	[Fact]
	public void LettersGoToTheScoreRowInOrderAndATappedTileReturnsItAndTheRest()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		Spell(game, word.Substring(0, 3));
		Assert.Equal(word.Substring(0, 3), Data.wwGameData.current_written_word);
		Assert.Contains("ScoreArea/T2/Tile/Letter: \"" + word[2] + "\"", game.Show());
		// Tapping T1 returns that tile and every tile after it: of three letters only the first
		// stays. On a five-letter word this leaves four letters on the board.
		game.Run("tap ScoreArea/T1", "wait 0.5");
		Assert.Equal(word.Substring(0, 1), Data.wwGameData.current_written_word);
		Assert.Equal(word.Length - 1, LettersOnBoard());
		Assert.DoesNotContain("ScoreArea/T1/Tile/Letter", game.Show());
	}

	[Fact]
	public void AUsedBoardLetterTakesNoSecondTapUntilItIsReturned()
	{
		Game game = Play();
		string tap = "tap " + Board.name + "/" + Board.setupBoardPieces[0].name;
		// The second tap of the same piece must be ignored, leaving one letter and no tile T1.
		game.Run(tap, "wait 0.5", tap, "wait 0.5");
		Assert.Equal(1, Data.wwGameData.current_written_word.Length);
		Assert.DoesNotContain("ScoreArea/T1/Tile/Letter", game.Show());
		// T0 is the only tile, so this returns the letter and makes the piece tappable again.
		game.Run("tap ScoreArea/T0", "wait 0.5", tap, "wait 0.5");
		Assert.Equal(Board.setupBoardPieces[0].letterTile.characterString, Data.wwGameData.current_written_word);
	}

	[Fact]
	public void AnInvalidWordLeavesSubmitDisabledAndScoresNothing()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		// The last two letters followed by the first; the next assert checks that this is not a
		// dictionary word rather than assuming it.
		Spell(game, word.Substring(word.Length - 2) + word.Substring(0, 1));
		Assert.False(WordDictionary.Instance.DoesWordExist(Data.wwGameData.current_written_word));
		Assert.Contains("SubmitButton: [SubmitButtonDisabled]", game.Show());
		Assert.Contains("does not take taps", game.Run("tap SubmitButton", "wait 3"));
		Assert.Equal(0, Data.wwGameData.current_round_score);
	}

	[Fact]
	public void AValidWordScoresItsLettersBonusesAndPerfectBonusAndTheNextBoardComes()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		Spell(game, word);
		int letters = word.Sum(c => GR.GetLetterPointValue(c.ToString()));
		// Each pickup counts its distance from PlusOne plus one: PlusOne is 1 and the type after
		// it is 2. The sum relies on the enum keeping that order.
		int bonus = ScoreAreaController.Instance.currentWordScoreTiles.Sum(t => t.bonusType == GR.BonusPickupType.BonusPickupType_None ? 0 : t.bonusType - GR.BonusPickupType.BonusPickupType_PlusOne + 1);
		// The first board must carry a bonus, or this test would not cover bonuses at all.
		Assert.True(bonus > 0);
		Assert.Contains("SubmitButton: [SubmitButton]", game.Show());
		game.Run("tap SubmitButton", "wait 4");
		// The perfect bonus is 5 for each letter past four. Nine letters worth 12 with bonuses of
		// 3 score 12 + 3 + 25 = 40.
		int score = letters + bonus + (word.Length - 4) * 5;
		Assert.Equal(score, Data.wwGameData.current_round_score);
		Assert.Contains("ScoreDisplay: \"" + score + "\"", game.Show());
		Assert.Equal(1, Data.wwGameData.current_game_board_index);
		Assert.NotEqual(word, Data.wwGameData.original_word);
		Assert.Equal(Data.wwGameData.original_word.Length, LettersOnBoard());
	}

	[Fact]
	public void TheStrongerOfTwoWordBonusesMultipliesTheWord()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		Spell(game, word);
		var tiles = ScoreAreaController.Instance.currentWordScoreTiles;
		// All pickups are cleared first, so only the two word bonuses below affect the score.
		foreach (ScoreAreaTileController t in tiles) t.bonusType = GR.BonusPickupType.BonusPickupType_None;
		tiles[0].bonusType = GR.BonusPickupType.BonusPickupType_TripleWord;
		tiles[word.Length - 1].bonusType = GR.BonusPickupType.BonusPickupType_DoubleWord;
		game.Run("tap SubmitButton", "wait 4");
		// Only the triple applies, not triple times double. Six letters worth 10 score 30 + 10 =
		// 40.
		Assert.Equal(word.Sum(c => GR.GetLetterPointValue(c.ToString())) * 3 + (word.Length - 4) * 5, Data.wwGameData.current_round_score);
	}

	[Fact]
	public void ClearingABonusLineSpawnsAPickupAndReturningALetterBlocksItAgain()
	{
		Game game = Play();
		// A new board's lines sit at the back layer's depth.
		Assert.All(Board.gameBoardBonusLines, l => Assert.Equal(BonusLine.BONUS_LINE_Z_BACK, l.bonusLine._pathControl.transform.localPosition.z));
		GameBoardBonusLines line = Board.gameBoardBonusLines[0];
		// Only the line's own pieces are tapped, so exactly one pickup can spawn, as the Single
		// below requires.
		foreach (GameBoardSetupPiece piece in line.setupPieces) game.Run("tap " + Board.name + "/" + piece.name, "wait 0.5");
		// The extra second lets the pickup land on its tile before it is read.
		game.Run("wait 1");
		Assert.True(line.IsBonusLineCleared());
		ScoreAreaTileController tile = ScoreAreaController.Instance.currentWordScoreTiles.Single(t => t.bonusType != GR.BonusPickupType.BonusPickupType_None);
		Assert.Contains(tile.name + "/Bonus: [bonus_", game.Show());
		Assert.Contains("Line0/Path/Line: [combo_lineflat_activated]", game.Show());
		// T0 returns the whole row, which puts the line's letters back and blocks it again.
		game.Run("tap ScoreArea/T0", "wait 1");
		Assert.False(line.IsBonusLineCleared());
		Assert.Equal(GR.BonusPickupType.BonusPickupType_None, tile.bonusType);
		Assert.DoesNotContain("/Bonus: [", game.Show());
		// The flash of the line blocked again has faded out.
		Assert.DoesNotContain("Line0/Path/Fx", game.Show());
	}

	[Fact]
	public void AScoreTileReportsTheBonusItLosesAndTheStateItLeaves()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		GameBoardBonusLines line = Board.gameBoardBonusLines[0];
		// The line's letters go last: its pickup lands on a tile holding a letter, and the last letter's return blocks the line.
		foreach (GameBoardSetupPiece piece in Board.setupBoardPieces.Where(p => !line.setupPieces.Contains(p)).Concat(line.setupPieces)) game.Run("tap " + Board.name + "/" + piece.name, "wait 0.5");
		game.Run("wait 1");
		// The pickup may land on any tile, so the tile is looked up through the line instead of by
		// name.
		ScoreAreaTileController tile = ScoreAreaBonusController.Instance.GetBonusDataByBonusLine(line).scoreAreaTile;
		// deleted starts at None, so an event that never fires fails the assert.
		GR.BonusPickupType bonus = tile.bonusType, deleted = GR.BonusPickupType.BonusPickupType_None;
		tile.eventScoreAreaTileBonusDeleted += (t, type) => deleted = type;
		// The last tile holds the line's last letter; returning it deletes the pickup.
		game.Run("tap ScoreArea/T" + (word.Length - 1), "wait 1");
		Assert.NotEqual(GR.BonusPickupType.BonusPickupType_None, bonus);
		Assert.Equal(bonus, deleted);
		// A tile sent offscreen by a submit reports the state it left.
		var left = ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN;
		tile.onScoreAreaTileActiveStateChanged += (from, to) => { if (to == ScoreAreaTileController.eScoreAreaTileActiveState.STATE_OFFSCREEN) left = from; };
		// Empties the row so the full word can be spelled again for a submit.
		game.Run("tap ScoreArea/T0", "wait 1");
		Spell(game, word);
		game.Run("tap SubmitButton", "wait 1");
		Assert.Equal(ScoreAreaTileController.eScoreAreaTileActiveState.STATE_ONSCREEN, left);
	}

	[Fact]
	public void PassShufflesANewWordOnTheSameBoardAndWaitsOutItsCooldown()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		GR.GameBoardType type = Board.boardType;
		Spell(game, word.Substring(0, 2));
		// Two letters are spelled first to show that a pass also returns letters already taken.
		game.Run("tap PassButton", "wait 2");
		Assert.Equal(type, Board.boardType);
		Assert.NotEqual(word, Data.wwGameData.original_word);
		Assert.Equal(0, Data.wwGameData.current_game_board_index);
		Assert.Equal(word.Length, LettersOnBoard());
		// The label counts down the cooldown, and taps are refused until it shows Pass again.
		Assert.Contains("PassButton/Label: \"2\"", game.Show());
		Assert.Contains("does not take taps", game.Run("tap PassButton"));
		game.Run("wait 4");
		Assert.Contains("PassButton/Label: \"Pass\"", game.Show());
		// A second pass after the cooldown must deal a fresh full word as well.
		game.Run("tap PassButton", "wait 2");
		Assert.Equal(word.Length, LettersOnBoard());
	}

	[Fact]
	public void PassOnANineLetterBoardBringsAFullRowWhileTheOldOneFalls()
	{
		Game game = Play();
		Spell(game, Data.wwGameData.original_word);
		game.Run("tap SubmitButton", "wait 4");
		// Relies on the run dealing a nine-letter word as its second board.
		Assert.Equal(9, Data.wwGameData.original_word.Length);
		game.Run("tap PassButton", "wait 2");
		// All nine old tiles fall while the new row fills, so both rows hold nine tiles at once.
		Assert.Equal(9, ScoreAreaController.Instance.fallingScoreTiles.Count);
		string word = Data.wwGameData.original_word;
		Spell(game, word);
		Assert.Equal(9, ScoreAreaController.Instance.currentWordScoreTiles.Count);
		Assert.Contains(ScoreAreaController.Instance.currentWordScoreTiles[8].name + "/Tile/Letter: \"" + word[8] + "\"", game.Show());
	}

	[Fact]
	public void DelReturnsTheLastLetterAndClearReturnsAllAndTurnsSubmitOff()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		Spell(game, word.Substring(0, 3));
		game.Run("tap DelButton", "wait 0.5");
		Assert.Equal(word.Substring(0, 2), Data.wwGameData.current_written_word);
		string screen = game.Show();
		Assert.Contains("ScoreArea/T1/Tile/Letter: \"" + word[1] + "\"", screen);
		Assert.DoesNotContain("ScoreArea/T2/Tile/Letter", screen);
		Assert.Equal(word.Length - 2, LettersOnBoard());
		Spell(game, word.Substring(2));
		Assert.Contains("SubmitButton: [SubmitButton]", game.Show());
		game.Run("tap ClearButton", "wait 0.5");
		Assert.Equal("", Data.wwGameData.current_written_word);
		Assert.Equal(word.Length, LettersOnBoard());
		Assert.DoesNotContain("ScoreArea/T0/Tile/Letter", game.Show());
		Assert.Contains("does not take taps", game.Run("tap SubmitButton"));
	}

	[Fact]
	public void DelOrClearWhileALetterFliesToTheRowReturnsItToTheBoard()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		foreach (string button in new[] { "DelButton", "ClearButton" })
		{
			// No wait between the tap and the button: the letter is still in flight when Del or
			// Clear is tapped.
			game.Run("tap " + Board.name + "/" + Board.setupBoardPieces[0].name, "tap " + button, "wait 1");
			Assert.Equal("", Data.wwGameData.current_written_word);
			Assert.Equal(word.Length, LettersOnBoard());
		}
		Spell(game, word);
		Assert.Equal(word, Data.wwGameData.current_written_word);
	}

	[Fact]
	public void PauseStopsTheTimerAndTheBoardAndResumeGoesOnThroughGetReady()
	{
		Game game = Play();
		string tap = "tap " + Board.name + "/" + Board.setupBoardPieces[0].name;
		// The board tap comes after the pause and must be ignored.
		game.Run("wait 5", "tap PauseButton", tap, "wait 0.5");
		Assert.Equal("", Data.wwGameData.current_written_word);
		Assert.Contains("does not take taps", game.Run("tap PassButton"));
		float left = Data.tetrisBoardTime;
		game.Run("wait 10");
		Assert.Equal(left, Data.tetrisBoardTime);
		// Resume replays Get Ready, and the 3.2 second wait below lets it finish before the next
		// tap.
		game.Run("resume", "wait 1");
		Assert.Contains("GetReady/Text: \"Get Ready\"", game.Show());
		game.Run("wait 3.2", tap, "wait 5");
		Assert.Equal(1, Data.wwGameData.current_written_word.Length);
		// Five seconds of play took more than four off the timer, so it ran again after Get Ready.
		Assert.True(Data.tetrisBoardTime < left - 4);
		left = Data.tetrisBoardTime;
		game.Run("tap PauseButton", "wait 5");
		Assert.Equal(left, Data.tetrisBoardTime);
	}

	[Fact]
	public void APauseDuringScoringBringsTheNextBoardAfterResume()
	{
		Game game = Play();
		string word = Data.wwGameData.original_word;
		Spell(game, word);
		// The pause lands 0.2 seconds into scoring. The long wait after resume lets scoring and
		// the next board finish.
		game.Run("tap SubmitButton", "wait 0.2", "tap PauseButton", "wait 5", "resume", "wait 6");
		Assert.Equal(1, Data.wwGameData.current_game_board_index);
		Assert.NotEqual(word, Data.wwGameData.original_word);
		Assert.Equal(Data.wwGameData.original_word.Length, LettersOnBoard());
		float left = Data.tetrisBoardTime;
		// The timer must run again once the next board is in.
		game.Run("wait 2");
		Assert.True(Data.tetrisBoardTime < left);
	}

	[Fact]
	public void BoardsArriveOnTheTimerAndScoringEnoughLevelsUp()
	{
		Game game = Play();
		// A game starts with three boards in the preview. One more arrives within 21 seconds.
		Assert.Equal(3, PreviewGameBoardController.Instance.incomingPreviewBoards.Count);
		game.Run("wait 21");
		Assert.Equal(4, PreviewGameBoardController.Instance.incomingPreviewBoards.Count);
		// Two free slots of six raise the stack's warning; one board fewer drops it.
		Assert.Matches(@"Preview/Stack/P3: \[board_(?!empty)", game.Show());
		Assert.Contains("Preview/Warning: [warning]", game.Show());
		for (int i = 0; i < 2; i++)
		{
			Spell(game, Data.wwGameData.original_word);
			game.Run("tap SubmitButton", "wait 3");
			// Two submits make a level: Level Up shows only after the second one.
			Assert.Equal(i == 1, game.Show().Contains("LevelUp/Text: \"Level Up\""));
			// Each submit takes a board from the stack, which drops it below the warning.
			Assert.DoesNotContain("Preview/Warning", game.Show());
			game.Run("wait 3");
		}
		Assert.Equal(2, Data.wwGameData.current_game_level);
		Assert.Contains("LevelDisplay: \"2\"", game.Show());
		Assert.DoesNotContain("LevelUp/Text", game.Show());
		// The first board made in the new level comes from its first-board table.
		int made = Data.dbCurrentGameRound.game_boards.Count;
		game.Run("wait 20");
		Assert.Equal((int)GR.GameBoardType.Type_5C, Data.dbCurrentGameRound.game_boards[made].board_type);
	}

	// Starts a game holding a powerup (as many as the server's settings award) and taps it.
	static Game PlayWith(GR.PowerupType type, int awarded = 1)
	{
		Game game = Play(type, awarded: awarded);
		// The short wait lets the powerup begin before the caller reads its effect.
		game.Run("tap PowerupButton", "wait 0.2");
		return game;
	}

	[Fact]
	public void FreezeStopsTheTimerStarDoublesTheWordAndHintSpellsIt()
	{
		// Two freezes are awarded so that a second one can be tapped after the first ends.
		Game game = PlayWith(GR.PowerupType.PowerupType_FreezeTime, 2);
		float left = Data.tetrisBoardTime;
		Assert.Contains("TimeDisplay/Icon: [Timer_Frozen]", game.Show());
		// One ice piece's transform is kept, so its depth can be compared across both freezes.
		UnityEngine.Transform ice = GameHudController.Instance.freezeEffect.scoreAreaPieces[1].transform;
		float depth = ice.position.z;
		game.Run("wait 5");
		Assert.Equal(left, Data.tetrisBoardTime);
		// Five plus six seconds outlasts the freeze; the timer must have moved on after it.
		game.Run("wait 6");
		Assert.False(GameHudController.Instance.freezeEffect.running);
		Assert.Contains("TimeDisplay/Icon: [Timer]", game.Show());
		Assert.True(Data.tetrisBoardTime < left);
		// A second freeze of the game lays its ice at the same depth as the first.
		game.Run("tap PowerupButton", "wait 0.2");
		Assert.True(GameHudController.Instance.freezeEffect.running);
		Assert.Equal(depth, ice.position.z);

		// Each powerup gets a fresh game, so an effect cannot carry over between them.
		game = PlayWith(GR.PowerupType.PowerupType_Star);
		string word = Data.wwGameData.original_word;
		Spell(game, word);
		// The star doubles letters and pickups but not the perfect bonus. A base of 20 on six
		// letters scores 40 + 10 = 50.
		int baseScore = ScoreAreaController.Instance.currentWordScoreTiles.Sum(t => t.GetBoardSetupPiece().letterTile.letterValue + (t.bonusType == GR.BonusPickupType.BonusPickupType_None ? 0 : t.bonusType - GR.BonusPickupType.BonusPickupType_PlusOne + 1));
		game.Run("tap SubmitButton", "wait 4");
		Assert.Equal(baseScore * 2 + (word.Length - 4) * 5, Data.wwGameData.current_round_score);

		game = PlayWith(GR.PowerupType.PowerupType_Hint);
		// The hint needs up to three seconds to spell the whole word.
		game.Run("wait 3");
		Assert.Equal(Data.wwGameData.original_word, Data.wwGameData.current_written_word);
		Assert.Contains("SubmitButton: [SubmitButton]", game.Show());
	}

	[Fact]
	public void ASecondStarTappedAsTheFirstEndsKeepsItsEffectUntilItEnds()
	{
		// Two stars are awarded so that a second one can be tapped as the first ends.
		Game game = PlayWith(GR.PowerupType.PowerupType_Star, 2);
		HudEvent_MultiplierEffect effect = GameHudController.Instance.multiplierEffect;
		// The first star's ten seconds run out; the second is tapped while the first one's exit plays.
		game.Run("wait 10.4", "tap PowerupButton", "wait 0.4");
		Assert.True(Data.multiplierTimeRunning);
		Assert.True(effect.running);
		Assert.True(effect.radial_gradient1.renderer.enabled);
		// Eleven seconds outlasts the second star, after which its effect must be hidden.
		game.Run("wait 11");
		Assert.False(Data.multiplierTimeRunning);
		Assert.False(effect.radial_gradient1.renderer.enabled);
	}

	[Fact]
	public void ABoardWithNoFreeSlotEndsTheGameKeepsTheBestsAndShowsGameOver()
	{
		Game game = Play();
		// One word is scored first, so the final score and the saved best are not zero.
		Spell(game, Data.wwGameData.original_word);
		game.Run("tap SubmitButton", "wait 4");
		int score = Data.wwGameData.current_round_score;
		// A hundred seconds without play lets boards pile up until one finds no free slot.
		game.Run("wait 100");
		Assert.False(Data.gameStarted);
		Assert.True(Data.dbCurrentGameRound.round_completed);
		// The local account logs its user id as -1.
		Assert.Contains("event EndGame: user_id=-1, score=" + score, game.log.ToString());
		Assert.Equal(score, UserAccount_Controller.Instance.controllerData.user.best_score);
		// Three more seconds let the Game Over page count up to the score.
		Assert.Contains("UIPage_GameOver(Clone)/Panel/ScoreHighlight: \"" + score + "\"", game.Run("wait 3", "show"));
		game.Run("tap UIPage_GameOver(Clone)/Panel/PlayButton", "wait 1");
		Assert.Contains("GetReady/Text: \"Get Ready\"", game.Show());
		game.Run("wait 4");
		Assert.True(Data.gameStarted);
		Assert.DoesNotContain("GetReady/Text", game.Show());
	}
}

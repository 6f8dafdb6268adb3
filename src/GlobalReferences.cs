/*
 * Holds the enums, prefab and sprite names, texts and tunings the game shares, plus lookups that
 * turn a value into a score, a board size, a bonus category or a sprite name. Several lookups read
 * an enum's own member name or position rather than a table. Board size takes the character after
 * "Type_", sprite names lower-case the text after a prefix, and bonus categories compare against
 * the first member of each category. Renaming or reordering those members therefore changes the
 * lookups' results with no compile error.
 */
using System;

/// <summary>
/// The game's shared enums, constants and lookups. Each UIPageType name is also the resource name
/// of that page's prefab.
/// </summary>
public static class GlobalReferences {
	//==================================================================
	// Enums
	//==================================================================
	public enum AppStepType { AppStep_Undefined, AppStep_SplashScreen, AppStep_InitData, AppStep_LoadGame, AppStep_PostLoadLogic, AppStep_MainGameUI, AppStep_Gameplay, AppStep_GameOver }
	/// <summary>
	/// Program lists UIMENU_CAMERA and UIDIALOG_CAMERA in the same order as the UIMenuCamera and
	/// UIDialogCamera objects it hands to UIPage_Controller.
	/// </summary>
	public enum CameraType { UIMENU_CAMERA, UIDIALOG_CAMERA, GAME_CAMERA, CAMERA_TYPE_MAIN_MENU }
	public enum UIPageType { UIPage_None, UIPage_Loading, UIPage_PlayGame, UIPage_GameOver, UIPage_GameOverSummary, UIPage_GameOverPowerup, UIPage_CustomNormal, UIPage_WatchVideo }
	public enum UIPageTransition { Show_PopUp, Show_PopUpTop, Show_PopUpBottom, Transition_PopUp, Transition_PopUpTop, Transition_PopUpBottom, Transition_SlideBottom, Transition_SlideRight, Transition_SlideTop }
	public enum UIPageButtonArrangement { Arrangement_None, Arrangement_Ok, Arrangement_OkCancel, Arrangement_Yes, Arrangement_YesNo, Arrangement_Skip, Arrangement_SkipOk }
	// The real powerups are 1 to 3, so a pick from 1..3 casts straight to one.
	public enum PowerupType { PowerupType_None, PowerupType_FreezeTime, PowerupType_Hint, PowerupType_Star, PowerupType_Any }
	// In rising strength within each category; the categories follow in the same order.
	public enum BonusPickupType {
		BonusPickupType_None,
		/// <summary>
		/// GetBonusCategoryType tests each value against DoubleWord, then DoubleLetter, then
		/// PlusOne, so a new member must sit inside its category's run. GetBonusShortName also
		/// lower-cases each name into sprite names.
		/// </summary>
		BonusPickupType_PlusOne, BonusPickupType_PlusTwo, BonusPickupType_PlusThree, BonusPickupType_PlusFour, BonusPickupType_PlusFive,
		BonusPickupType_DoubleLetter, BonusPickupType_TripleLetter, BonusPickupType_QuadLetter,
		BonusPickupType_DoubleWord, BonusPickupType_TripleWord, BonusPickupType_QuadWord
	}
	// 0 to 2 match the point, letter and word indices of the bonus distributions.
	public enum BonusPickupCategory { BonusPickupCategory_None = -1, BonusPickupCategory_PointBonus, BonusPickupCategory_LetterPointBonus, BonusPickupCategory_WordPointBonus }
	/// <summary>
	/// The string overload of GetBonusPickupSpriteName computes these by value, with 2 added when
	/// not a score area and 1 added for glow, so this order must stay.
	/// </summary>
	public enum BonusPickupSpriteType { BonusPickupSpriteType_ScoreArea, BonusPickupSpriteType_ScoreAreaGlow, BonusPickupSpriteType_ScoreAreaNubbin, BonusPickupSpriteType_ScoreAreaNubbin_Glow }
	// The digit in each name is the board's number of letters.
	public enum GameBoardType { eNONE = -1, Type_Empty, Type_5C, Type_6Pyramid, Type_6Vertical, Type_7Cross, Type_7H, Type_8Diamond, Type_9Pyramid }
	/// <summary>
	/// Only LevelUp gets a board mark from GetBoardPropertySpriteName.
	/// </summary>
	public enum GameBoardCategory { GameBoardCategory_Normal, GameBoardCategory_LevelUp }
	public enum InputControllerType { Input_All, Input_Gameplay, Input_GameplayNoPass, Input_GameBoard, Input_ScoreArea, Input_Submit, Input_Powerups, Input_Menu, Input_BonusLines, Input_ScoreAreaBonus }
	public enum Helper_RelativePositionType { RelativePosition_Top, RelativePosition_TopRight, RelativePosition_Right, RelativePosition_BottomRight, RelativePosition_Bottom, RelativePosition_BottomLeft, RelativePosition_Left, RelativePosition_TopLeft }
	public enum DebugLevel { TUTORIAL }
	public enum UnlockType { UnlockType_None }

	//==================================================================
	// Prefab and sprite names
	//==================================================================
	public const string PF_UIPAGE_SINGLEPLAYERSUMMARY_BOARDENTRY = "UIPage_SinglePlayerSummary_BoardEntry";
	public const string PF_UIPAGE_SINGLEPLAYERSUMMARY_LETTERETRY = "UIPage_SinglePlayerSummary_LetterEntry";

	/// <summary>
	/// Base name for the score area when there is no bonus, so its variants read
	/// "scorearea_tile_glow", "scorearea_tile_nubbin" and "scorearea_tile_nubbin_glow".
	/// </summary>
	public const string SCOREAREA_TILE = "scorearea_tile";
	public const string SPRITE_PERFECT = "perfect_score";
	/// <summary>
	/// These three are what GetPowerupSpriteName returns for the three real powerups.
	/// </summary>
	public const string POWERUP_FREEZE = "powerup_freeze";
	public const string POWERUP_HINT = "powerup_hint";
	public const string POWERUP_STAR = "powerup_star";
	public const string SPRITE_TILE_YELLOW = "tile_yellow";
	public const string SPRITE_TILE_GREY = "tile_grey";
	/// <summary>
	/// The plain letter tile from GetBonusLetterTileSpriteName. Bonus tiles take the "letter_tile_"
	/// prefix plus the bonus short name instead.
	/// </summary>
	public const string LETTER_TILE_SPRITE = "letter_tile_yellow";
	public const string GREY_TILE_SPRITE = "letter_tile_gray";

	/// <summary>
	/// Each combo line state has a line name here and a matching lineflat name in the block below.
	/// </summary>
	public const string SPRITE_COMBO_LINE_ACTIVATED = "combo_line_activated";
	public const string SPRITE_COMBO_LINE_DEACTIVATED = "combo_line_deactivated";
	public const string SPRITE_COMBO_LINE_DEACTIVATED_PRESSED = "combo_line_deactivated_pressed";
	public const string SPRITE_COMBO_LINE_FLASH = "combo_line_flash";
	public const string SPRITE_COMBO_LINE_GLOW = "combo_line_glow";
	public const string SPRITE_COMBO_LINE_DARK_FLASH = "combo_line_dark_flash";
	public const string SPRITE_COMBO_LINEFLAT_ACTIVATED = "combo_lineflat_activated";
	public const string SPRITE_COMBO_LINEFLAT_DEACTIVATED = "combo_lineflat_deactivated";
	public const string SPRITE_COMBO_LINEFLAT_DEACTIVATED_PRESSED = "combo_lineflat_deactivated_pressed";
	public const string SPRITE_COMBO_LINEFLAT_FLASH = "combo_lineflat_flash";
	public const string SPRITE_COMBO_LINEFLAT_GLOW = "combo_lineflat_glow";
	public const string SPRITE_COMBO_LINEFLAT_DARK_FLASH = "combo_lineflat_dark_flash";

	//==================================================================
	// UI texts
	//==================================================================
	public const string SESSIONOPTIONSMENU_SHOP_DESCRIPTION = "Pick up to three powerups for your game.";
	public const string SESSIONOPTIONSMENU_POWERUPS__DESCRIPTION = "Choose your powerups.";
	public const string SESSIONOPTIONSMENU_POWERUPS_LEFT2_DESCRIPTION = "You can pick two more powerups.";
	public const string SESSIONOPTIONSMENU_POWERUPS_LEFT1_DESCRIPTION = "You can pick one more powerup.";
	public const string SESSIONOPTIONSMENU_POWERUPS_STARTGAME_DESCRIPTION = "All set: start the game!";
	public const string SESSIONOPTIONSMENU_SHOP_FREEZEPOWERUP_DESCRIPTION = "Freeze: stops the clock for a while.";
	public const string SESSIONOPTIONSMENU_SHOP_HINTPOWERUP_DESCRIPTION = "Hint: shows the letters of the word.";
	public const string SESSIONOPTIONSMENU_SHOP_STARPOWERUP_DESCRIPTION = "Star: doubles your word scores for a while.";

	//==================================================================
	// Distances and timings (seconds, scaled by WORDWAYS_GAMESIM_ANIMATION_SPEED where used)
	//==================================================================
	public const float CONST_OFFSCREEN_DISTANCE = 2000f;
	public const float CONST_RESET_Y_HEIGHT = -550f;
	public const float CONST_TILE_JUMP_TIME = 0.4f;
	public const float CONST_TILE_PREVIEW_MOVE = 75f;
	public const float HEIGHT_LETTER_TILE = 100f;
	public const float HELPER_RELATIVE_DISTANCE = 100f;
	public const float POWERUP_SPAWN_Y_RANGE = 100f;
	public const float SCORETILE_OFFSETDISTANCE = 110f;
	public const float SCORETILE_SCALE = 1f;
	public const float SCORETILE_SCORING_DISTANCE = 100f;

	public const float HUDEVENTMOVE_WORDSCORING = 0.5f;
	public const float LEVEL_BAR_MOVE_TIME = 0.5f;
	public const float SCOREAREA_MOVEIN_TIME = 1f;
	public const float SCOREAREA_SCORING_TIME = 0.5f;
	public const float WORDOMETRY_BOARD_ADJUST_TIME = 0.3f;
	public const float WORDOMETRY_CREATION_TIME = 0.5f;
	public const float WORDOMETRY_SHATTERING_TIME = 0.5f;

	public const float EFFECT_BOMB_ARRIVE_AT_TARGET_TIME = 0.6f;
	public const float EFFECT_BOMB_SPAWN_DELAY = 0.1f;
	public const float EFFECT_BOMB_X_ARCH = 100f;
	public const float EFFECT_BOMB_Y_ARCH = 100f;
	public const float EFFECT_FREEZE_SHATTER_TIME = 0.5f;
	public const float EFFECT_FREEZE_SPAWN_TIME = 0.05f;
	public const float EFFECT_HINT_FLASH_TIME = 0.25f;
	public const float EFFECT_MULTIPLIER_FLASH_TIME = 0.2f;
	public const float EFFECT_MULTIPLIER_STARFLASH_TIME = 0.4f;
	public const float EFFECT_MULTIPLIER_PULSE_RADIAL_TIME = 1f;
	public const float EFFECT_MULTIPLIER_PUNCH_TIME = 0.5f;
	public const float EFFECT_MULTIPLIER_SPIN_RATE = 45f;	// degrees a second

	/// <summary>
	/// Factor on animation times, set per level by the level data; 1 is normal speed.
	/// </summary>
	public static float WORDWAYS_GAMESIM_ANIMATION_SPEED = 1f;

	//==================================================================
	// Ids and keys
	//==================================================================
	public const string SERVER_ACCOUNT_TYPE_NONE = "none";
	public const int SERVER_BASE_MAX_ONGOING_GAMES = 10;
	public const string CLIENT_PLATFORM_GOOGLE_PLAY = "google_play";
	public const string ADCOLONY_PLATFORM = "AdColony";
	public const string ADCOLONY_ANDROID_APP_ID = "adcolony_android_app";
	public const string ADCOLONY_ANDROID_WW_WATCH_VIDEO_CHANNEL_1 = "adcolony_watch_video_zone_1";
	public const string ADCOLONY_ANDROID_WW_WATCH_VIDEO_CHANNEL_2 = "adcolony_watch_video_zone_2";
	public const string CHARTBOOST_ANDROID_APP_ID = "chartboost_android_app";
	public const string CHARTBOOST_ANDROID_APP_SIGNATURE = "chartboost_android_signature";

	//==================================================================
	// Lookups
	//==================================================================
	private static readonly int[] letterPointValues = { 1, 3, 3, 2, 1, 4, 2, 4, 1, 8, 5, 1, 3, 1, 1, 3, 10, 1, 1, 1, 1, 4, 4, 8, 4, 10 };

	/// <summary>
	/// Points of a letter, A to Z in either case; anything else is worth 0.
	/// </summary>
	public static int GetLetterPointValue(string letter) {
		// A single character is upper-cased and offset from 'A', so "q" and "Q" both give index
		// 16. Characters outside A to Z fall below 0 or past 25 and score 0, as does a string that
		// is empty or longer than one character.
		int index = letter.Length == 1 ? char.ToUpperInvariant(letter[0]) - 'A' : -1;
		return (index >= 0 && index < letterPointValues.Length) ? letterPointValues[index] : 0;
	}

	/// <summary>
	/// Number of letter slots of a board; eNONE and Type_Empty have none.
	/// </summary>
	public static int GetGameBoardSize(GameBoardType type) {
		// Reads the character right after "Type_" and turns it into a number, so "Type_7Cross"
		// gives 7. eNONE and Type_Empty fail the comparison and give 0 without reading a name.
		return type > GameBoardType.Type_Empty ? type.ToString()[5] - '0' : 0;
	}

	/// <summary>
	/// Boundaries are checked from the highest down, so each test needs only a lower bound.
	/// QuadLetter fails the DoubleWord test, passes the DoubleLetter one and gives
	/// LetterPointBonus.
	/// </summary>
	public static BonusPickupCategory GetBonusCategoryType(BonusPickupType type) {
		if (type >= BonusPickupType.BonusPickupType_DoubleWord) return BonusPickupCategory.BonusPickupCategory_WordPointBonus;
		if (type >= BonusPickupType.BonusPickupType_DoubleLetter) return BonusPickupCategory.BonusPickupCategory_LetterPointBonus;
		if (type >= BonusPickupType.BonusPickupType_PlusOne) return BonusPickupCategory.BonusPickupCategory_PointBonus;
		return BonusPickupCategory.BonusPickupCategory_None;
	}

	/// <summary>
	/// No bonus is the plain score area tile, e.g. "scorearea_tile_glow"; a bonus is named after its
	/// type, e.g. "bonus_doubleletter_nubbin".
	/// </summary>
	public static string GetBonusPickupSpriteName(BonusPickupType type, BonusPickupSpriteType spriteType) {
		// Only None uses the score area name. Any other type gets "bonus_" plus its short name, so
		// TripleWord starts from "bonus_tripleword".
		string name = type == BonusPickupType.BonusPickupType_None ? SCOREAREA_TILE : "bonus_" + GetBonusShortName(type);
		// ScoreArea has no case and keeps the bare name. PlusTwo with ScoreAreaGlow gives
		// "bonus_plustwo_glow".
		switch (spriteType) {
		case BonusPickupSpriteType.BonusPickupSpriteType_ScoreAreaGlow: return name + "_glow";
		case BonusPickupSpriteType.BonusPickupSpriteType_ScoreAreaNubbin: return name + "_nubbin";
		case BonusPickupSpriteType.BonusPickupSpriteType_ScoreAreaNubbin_Glow: return name + "_nubbin_glow";
		}
		return name;
	}

	/// <summary>
	/// Takes a bonus type name as saved in the bonus strings; a blank or unknown name means no bonus.
	/// </summary>
	public static string GetBonusPickupSpriteName(string bonusType, bool scoreArea, bool glow) {
		BonusPickupType type;
		// The name is trimmed first, so " BonusPickupType_TripleWord " still parses. The match is
		// case-sensitive, and a failed parse falls back to None, giving the plain score area
		// sprites.
		if (!Enum.TryParse(bonusType.Trim(), out type)) type = BonusPickupType.BonusPickupType_None;
		// scoreArea true with glow is 1, ScoreAreaGlow. Both false is 2, ScoreAreaNubbin. Both
		// true with nubbin is impossible, since the two flags cover all four members.
		return GetBonusPickupSpriteName(type, (BonusPickupSpriteType)((scoreArea ? 0 : 2) + (glow ? 1 : 0)));
	}

	public static string GetBonusLetterTileSpriteName(BonusPickupType type) {
		// TripleLetter gives "letter_tile_tripleletter". None keeps the plain yellow tile.
		return type == BonusPickupType.BonusPickupType_None ? LETTER_TILE_SPRITE : "letter_tile_" + GetBonusShortName(type);
	}

	private static string GetBonusShortName(BonusPickupType type) {
		// Cuts the "BonusPickupType_" prefix by its length and lower-cases the rest, so DoubleWord
		// becomes "doubleword". Both callers handle None before reaching here.
		return type.ToString().Substring("BonusPickupType_".Length).ToLowerInvariant();
	}

	/// <summary>
	/// e.g. "board_5c"; the empty board is "board_empty".
	/// </summary>
	public static string GetBoardTypeSpriteName(GameBoardType type) {
		// Type_9Pyramid gives "board_9pyramid" and Type_Empty gives "board_empty". eNONE has no
		// "Type_" to remove and gives "board_enone".
		return "board_" + type.ToString().Replace("Type_", "").ToLowerInvariant();
	}

	/// <summary>
	/// The mark shown on a special board; a normal board has none.
	/// </summary>
	public static string GetBoardPropertySpriteName(GameBoardCategory category) {
		// A normal board gets an empty string, not null.
		return category == GameBoardCategory.GameBoardCategory_LevelUp ? "ExclamationMark" : string.Empty;
	}

	public static string GetPowerupName(PowerupType type) {
		// None and Any have no case and get an empty string.
		switch (type) {
		case PowerupType.PowerupType_FreezeTime: return "Freeze";
		case PowerupType.PowerupType_Hint: return "Hint";
		case PowerupType.PowerupType_Star: return "Star";
		}
		return string.Empty;
	}

	public static string GetPowerupSpriteName(PowerupType type) {
		// As with names, None and Any map to an empty sprite name.
		switch (type) {
		case PowerupType.PowerupType_FreezeTime: return POWERUP_FREEZE;
		case PowerupType.PowerupType_Hint: return POWERUP_HINT;
		case PowerupType.PowerupType_Star: return POWERUP_STAR;
		}
		return string.Empty;
	}
}

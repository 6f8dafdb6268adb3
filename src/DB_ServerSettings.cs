using UnityEngine;

/// <summary>
/// Used to load server and client settings
/// </summary>
[System.Serializable]
public class DB_ServerSettings : MonoBehaviour {
	/// <summary>
	/// Server version required by the client.
	/// </summary>
	public string server_version;

	/// <summary>
	/// Client version.
	/// </summary>
	public string client_version;

	/// <summary>
	/// Data version; if this number changes the app will have to re-download data.
	/// </summary>
	public string data_version;

	/// <summary>
	/// Optional download link.
	/// </summary>
	public string download_link;
	
	/// <summary>
	/// The ios upgrade link.
	/// </summary>
	public string ios_upgrade_link;

	/// <summary>
	/// The android upgrade link.
	/// </summary>
	public string android_upgrade_link;

	/// <summary>
	/// The amazon upgrade link.
	/// </summary>
	public string amazon_upgrade_link;

	/// <summary>
	/// The nobles upgrade link.
	/// </summary>
	public string nobles_upgrade_link;

	/// <summary>
	/// Twitter default followers share message 
	/// </summary>
	public string twitter_default_followers_share_message;

	/// <summary>
	/// THe default Facebook share message sent to friends 
	/// </summary>
	public string facebook_default_friends_share_message;

	/// <summary>
	/// Coin cost of a freeze power up.
	/// </summary>
	public int freeze_cost;

	/// <summary>
	/// Number of freeze powerups to give.
	/// </summary>
	public int freeze_amount;

	/// <summary>
	/// Number of freeze powerups to give.
	/// </summary>
	public int freeze_awarded;
	
	/// <summary>
	/// Time in seconds to freeze the timers.
	/// </summary>
	public int freeze_time;

	/// <summary>
	/// Coin cost for hint power up
	/// </summary>
	public int hint_cost;

	/// <summary>
	/// Amount of hint powerups
	/// </summary>
	public int hint_amount;

	/// <summary>
	/// Amount of hint powerups
	/// </summary>
	public int hint_awarded;

	/// <summary>
	/// Coin cost of Multiplie power up
	/// </summary>
	public int multiplier_cost;

	/// <summary>
	/// Amount of mutiplier 
	/// </summary>
	public int multiplier_amount;

	/// <summary>
	/// Amount of mutiplier 
	/// </summary>
	public int multiplier_awarded;
	
	/// <summary>
	/// The amount of time to perform multiplier for.
	/// </summary>
	public int multiplier_time;

	/// <summary>
	/// The first powerup free.
	/// </summary>
	public bool first_powerup_free;

	/// <summary>
	/// The round cost.
	/// </summary>
	public int round_cost_multiplayer;

	/// <summary>
	/// The main table round cost.
	/// </summary>
	public int round_cost_singleplayer;

	/// <summary>
	/// The round winner coin reward.
	/// </summary>
	public int round_winner_coin_reward;

	/// <summary>
	/// The round loser coin reward.
	/// </summary>
	public int round_loser_coin_reward;

	/// <summary>
	/// Coins per point achieved in round
	/// </summary>
	public int points_to_coin_ratio;

	/// <summary>
	/// The reward for clicking finish after an adcolony 
	/// </summary>
	public int adcolony_video_reward; 
}

/*
 * Counts a player's free and purchased tokens along with refresh timing values; only
 * GetTotalTokens computes anything.
 */
using UnityEngine;
using System;

[Serializable]
public class DB_UserTokens
{
	public int max_free_tokens_available;
	public int free_tokens_available;
	public int purchased_tokens_available;
	public DateTime token_timer;
	public float token_refresh_seconds;
	public float token_timer_seconds;
	
	public DB_UserTokens()
	{
		this.max_free_tokens_available = 0;
		this.free_tokens_available = 0;
		this.purchased_tokens_available = 0;
		this.token_refresh_seconds = 0f;
		this.token_timer_seconds = 0f;
	}
	
	/// <summary>
	/// Sums both pools, e.g. 3 free plus 10 purchased gives 13.
	/// </summary>
	public int GetTotalTokens()
	{
		return free_tokens_available + purchased_tokens_available;
	}
}

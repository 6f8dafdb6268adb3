/*
 * Holds one player's account, sign-in, offer, session and game-stat values, and converts them to
 * and from a flat JSON object whose values are all strings. The constructor gives each field a
 * starting value. GetJSON writes each field as text under a key equal to its field name. LoadJSON
 * parses that same shape back and falls back to a default for any absent key. A field added to the
 * class needs matching entries in the constructor, GetJSON and LoadJSON to survive a round trip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JsonFx.Json;

[System.Serializable]
public class DB_User : MonoBehaviour //Based on Users Database Table
{	//Account Vars
	/// <summary>
	/// True once a login has completed for this record; both the constructor and a missing key in
	/// LoadJSON leave it false.
	/// </summary>
	public bool logged_in;													
	/// <summary>
	/// -1 in a freshly constructed user, but LoadJSON substitutes 0 when the key is absent, so code
	/// testing for an unset id has to allow for both values.
	/// </summary>
	public long user_id;													
	/// <summary>
	/// first_login and last_login start at construction time in UTC, and
	/// UserAccount_Local_Controller.LoginGuest counts whole days from them to set days_played and
	/// days_off.
	/// </summary>
	public DateTime first_login;											
	public DateTime last_login;												
	public DateTime last_update;											
	public string device_udid;												
	public string account_type;												
	public string account_name;												
	public string email;													
	public string account_password;											
	/// <summary>
	/// Sent together with user_id by the REST calls that act on the current user.
	/// </summary>
	public string session_password;											
	public string avatar_image;												
	public bool fb_signed_in;												
	public string fb_id;													
	public string fb_access_token;											
	public int fb_num_friends_invited;
	public int tango_num_friends_invited;
	public string tango_id;	
	public bool tango_signed_in;
	public string first_name;												
	public string full_name;												
	public bool push_prompted;												
	public bool push_enabled;												
	public string parse_object_id;											
	public string client_version;											
	
	//Freemium Vars
	public bool rated_us_offer_consumed;									
	public bool liked_us_offer_consumed;									
	public bool follow_us_offer_consumed;
	/// <summary>
	/// A count, unlike the three bool offer flags above it, so it is written and read with
	/// int.ToString and int.Parse.
	/// </summary>
	public int free_gift_offer_consumed;									
	public int banner_offers_consumed;									
	public int video_offers_consumed;									
	public DateTime nextGiftOfferTime;

	public int rounds_skipped_offer_free_powerup;
	public int rounds_skipped_offer_rate_us;
	public int rounds_skipped_showing_offer;
	public int rounds_skipped_showing_free_gift;

	public int app_sessions;
	public int days_played;
	public int days_off;
	/// <summary>
	/// UserAccount_Local_Controller.LoginGuest zeroes this on every guest login, while games_played
	/// carries across sessions.
	/// </summary>
	public int games_played_this_session;
	
	//Stats
	public int games_played;												
	public int games_won;													
	public int games_lost;													
	public int games_tied;													
	public int best_score;	
	public int best_tiles_consumed;
	public int best_bonuses_consumed;
	
	//Limits
	public int max_ongoing_games;											

	
	/// <summary>
	/// Sets every field, with strings starting empty except account_type, so GetJSON can run on a
	/// new instance. Each DateTime field reads DateTime.UtcNow separately, so they can differ by a
	/// few ticks.
	/// </summary>
	public DB_User()
	{
		logged_in = false;
		user_id = -1;
		first_login = DateTime.UtcNow;
		last_login = DateTime.UtcNow;
		last_update = DateTime.UtcNow;
		device_udid = string.Empty;
		account_type = GlobalReferences.SERVER_ACCOUNT_TYPE_NONE;
		account_name = string.Empty;
		email = string.Empty;
		account_password = string.Empty;
		session_password = string.Empty;
		avatar_image = string.Empty;
		fb_signed_in = false;
		fb_id = string.Empty;
		fb_access_token = string.Empty;
		fb_num_friends_invited = 0;
		tango_num_friends_invited = 0;
		tango_id = string.Empty;
		tango_signed_in = false;
		first_name = string.Empty;
		full_name = string.Empty;
		push_prompted = false;
		push_enabled = false;
		parse_object_id = string.Empty;
		client_version = string.Empty;
		rated_us_offer_consumed = false;
		liked_us_offer_consumed = false;
		follow_us_offer_consumed = false;
		free_gift_offer_consumed = 0;
		banner_offers_consumed = 0;
		video_offers_consumed = 0;
		nextGiftOfferTime = DateTime.UtcNow;
		rounds_skipped_offer_free_powerup = 0;
		rounds_skipped_offer_rate_us = 0;
		rounds_skipped_showing_offer = 0;
		rounds_skipped_showing_free_gift = 0;
		app_sessions = 0;
		days_played = 0;
		days_off = 0;
		games_played_this_session = 0;
		games_played = 0;
		games_won  = 0;
		games_lost = 0;
		games_tied = 0;
		best_score = 0;
		best_tiles_consumed = 0;
		best_bonuses_consumed = 0;
		max_ongoing_games = GlobalReferences.SERVER_BASE_MAX_ONGOING_GAMES;
	}
	
	/// <summary>
	/// Builds one string per field, so the output is a single flat object such as
	/// {"logged_in":"True","user_id":"42",...}; bools become "True" or "False" and numbers their
	/// decimal text. The DateTime fields use DateTime.ToString(), which follows the current culture
	/// and drops fractional seconds and Kind. LoadJSON therefore recovers them only to the second,
	/// and only under a culture whose date format matches.
	/// </summary>
	public string GetJSON()
	{
		// Entry order does not matter to LoadJSON, which looks up each key by name; the stat keys
		// here are ordered differently from the field declarations.
		Dictionary<string, string> JSON_Map = new Dictionary<string, string>()
		{
			{"logged_in", logged_in.ToString()},
			{"user_id", user_id.ToString()},
			{"first_login",first_login.ToString()},
			{"last_login",last_login.ToString()},
			{"last_update",last_update.ToString()},
			{"device_udid", device_udid},
			{"account_type",account_type},
			{"account_name",account_name},
			{"email",email},
			{"account_password",account_password},
			{"session_password",session_password},
			{"avatar_image",avatar_image},
			{"fb_signed_in",fb_signed_in.ToString()},
			{"fb_id",fb_id},
			{"fb_access_token",fb_access_token},
			{"fb_num_friends_invited",fb_num_friends_invited.ToString()},
			{"tango_num_friends_invited",tango_num_friends_invited.ToString()},
			{"tango_id",tango_id},
			{"tango_signed_in",tango_signed_in.ToString()},
			{"first_name",first_name},
			{"full_name",full_name},
			{"push_prompted",push_prompted.ToString()},
			{"push_enabled",push_enabled.ToString()},
			{"parse_object_id",parse_object_id},
			{"client_version",client_version},
			{"rated_us_offer_consumed",rated_us_offer_consumed.ToString()},
			{"liked_us_offer_consumed",liked_us_offer_consumed.ToString()},
			{"follow_us_offer_consumed",follow_us_offer_consumed.ToString()},
			{"free_gift_offer_consumed",free_gift_offer_consumed.ToString()},
			{"banner_offers_consumed",banner_offers_consumed.ToString()},
			{"video_offers_consumed",video_offers_consumed.ToString()},
			{"nextGiftOfferTime",nextGiftOfferTime.ToString()},
			{"rounds_skipped_offer_free_powerup",rounds_skipped_offer_free_powerup.ToString()},
			{"rounds_skipped_offer_rate_us",rounds_skipped_offer_rate_us.ToString()},
			{"rounds_skipped_showing_offer",rounds_skipped_showing_offer.ToString()},
			{"rounds_skipped_showing_free_gift",rounds_skipped_showing_free_gift.ToString()},
			{"app_sessions",app_sessions.ToString()},
			{"days_played",days_played.ToString()},
			{"days_off",days_off.ToString()},
			{"games_played_this_session",games_played_this_session.ToString()},
			{"games_played",games_played.ToString()},
			{"games_won",games_won.ToString()},
			{"games_lost",games_lost.ToString()},
			{"games_tied",games_tied.ToString()},
			{"best_tiles_consumed",best_tiles_consumed.ToString()},
			{"best_bonuses_consumed",best_bonuses_consumed.ToString()},
			{"best_score",best_score.ToString()},
			{"max_ongoing_games",max_ongoing_games.ToString()}
		};
		// With every value a string, JsonWriter emits numbers and bools quoted inside the object.
		return JsonWriter.Serialize(JSON_Map);
	}
	
	/// <summary>
	/// Expects the object GetJSON produces, because the map is typed Dictionary&lt;string,
	/// string&gt; and every value must deserialize as a string. Fields are set one after another:
	/// an absent key gives the default on its line. A present key with unparsable text makes the
	/// Parse call throw FormatException, and fields assigned before it stay changed while later
	/// ones stay untouched.
	/// </summary>
	public void LoadJSON(string jsonData)
	{
		Dictionary<string, string> JSON_Map = JsonReader.Deserialize<Dictionary<string, string>>(jsonData);
		// bool.Parse ignores case, so "True" from GetJSON and a lowercase "true" both load as
		// true.
		logged_in							= JSON_Map.ContainsKey("logged_in") ? bool.Parse(JSON_Map["logged_in"]) : false;
		user_id								= JSON_Map.ContainsKey("user_id") ? long.Parse(JSON_Map["user_id"]) : 0 ;
		// The text has no zone marker, so the parsed value has DateTimeKind.Unspecified even
		// though it was UTC when written.
		first_login							= JSON_Map.ContainsKey("first_login") ? DateTime.Parse(JSON_Map["first_login"]) : DateTime.UtcNow;
		last_login							= JSON_Map.ContainsKey("last_login") ? DateTime.Parse(JSON_Map["last_login"]) : DateTime.UtcNow;
		last_update							= JSON_Map.ContainsKey("last_update") ? DateTime.Parse(JSON_Map["last_update"]) : DateTime.UtcNow;
		// A key present with a JSON null value would make this ToString call throw
		// NullReferenceException.
		device_udid							= JSON_Map.ContainsKey("device_udid") ? JSON_Map["device_udid"].ToString() : string.Empty;
		// An absent account_type loads as an empty string, not the
		// GlobalReferences.SERVER_ACCOUNT_TYPE_NONE the constructor uses.
		account_type						= JSON_Map.ContainsKey("account_type") ? JSON_Map["account_type"].ToString() : string.Empty;
		account_name						= JSON_Map.ContainsKey("account_name") ? JSON_Map["account_name"].ToString() : string.Empty;
		email								= JSON_Map.ContainsKey("email") ? JSON_Map["email"].ToString() : string.Empty;
		account_password					= JSON_Map.ContainsKey("account_password") ? JSON_Map["account_password"].ToString() : string.Empty;
		session_password					= JSON_Map.ContainsKey("session_password") ? JSON_Map["session_password"].ToString() : string.Empty;
		avatar_image						= JSON_Map.ContainsKey("avatar_image") ? JSON_Map["avatar_image"].ToString() : string.Empty;
		fb_signed_in 						= JSON_Map.ContainsKey("fb_signed_in") ? bool.Parse(JSON_Map["fb_signed_in"]) : false;
		fb_id								= JSON_Map.ContainsKey("fb_id") ? JSON_Map["fb_id"].ToString() : string.Empty;
		fb_access_token						= JSON_Map.ContainsKey("fb_access_token") ? JSON_Map["fb_access_token"].ToString() : string.Empty;
		fb_num_friends_invited				= JSON_Map.ContainsKey("fb_num_friends_invited") ? int.Parse(JSON_Map["fb_num_friends_invited"]) : 0;
		tango_num_friends_invited			= JSON_Map.ContainsKey("tango_num_friends_invited") ? int.Parse(JSON_Map["tango_num_friends_invited"]) : 0;
		tango_id							= JSON_Map.ContainsKey("tango_id") ? JSON_Map["tango_id"].ToString() : string.Empty;
		tango_signed_in						= JSON_Map.ContainsKey("tango_signed_in") ? bool.Parse(JSON_Map["tango_signed_in"]) : false;
		first_name							= JSON_Map.ContainsKey("first_name") ? JSON_Map["first_name"].ToString() : string.Empty;
		full_name							= JSON_Map.ContainsKey("full_name") ? JSON_Map["full_name"].ToString() : string.Empty;
		push_prompted						= JSON_Map.ContainsKey("push_prompted") ? bool.Parse(JSON_Map["push_prompted"]) : false;
		push_enabled						= JSON_Map.ContainsKey("push_enabled") ? bool.Parse(JSON_Map["push_enabled"]) : false;
		parse_object_id						= JSON_Map.ContainsKey("parse_object_id") ? JSON_Map["parse_object_id"].ToString() : string.Empty;
		client_version						= JSON_Map.ContainsKey("client_version") ? JSON_Map["client_version"].ToString() : string.Empty;
		rated_us_offer_consumed				= JSON_Map.ContainsKey("rated_us_offer_consumed") ? bool.Parse(JSON_Map["rated_us_offer_consumed"]) : false;
		liked_us_offer_consumed				= JSON_Map.ContainsKey("liked_us_offer_consumed") ? bool.Parse(JSON_Map["liked_us_offer_consumed"]) : false;
		follow_us_offer_consumed			= JSON_Map.ContainsKey("follow_us_offer_consumed") ? bool.Parse(JSON_Map["follow_us_offer_consumed"]) : false;
		free_gift_offer_consumed			= JSON_Map.ContainsKey("free_gift_offer_consumed") ? int.Parse(JSON_Map["free_gift_offer_consumed"]) : 0;
		banner_offers_consumed				= JSON_Map.ContainsKey("banner_offers_consumed") ? int.Parse(JSON_Map["banner_offers_consumed"]) : 0;
		video_offers_consumed				= JSON_Map.ContainsKey("video_offers_consumed") ? int.Parse(JSON_Map["video_offers_consumed"]) : 0;
		nextGiftOfferTime					= JSON_Map.ContainsKey("nextGiftOfferTime") ? DateTime.Parse(JSON_Map["nextGiftOfferTime"]) : DateTime.UtcNow;
		rounds_skipped_offer_free_powerup	= JSON_Map.ContainsKey("rounds_skipped_offer_free_powerup") ? int.Parse(JSON_Map["rounds_skipped_offer_free_powerup"]) : 0;
		rounds_skipped_offer_rate_us		= JSON_Map.ContainsKey("rounds_skipped_offer_rate_us") ? int.Parse(JSON_Map["rounds_skipped_offer_rate_us"]) : 0;
		rounds_skipped_showing_offer		= JSON_Map.ContainsKey("rounds_skipped_showing_offer") ? int.Parse(JSON_Map["rounds_skipped_showing_offer"]) : 0;
		rounds_skipped_showing_free_gift	= JSON_Map.ContainsKey("rounds_skipped_showing_free_gift") ? int.Parse(JSON_Map["rounds_skipped_showing_free_gift"]) : 0;
		app_sessions						= JSON_Map.ContainsKey("app_sessions") ? int.Parse(JSON_Map["app_sessions"]) : 0;
		days_played							= JSON_Map.ContainsKey("days_played") ? int.Parse(JSON_Map["days_played"]) : 0;
		days_off							= JSON_Map.ContainsKey("days_off") ? int.Parse(JSON_Map["days_off"]) : 0;
		games_played_this_session			= JSON_Map.ContainsKey("games_played_this_session") ? int.Parse(JSON_Map["games_played_this_session"]) : 0;
		games_played						= JSON_Map.ContainsKey("games_played") ? int.Parse(JSON_Map["games_played"]) : 0;
		games_won							= JSON_Map.ContainsKey("games_won") ? int.Parse(JSON_Map["games_won"]) : 0;
		games_lost							= JSON_Map.ContainsKey("games_lost") ? int.Parse(JSON_Map["games_lost"]) : 0;
		games_tied							= JSON_Map.ContainsKey("games_tied") ? int.Parse(JSON_Map["games_tied"]) : 0;
		best_tiles_consumed					= JSON_Map.ContainsKey("best_tiles_consumed") ? int.Parse(JSON_Map["best_tiles_consumed"]) : 0;
		best_bonuses_consumed				= JSON_Map.ContainsKey("best_bonuses_consumed") ? int.Parse(JSON_Map["best_bonuses_consumed"]) : 0;
		best_score							= JSON_Map.ContainsKey("best_score") ? int.Parse(JSON_Map["best_score"]) : 0;
		// An absent max_ongoing_games loads as 0, not the
		// GlobalReferences.SERVER_BASE_MAX_ONGOING_GAMES the constructor starts from.
		max_ongoing_games					= JSON_Map.ContainsKey("max_ongoing_games") ? int.Parse(JSON_Map["max_ongoing_games"]) : 0;
	}
}

/*
 * Wraps Unity PlayerPrefs with typed getters and setters, getters that fall back to a caller's
 * default, and array storage. Arrays are packed into one comma-joined string under their key and
 * split back into elements on read. Floats are written and parsed with the invariant culture, so
 * their decimal point never becomes a comma that would split one value into two. Booleans are kept
 * as the ints 1 and 0.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class PlayerPrefsEx {

	/// <summary>
	/// The delimiter is also passed to Regex.Split as a pattern; a comma has no special meaning in
	/// a regex, so it splits literally.
	/// </summary>
	protected const string delimiter = ",";

	public static bool HelperGetBool(string key, bool defValue){
		if (HasKey(key))
			return GetBool(key);
		
		return defValue;
	}
	public static int HelperGetInt(string key, int defValue){
		if (HasKey(key))
			return GetInt(key);
		
		return defValue;
	}
	public static float HelperGetFloat(string key, float defValue){
		if (HasKey(key))
			return GetFloat(key);
		
		return defValue;
	}
	public static string HelperGetString(string key, string defValue){
		if (HasKey(key))
			return GetString(key);
		
		return defValue;
	}
	/// <summary>
	/// When the key is absent, the caller's own defValues array is returned, not a copy of it.
	/// </summary>
	public static int[] HelperGetIntArray(string key, int[] defValues){
		if (HasKey(key))
			return GetIntArray(key);
		
		return defValues;
	}
	public static float[] HelperGetFloatArray(string key, float[] defValues){
		if (HasKey(key))
			return GetFloatArray(key);
		
		return defValues;
	}
	public static string[] HelperGetStringArray(string key, string[] defValues){
		if (HasKey(key))
			return GetStringArray(key);
		
		return defValues;
	}

	public static bool HasKey(string key){
		return PlayerPrefs.HasKey(key) ;
	}
	
	//Boolean operations
	public static bool GetBool(string key){
		// Any stored int above zero reads as true, and PlayerPrefs.GetInt gives 0 for a missing
		// key, so a missing key reads as false.
		return PlayerPrefs.GetInt (key) > 0;
	}
	
	public static void SetBool(string key, bool val){
		PlayerPrefs.SetInt (key, val ? 1 : 0);
	}
	public static int GetInt(string key){
		return PlayerPrefs.GetInt(key);
	}
	
	public static void SetInt(string key, int val){
		PlayerPrefs.SetInt(key, val);
	}
	
	//float
	public static float GetFloat(string key){
		return PlayerPrefs.GetFloat(key);
	}
	
	public static void SetFloat(string key, float val){
		PlayerPrefs.SetFloat(key, val);
	}
	
	//String
	public static string GetString(string key){
		return PlayerPrefs.GetString(key);
	}
	
	public static void SetString(string key, string val){
		PlayerPrefs.SetString(key, val);
		
	}
	
	//arrays
	public static string[] GetStringArray(string key){
		// A missing key gives an empty string from PlayerPrefs.GetString, which unpacks to an
		// empty array.
		return unpackStringArray(PlayerPrefs.GetString(key));
	}
	
	public static void SetStringArray(string key, string[] vals){
		PlayerPrefs.SetString(key, pack(vals));
	}
	
	public static float[] GetFloatArray(string key){
		return unpackFloatArray(PlayerPrefs.GetString(key));
	}
	
	public static void SetFloatArray(string key, float[] vals){
		PlayerPrefs.SetString(key, pack(vals));
	}
	public static int[] GetIntArray(string key){
		return unpackIntArray(PlayerPrefs.GetString(key));
	}
	
	public static void SetIntArray(string key, int[] vals){
		PlayerPrefs.SetString(key, pack(vals));
	}
	
	//packing functions
	private static string pack(float[] arr){
		// Example: {1.5f, 2f} packs to "1.5,2"; a culture writing "1,5" would come back as three
		// values.
		string[] values = System.Array.ConvertAll(arr,x => System.Convert.ToString(x, System.Globalization.CultureInfo.InvariantCulture));
		return string.Join(delimiter, values);
	}
	private static string pack(int[] arr){
		string[] values = System.Array.ConvertAll(arr,x => System.Convert.ToString(x));
		return string.Join(delimiter, values);
	}
	private static string pack(string[] arr){
		return string.Join(delimiter, arr);
	}
	
	//unpacking functions
	private static float[] unpackFloatArray(string str){
		// Splitting "" would give one empty piece, and parsing it would throw; the guard lets an
		// empty array round-trip as "" and back to a zero-length array.
		if (str.Length == 0)
			return new float[0];
		// Each piece is parsed as a double and narrowed to float, so "1.5,2" becomes {1.5f, 2f}.
		return System.Array.ConvertAll(Regex.Split(str, delimiter), toFloat);
	}
	
	private static int[] unpackIntArray(string str){
		if (str.Length == 0)
			return new int[0];
		return System.Array.ConvertAll(Regex.Split(str, delimiter), toInt);
	}
	
	private static string[] unpackStringArray(string str){
		if (str.Length == 0)
			return new string[0];
		return Regex.Split(str, delimiter);
	}
	
	//array conversion helpers
	private static float toFloat(string str){
		return (float)(System.Convert.ToDouble(str, System.Globalization.CultureInfo.InvariantCulture));
	}
	
	private static int toInt(string str){
		// A piece that is not an integer makes Convert.ToInt32 throw, and that ends the whole
		// array read.
		return System.Convert.ToInt32(str);
	}
}

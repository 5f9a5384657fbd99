/*
 * Extension methods for the value store. The NextE overloads encode a value with a key. NextD and
 * its typed forms turn a stored string back into text, an int, a float or a bool. The array forms
 * convert one element at a time and map a null array to null.
 */
using System;
using System.Globalization;
using System.Text;

// The game's run-time value store: values are kept in memory as Base64 of their invariant text
// XOR-ed with the bytes of a key. "" or null decode to 0, false or "".
public static class LoadingWindows
{
	/// <summary>
	/// Each byte is XOR-ed with the key bytes, repeating from the start of the key. Applying the
	/// same key twice gives back the input, which is how NextD undoes Encode. The array passed in
	/// is changed in place.
	/// </summary>
	static byte[] Xor(byte[] bytes, string key)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		for(int i = 0; i < bytes.Length; i++) {
			bytes[i] ^= keyBytes[i % keyBytes.Length];
		}
		return bytes;
	}

	static string Encode(string value, string key)
	{
		return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value), key));
	}

	public static string NextD(this string value, string key)
	{
		if(string.IsNullOrEmpty(value)) {
			return string.Empty;
		}
		return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(value), key));
	}

	public static string NextE(this string value, string key)
	{
		return Encode(value ?? string.Empty, key);
	}

	public static string NextE(this string value, string key, string defaultValue)
	{
		// A null value is stored as the encoded defaultValue.
		return Encode(value ?? defaultValue, key);
	}

	public static string NextE(this int value, string key)
	{
		return Encode(value.ToString(CultureInfo.InvariantCulture), key);
	}

	public static string NextE(this float value, string key)
	{
		// The "R" format writes enough digits for float.Parse in NextDfloat to give back the same
		// value.
		return Encode(value.ToString("R", CultureInfo.InvariantCulture), key);
	}

	public static string NextE(this bool value, string key)
	{
		return Encode(value ? "1" : "0", key);
	}

	public static string[] NextE(this int[] value, string key)
	{
		return value == null ? null : Array.ConvertAll(value, v => v.NextE(key));
	}

	public static string[] NextE(this float[] value, string key)
	{
		return value == null ? null : Array.ConvertAll(value, v => v.NextE(key));
	}

	public static string NextDstring(this string value, string key, string defaultValue)
	{
		string text = value.NextD(key);
		return text.Length == 0 ? defaultValue : text;
	}

	public static int NextDint(this string value, string key)
	{
		string text = value.NextD(key);
		// int.Parse throws when the decoded text is not an integer, for example when it was
		// decoded with a different key.
		return text.Length == 0 ? 0 : int.Parse(text, CultureInfo.InvariantCulture);
	}

	public static float NextDfloat(this string value, string key)
	{
		string text = value.NextD(key);
		return text.Length == 0 ? 0f : float.Parse(text, CultureInfo.InvariantCulture);
	}

	public static bool NextDbool(this string value, string key)
	{
		// Any decoded text other than "1", including empty text, reads as false.
		return value.NextD(key) == "1";
	}

	public static int[] NextDintArray(this string[] value, string key)
	{
		return value == null ? null : Array.ConvertAll(value, v => v.NextDint(key));
	}

	public static float[] NextDfloatArray(this string[] value, string key)
	{
		return value == null ? null : Array.ConvertAll(value, v => v.NextDfloat(key));
	}
}

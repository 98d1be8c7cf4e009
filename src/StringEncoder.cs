/*
 * Converts text to Base64 of its UTF-8 bytes and back; DecodeFrom64 throws FormatException when
 * the input isn't valid Base64.
 */
using System;
using System.Text;

public static class StringEncoder {
	public static string EncodeTo64UTF8(string text) {
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
		return Convert.ToBase64String(bytes);
	}

	public static string DecodeFrom64(string encoded) {
		byte[] bytes = Convert.FromBase64String(encoded);
		return System.Text.Encoding.UTF8.GetString(bytes);
	}
}

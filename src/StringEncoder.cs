using System;
using System.Text;

public static class StringEncoder {
	/// <summary>
	/// Inverse of DecodeFrom64. Null input throws.
	/// </summary>
	public static string EncodeTo64UTF8(string m_enc) {
		byte[] _buffer = System.Text.Encoding.UTF8.GetBytes(m_enc);
		string enc = Convert.ToBase64String(_buffer);
		return enc;
	}

	/// <summary>
	/// Throws FormatException when the input is not valid Base64.
	/// </summary>
	public static string DecodeFrom64(string m_enc) {
		byte[] _buffer = Convert.FromBase64String(m_enc);
		string dec = System.Text.Encoding.UTF8.GetString(_buffer);
		return dec;
	}
}

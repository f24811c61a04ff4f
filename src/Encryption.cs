using System;
using System.Security.Cryptography;
using System.Text;

public static class Encryption
{
	/// <summary>
	/// The first four bytes of the text's SHA-1 as an int: the same text always gives the same
	/// number.
	/// </summary>
	public static int Sha1ToInt(string text)
	{
		byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
		return BitConverter.ToInt32(hash, 0);
	}
}

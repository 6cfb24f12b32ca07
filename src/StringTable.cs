/// <summary>
/// Returns strings by integer id from an embedded resource stream and caches them. The first call
/// opens the stream, reads a header giving a shared key or a per-entry key size, and takes the
/// caller's public key token. Each id XORs to a stream offset whose key, length and bytes are read,
/// then passed through ByteDecoder.
/// </summary>
internal static class StringTable
{
	private static readonly System.Collections.Generic.Dictionary<int, string> cache = new System.Collections.Generic.Dictionary<int, string>(274);

	private static System.IO.BinaryReader reader;

	private static byte[] sharedKey;

	private static short keyLength;

	private static bool hashMode;

	private static byte[] publicKeyToken;

	/// <summary>
	/// Synchronized serialises every call, which matters because all calls share the reader
	/// position and the cache.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public static string GetString(int id)
	{
		string result;
		if (StringTable.cache.TryGetValue(id, out result))
		{
			return result;
		}
		else
		{
			if (StringTable.reader == null)
			{
				System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
				System.Reflection.Assembly callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
				StringTable.hashMode = false;
				StringTable.reader = new System.IO.BinaryReader(executingAssembly.GetManifestResourceStream("\u2006\u2003\u200A\u2001\u2007\u2004\u2007\u2007\u2009\u200A\u2007"));
				short headerLength = (short)(StringTable.reader.ReadInt16() ^ 20090);
				// A zero header length means there is no shared key and each entry supplies its
				// own; a keyLength of -1 then makes every entry store its key size first.
				if (headerLength == 0)
				{
					StringTable.keyLength = (short)(StringTable.reader.ReadInt16() ^ -2445);
				}
				else
				{
					StringTable.sharedKey = StringTable.reader.ReadBytes(headerLength);
				}
				System.Reflection.AssemblyName name = callingAssembly.GetName();
				StringTable.publicKeyToken = name.GetPublicKeyToken();
				// An empty token counts as no token, so the token XOR pass below is skipped for
				// unsigned callers.
				if (StringTable.publicKeyToken != null && StringTable.publicKeyToken.Length == 0)
				{
					StringTable.publicKeyToken = null;
				}
			}
			int offset = id ^ 1283710850;
			StringTable.reader.BaseStream.Position = offset;
			byte[] key;
			if (StringTable.sharedKey != null)
			{
				key = StringTable.sharedKey;
			}
			else
			{
				short size;
				if (StringTable.keyLength == -1)
				{
					size = (short)(StringTable.reader.ReadInt16() ^ 6646 ^ offset);
				}
				else
				{
					size = StringTable.keyLength;
				}
				if (size == 0)
				{
					key = null;
				}
				else
				{
					key = StringTable.reader.ReadBytes(size);
				}
			}
			int length = StringTable.reader.ReadInt32() ^ offset ^ 757633033;
			// The top bit marks a string stored at one byte per character and is cleared to leave
			// the byte count.
			bool isAscii = (length & int.MinValue) != 0;
			if (isAscii)
			{
				length &= int.MaxValue;
			}
			byte[] bytes = ByteDecoder.Decrypt(key, StringTable.reader.ReadBytes(length));
			if ((StringTable.publicKeyToken != null) != StringTable.hashMode)
			{
				for (int i = 0; i < length; i++)
				{
					// The token repeats every 8 bytes, and each token byte is rotated left by 3
					// bits before the XOR.
					byte tokenByte = StringTable.publicKeyToken[i & 7];
					tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
					bytes[i] = (byte)(bytes[i] ^ tokenByte);
				}
			}
			if (isAscii && !StringTable.hashMode)
			{
				char[] chars = new char[length];
				for (int i = 0; i < length; i++)
				{
					chars[i] = (char)bytes[i];
				}
				result = new string(chars);
			}
			else
			{
				result = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
			}
			if (StringTable.hashMode)
			{
				result = (id + length ^ 936568).ToString("X");
			}
			result = string.Intern(result);
			StringTable.cache.Add(id, result);
			// At 274 cached strings the stream and keys are released, and a later uncached id
			// reopens the stream and rereads the header.
			if (StringTable.cache.Count == 274)
			{
				StringTable.reader.Close();
				StringTable.reader = null;
				StringTable.publicKeyToken = null;
				StringTable.sharedKey = null;
			}
		}
		return result;
	}
}

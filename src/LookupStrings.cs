/*
 * Returns strings by integer id from an embedded resource stream, decoding each entry once and
 * caching the interned result. The first call opens the resource and reads a header that gives
 * either one key shared by all entries or a rule for per-entry keys, then records the calling
 * assembly's public key token. Each id maps to a stream offset, whose bytes go through
 * ByteTransform.Transform and an optional token mask.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

///<summary>String table</summary>
internal static class LookupStrings
{
   private static BinaryReader reader;
   private static byte[] sharedKey;
   private static short keyLength;
   private static bool hashMode;
   private static byte[] publicKeyToken;
   private static readonly Dictionary<int, String> cache = new Dictionary<int, String>(225);
   /// <summary>
   /// Locks on the type, so concurrent callers cannot race the lazy setup or the shared stream
   /// position.
   /// </summary>
   [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
   public static String GetString(int id)
   {
      String result;
      if(cache.TryGetValue(id, out result))
      {
         return result;
      }
      // Null on first use and again after the cache fills, so setup reruns then.
      if(reader == null)
      {
         Assembly executingAssembly = Assembly.GetExecutingAssembly();
         Assembly callingAssembly = Assembly.GetCallingAssembly();
         hashMode = false;
         reader = new BinaryReader(executingAssembly.GetManifestResourceStream("\u2003\u2000\u2008\u2000\u2005\u2002\u2000\u2009\u2006\u2003"));
         // A nonzero value is the byte count of a shared key; zero means a per-entry key length
         // follows, where -1 means each entry stores its own.
         short headerLength = (short)(reader.ReadInt16() ^ -14895);
         if(headerLength == 0)
         {
            keyLength = (short)(reader.ReadInt16() ^ -20791);
         }
         else
         {
            sharedKey = reader.ReadBytes(headerLength);
         }

         AssemblyName name = callingAssembly.GetName();
         publicKeyToken = name.GetPublicKeyToken();
         // An empty token counts as no token.
         if(publicKeyToken != null && publicKeyToken.Length == 0)
         {
            publicKeyToken = null;
         }
      }
      // The id XORed with a constant gives the entry's stream offset.
      int offset = id ^ 626087289;
      reader.BaseStream.Position = offset;
      byte[] key;
      short size;
      if(sharedKey != null)
      {
         key = sharedKey;
      }
      else
      {
         if(keyLength == -1)
         {
            size = (short)(reader.ReadInt16() ^ 13566 ^ offset);
         }
         else
         {
            size = keyLength;
         }
         if(size == 0)
         {
            key = null;
         }
         else
         {
            key = reader.ReadBytes(size);
         }
      }

      int length = reader.ReadInt32() ^ offset ^ -511558080;
      // The top bit flags one-byte characters and is cleared to leave the byte count.
      bool isAscii = (length & int.MinValue) != 0;
      if(isAscii)
      {
         length &= int.MaxValue;
      }
      byte[] bytes = ByteTransform.Transform(key, reader.ReadBytes(length));
      if((publicKeyToken != null) != hashMode)
      {
         for(int i = 0; i < length; i++)
         {
            // Picks token byte i mod 8 and rotates it left 3 bits, so 0x81 becomes 0x0C.
            byte tokenByte = publicKeyToken[i & 7];
            tokenByte = (byte)((tokenByte << 3) | (tokenByte >> 5));
            bytes[i] = (byte)(bytes[i] ^ tokenByte);
         }
      }

      if(isAscii && !hashMode)
      {
         var chars = new char[length];
         for(int i = 0; i < length; i++)
         {
            chars[i] = (char)bytes[i];
         }
         result = new string(chars);
      }
      else
      {
         result = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
      }

      if(hashMode)
      {
         result = (id + length ^ 936568).ToString(@"X");
      }
      result = string.Intern(result);
      cache.Add(id, result);
      // A later uncached id reopens the stream after this release.
      if(cache.Count == 225)
      {
         reader.Close();
         reader = null;
         publicKeyToken = null;
         sharedKey = null;
      }

      return result;
   }
}

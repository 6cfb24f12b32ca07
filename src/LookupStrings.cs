using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

///<summary>String table</summary>
internal static class LookupStrings
{
   private static BinaryReader IO;
   private static byte[] KEY;
   private static short KEY_LEN;
   private static bool OBS;
   private static byte[] TOKEN;
   /// <summary>
   /// The capacity matches the entry count at which the reader is released further down.
   /// </summary>
   private static readonly Dictionary<int, String> T = new Dictionary<int, String>(225);
   /// <summary>
   /// Synchronized because every call shares one reader and moves its stream position, so two
   /// callers must not interleave reads.
   /// </summary>
   [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
   public static String GetString(int K)
   {
      String S;
      // A key that has been read before comes from the cache and never touches the stream.
      if(T.TryGetValue(K, out S))
      {
         return S;
      }
      // The resource is opened on first use, and again if it was closed after the cache filled.
      if(IO == null)
      {
         Assembly ST = Assembly.GetExecutingAssembly();
         Assembly SP = Assembly.GetCallingAssembly();
         OBS = false;
         IO = new BinaryReader(ST.GetManifestResourceStream("\u2003\u2000\u2008\u2000\u2005\u2002\u2000\u2009\u2006\u2003"));
         short N = (short)(IO.ReadInt16() ^ -14895);
         if(N == 0)
         {
            KEY_LEN = (short)(IO.ReadInt16() ^ -20791);
         }
         else
         {
            KEY = IO.ReadBytes(N);
         }

         AssemblyName SK = SP.GetName();
         TOKEN = SK.GetPublicKeyToken();
         // An empty token counts as no token, so the byte mixing below is skipped.
         if(TOKEN != null && TOKEN.Length == 0)
         {
            TOKEN = null;
         }
      }
      int LP = K ^ 626087289;
      IO.BaseStream.Position = LP;
      byte[] STR;
      short RND;
      if(KEY != null)
      {
         STR = KEY;
      }
      else
      {
         if(KEY_LEN == -1)
         {
            RND = (short)(IO.ReadInt16() ^ 13566 ^ LP);
         }
         else
         {
            RND = KEY_LEN;
         }
         if(RND == 0)
         {
            STR = null;
         }
         else
         {
            STR = IO.ReadBytes(RND);
         }
      }

      int LEN = IO.ReadInt32() ^ LP ^ -511558080;
      // The top bit of the stored length marks an entry read as one byte per character. It is
      // cleared before the length is used as a byte count.
      bool V = (LEN & int.MinValue) != 0;
      if(V)
      {
         LEN &= int.MaxValue;
      }
      byte[] BUF = ByteTransform.Transform(STR, IO.ReadBytes(LEN));
      if(!(TOKEN == null) != OBS)
      {
         for(int I = 0; I < LEN; I++)
         {
            byte F = TOKEN[I & 7];
            F = (byte)((F << 3) | (F >> 5));
            BUF[I] = (byte)(BUF[I] ^ F);
         }
      }

      if(V && !OBS)
      {
         var CZ = new char[LEN];
         for(int CY = 0; CY < LEN; CY++)
         {
            CZ[CY] = (char)BUF[CY];
         }
         S = new string(CZ);
      }
      else
      {
         S = Encoding.Unicode.GetString(BUF, 0, BUF.Length);
      }

      if(OBS)
      {
         S = (K + LEN ^ 936568).ToString(@"X");
      }
      S = string.Intern(S);
      T.Add(K, S);
      // Once the cache holds 225 entries, the stream and key data are released.
      if(T.Count == 225)
      {
         IO.Close();
         IO = null;
         TOKEN = null;
         KEY = null;
      }

      return S;
   }
}

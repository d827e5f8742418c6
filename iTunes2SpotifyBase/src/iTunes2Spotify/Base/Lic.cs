/*
 * Decodes a license key into typed license fields. FromIntHexString Base64-decodes the text and
 * splits it on 'g'. The first hex field is a checksum, and each later hex field becomes one
 * character. Modulate runs over those characters with the constructor's key, GetCheckSum of the
 * result must match the stored checksum, and ReadString then fills the properties. Any parsing or
 * checksum failure ends in one generic exception.
 */
using System;
using System.Text;

namespace iTunes2Spotify.Base {

   public class Lic {

      #region LIC - algorithm

      // seperator char

      private const char cSEP = (char)166;

      // key

      private string m_key;
      /// <summary>
      /// Set once in the constructor and only read by Modulate, so an instance decodes with one key
      /// for its whole life.
      /// </summary>
      private int m_keyLen;
      private int m_keyB;
      private string m_keyStr;

      public Lic()
         : this(@"LICENSE_KEY_PLACEHOLDER")
      { }

      public Lic(
         string key
      ) {
         m_key = key;
         m_keyLen = m_key.Length;
         // Since ~ gives -len-1 and division truncates toward zero, keys shorter than 997 chars
         // give 0: length 10 gives ~10 = -11, -11/997 = 0, 0-1 = -1, -1%254 = -1, +1 = 0.
         m_keyB = ((~m_keyLen / 997 - 1) % 254) + 1;
      }

      private string m_appName = string.Empty;
      private int m_appMainVerson = -1;
      private int m_appSubVerson = -1;
      private string m_userEmail = string.Empty;
      private string m_userName = string.Empty;
      private DateTime m_licDate = DateTime.MinValue;
      private int m_licVersion = -1;


      public string AppName {
         get {
            return m_appName;
         }
         set {
            m_appName = value;
         }
      }

      public int AppMainVersion {
         get {
            return m_appMainVerson;
         }
         set {
            m_appMainVerson = value;
         }
      }

      public int AppSubVersion {
         get {
            return m_appSubVerson;
         }
         set {
            m_appSubVerson = value;
         }
      }

      public string UserEmail {
         get {
            return m_userEmail;
         }
         set {
            m_userEmail = value;
         }
      }

      public string UserName {
         get {
            return m_userName;
         }
         set {
            m_userName = value;
         }
      }

      public DateTime LicDate {
         get {
            return m_licDate;
         }
         set {
            m_licDate = value;
         }
      }

      public int LicVersion {
         get {
            return m_licVersion;
         }
         set {
            m_licVersion = value;
         }
      }

      public string KeyStr {
         get {
            return m_keyStr;
         }
         set {
            m_keyStr = value;
         }
      }

      /// <summary>
      /// Assigns fields by position after splitting on cSEP, absent trailing fields keep their
      /// defaults, and extra fields are ignored. Bad numbers or dates throw instead of returning
      /// false.
      /// </summary>
      private bool ReadString(
         string s
      ) {

         /*
         **  Lizenzstring :
         **
         **  <Version>¦<Ablaufdatum>¦<App-Name>¦<App-Hauptversion>¦<App-Unterversion>¦<User-Email>¦<User-Name>
         */

         string[] data = s.Split(cSEP);

         if (data.Length >= 1) {
            LicVersion = Convert.ToInt32(data[0]);
         }
         if (data.Length >= 2) {
            LicDate = ConvertStringToDateTime(data[1]);
         }
         if (data.Length >= 3) {
            AppName = data[2];
         }
         if (data.Length >= 4) {
            AppMainVersion = Convert.ToInt32(data[3]);
         }
         if (data.Length >= 5) {
            AppSubVersion = Convert.ToInt32(data[4]);
         }
         if (data.Length >= 6) {
            UserEmail = (data[5]);
         }
         if (data.Length >= 7) {
            UserName = (data[6]);
         }

         return true;
      }

      /// <summary>
      /// Each position's mask is r XOR the key char at a cycling index. r depends only on position,
      /// length and m_keyB, never on the data, so running this again restores the input, which is
      /// how decoding works.
      /// </summary>
      private string Modulate(
         string s
      ) // Modulation des Datenstring
      {
         int data_laenge = s.Length;
         char[] data = s.ToCharArray();
         string res = string.Empty;
         char r = (char)m_keyB;

         for (int i = 0, keypos = 0; i < data_laenge; i++) {
            r = (char)((r + (i - data_laenge) - 1) % 254 + 1);
            char c = (char)(data[i] ^ (r ^ m_key[keypos]));
            // A char equal to its mask would become NUL, so it is kept as is; a second pass keeps
            // it again, so round trips still hold.
            res += (c != '\0' ? c : data[i]);    // Sonderfall NULL-Modulation ~ nicht modulieren
            if (keypos < m_keyLen - 1) {
               keypos++;
            } else {
               keypos = 0;
            }
         }

         return res;
      }

      public bool FromIntHexString(
         string s
      ) // Lesen eines IntHex-Licensestings
      {
         bool result = false;
         KeyStr = s;

         try {
            byte[] buff = Convert.FromBase64String(s);
            s = Encoding.UTF8.GetString(buff);
            string[] data = s.Split('g');
            string mod_hex = string.Empty;

            // die erste int hex Zahl ist die Pruefsumme

            uint chksum = uint.Parse(data[0], System.Globalization.NumberStyles.HexNumber);

            // Übertrag des modulierten Datenstrings

            for (int i = 1; i < data.Length; i++) {
               mod_hex += ((char)int.Parse(data[i], System.Globalization.NumberStyles.HexNumber)).ToString();
            }

            // Demodulation

            string data_buff = Modulate(mod_hex);

            // Pruefsummentest

            if (chksum != GetCheckSum(data_buff)) {
               throw new Exception("Decryption of string '" + s + "' failed!");
            }

            // einlesen des normalen Strings

            result = ReadString(data_buff);
         }
         catch {
            // The checksum mismatch thrown above also lands here; the message shows the decoded
            // text if Base64 decoding succeeded, else the raw input.
            throw new Exception("Decryption of string '" + s + "' failed!");
         }
         return result;
      }

      private uint GetCheckSum(
         string s
      ) // Pruefsumme berechnen
      {
         uint sum = 10287455;
         int i = 0;

         foreach (char c in s) {
            // Precedence makes this c ^ ((c >> 3) + (i << 4) + 28698); uint addition wraps
            // silently on overflow.
            sum += ((uint)Convert.ToUInt32(c)) ^ (((uint)Convert.ToUInt32(c)) >> 3) + (uint)(i++ << 4) + 28698;
         }

         return sum;
      }

      /// <summary>
      /// Dot-separated day, month, year; fewer than three parts or an impossible day or month
      /// throws.
      /// </summary>
      public static DateTime ConvertStringToDateTime(
         string s
      ) {
         string[] data = s.Split('.');
         return new DateTime(Convert.ToInt32(data[2]), Convert.ToInt32(data[1]), Convert.ToInt32(data[0]));
      }

      #endregion LIC - algorithm
   }
}

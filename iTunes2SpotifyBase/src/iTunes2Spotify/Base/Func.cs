using System;
using System.Collections.Generic;
using System.IO;

namespace iTunes2Spotify.Base {

   public class Func {

      public static string GetVersionString(System.Reflection.Assembly assembly) {
         string assemblyString = assembly.GetName().Version.ToString();
         return assemblyString.Substring(0, assemblyString.LastIndexOf('.'));
      }

      public static bool IsVersionHigher(System.Reflection.Assembly assembly, string sVersionToCompare) {
         bool bRet = false;

         // CodeGear uses '.' in xe3  / example '134.0.0' instead of '134.0'
         // so i replace all dots with '0's
         sVersionToCompare = sVersionToCompare.Replace(".", "0");
         string sAssemblyVersion = GetVersionString(assembly).Replace(".", "0");

         long lVTC, lAV;
         // E.g. "1.2.4" becomes 10204 against assembly "1.2.3" as 10203, so the result is true.
         // Equal values, or a side that isn't a whole number, give false.
         if (long.TryParse(sVersionToCompare, out lVTC) && long.TryParse(sAssemblyVersion, out lAV))
            bRet = lVTC > lAV;
         return bRet;
      }


      public static string CleanFileName(string dirty) {
         return CleanFileName(dirty, true);
      }


      public static string CleanFileName(string dirty, bool cleanBackSlash) {
         List<char> invalidFileNameChars = new List<char>(Path.GetInvalidFileNameChars());
         if (!cleanBackSlash) {
            // Keeps separators so that subfolders survive: on Windows "a\b:c" becomes "a\b_c", not
            // "a_b_c".
            invalidFileNameChars.Remove(Path.DirectorySeparatorChar);
         }

         foreach (char c in invalidFileNameChars) {
            dirty = dirty.Replace(c, '_');
         }

         return dirty;
      }


      // converts a location from iTunes xml to a format that Path.Combine can cope with

      public static string ConvertLocationToLocalPath(string location) {

         if (!File.Exists(location)) {
            if (location.StartsWith("file://localhost//")) {
               // local path on external drive without drive letter
               // file://localhost//Volume/iTunes%20Media/Music/...
               // --> change to long network path
               location = "X:" + location.Substring("file://localhost/".Length);
               // E.g. "//Vol/a%20b" turns into "X:\Vol\a b" on Windows, and cutting off two
               // characters below leaves the network path "\\Vol\a b".
               location = Uri.UnescapeDataString(((Uri)new UriTypeConverter().ConvertFromString(location)).LocalPath);
               //--> change back
               location = "\\" + location.Substring(2);
            } else if (location.StartsWith("file://localhost/")) {
               // local path on external drive
               // file://localhost/g:/iTunes%20Media/Music/...
               // --> strip off "file://localhost/" and let GetLocalPath do the rest
               location = location.Substring("file://localhost/".Length);
               // file://localhost/Users/... (macOS, no drive letter) --> keep the leading slash
               if (location.IndexOf(':') != 1) location = "/" + location;
               location = Uri.UnescapeDataString(((Uri)new UriTypeConverter().ConvertFromString(location)).LocalPath);
            } else if (location.StartsWith("file://")) {
               // local path
               // file://localhost/c:\D%20A%20T%20A/iTunes%20Media/....  or 
               // file:///c:/Data/iTunes/iTunes%20Media/Music/...       or
               // file://///...\iTunes%20Media/Music/...                 or  # strange but true
               location = location.Substring("file://".Length);
               Uri uri = (Uri)new UriTypeConverter().ConvertFromString(location);
               // A relative result comes back still escaped, "%20" and all.
               if (uri.IsAbsoluteUri) {
                  location = Uri.UnescapeDataString(uri.LocalPath);
               }
            }
         }

         return location;
      }


      public static string GetApplicationName() {
         // Backslashes become the local separator first, so "C:\x\App.exe" still gives "App" where
         // that separator is '/'.
         return Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName.Replace('\\', Path.DirectorySeparatorChar));
      }


      public static string FormatTimeSpan(long milliseconds) {
         return FormatTimeSpan(TimeSpan.FromMilliseconds(milliseconds));
      }


      public static string FormatTimeSpan(TimeSpan t) {
         string s = string.Empty;
         if (t.Hours > 0) {
            s += t.Hours.ToString("#0") + ":";
         }
         // Days are not shown. E.g. 65432 ms gives "1:05.432", and 3723004 ms gives "1:02:03.004".
         s += t.Minutes.ToString(t.Hours > 0 ? "00" : "#0") + ":" + t.Seconds.ToString("00") + "." + t.Milliseconds.ToString("000");
         return s;
      }
   }
}

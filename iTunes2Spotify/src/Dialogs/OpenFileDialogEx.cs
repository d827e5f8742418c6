/*
 * Pairs an encoding or a newline string with readable text, so list controls show a label while
 * code reads the wrapped value.
 */
using System.Text;

namespace iTunes2Spotify
{
	internal class iEncodingInfo
	{
		public System.Text.EncodingInfo EncodingInfo;

		public iEncodingInfo(EncodingInfo encodingInfo)
		{
			EncodingInfo = encodingInfo;
		}

		public override string ToString()
		{
			// For UTF-8 this yields "Unicode (UTF-8) - UTF-8 - Codepage 65001", with the Name
			// upper-cased.
			return string.Format("{0} - {1} - Codepage {2}", EncodingInfo.DisplayName, EncodingInfo.Name.ToUpper(), EncodingInfo.CodePage);
		}
	}

	internal class NewLineInfo
	{
		public string NewLine;

		public string Text;

		public NewLineInfo(string newLine, string text)
		{
			NewLine = newLine;
			Text = text;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}

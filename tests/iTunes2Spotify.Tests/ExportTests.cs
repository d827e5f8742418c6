/*
 * Exports checked playlists through FormStart's own Save handler with every export type and checks
 * the written files. Start runs the program, analyses the test library, checks the named playlists
 * in the file tree and sets the options: disabled tracks excluded, the music folder replaced by
 * /mnt/nas/music, and / as separator. SaveToFile sets the export folder, calls
 * ctrlBtnSaveToFile_Click through TestGtk.Call and answers every message box. It returns the box
 * texts so that tests can check warnings and the closing summary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using Gtk;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Export2Text;
using iTunes2Spotify.Controls;
using Xunit;

namespace iTunes2Spotify.Tests
{
	/// <summary>Export to file: FormStart's own Save button (ctrlBtnSaveToFile_Click) with each Export2Text format.</summary>
	public class ExportTests
	{
		// Data/Library.xml: Music Folder file://localhost/C:/Users/me/Music/iTunes/iTunes%20Media/;
		// "Mixed" = Wonderwall, Don't Look Back in Anger (disabled), track 999 (missing), Yellow Submarine
		const string Nas = "/mnt/nas/music/Music/";
		/// <summary>
		/// The Music Folder prefix is replaced by /mnt/nas/music. The rest of the location,
		/// starting with Music/, is kept, with %20 turned into spaces.
		/// </summary>
		const string Wonderwall = Nas + "Oasis/(What's the Story) Morning Glory?/03 Wonderwall.mp3";
		const string Yellow = Nas + "The Beatles/Revolver/06 Yellow Submarine.mp3";

		/// <summary>Starts the program as Main does (fresh settings folder), analyses Library.xml, checks the playlists and sets the file options.</summary>
		static FormStart Start(params string[] playlistNames)
		{
			FormStart formStart = TestGtk.StartProgram();

			TestGtk.AnalyseAndCheck(formStart, TestGtk.DataFile("Library.xml"), "ctrlTreeViewPlaylistsFile", playlistNames);

			TestGtk.Field<CheckBox>(formStart, "ctrlCheckIncludeDisabledFile").Checked = false;
			TestGtk.Field<CheckBox>(formStart, "ctrlCheckReplaceMusicFolder").Checked = true;
			TestGtk.Field<Entry>(formStart, "ctrlMusicFolderReplacement").Text = "/mnt/nas/music";
			TestGtk.Field<Entry>(formStart, "ctrlDirectorySeparator").Text = "/";
			return formStart;
		}

		/// <summary>Clicks Save into the folder, answering every message box (questions with answer); returns their texts.</summary>
		static List<string> SaveToFile(FormStart formStart, string exportFolder, ResponseType answer)
		{
			TestGtk.Field<CtrlFileSystemTextBox>(formStart, "ctrlExportFolder").Text = exportFolder;
			return TestGtk.AnswerMessageBoxes(answer, () => TestGtk.Call(formStart, "ctrlBtnSaveToFile_Click"));
		}

		[Fact]
		public void SaveToFile_EachFormat_LeavesOutDisabledTracks_ReplacesMusicFolder()
		{
			FormStart formStart = Start("Mixed", "Music");
			iComboBox exportType = TestGtk.Field<iComboBox>(formStart, "ctrlCBExportType");
			iComboBox encodings = TestGtk.Field<iComboBox>(formStart, "ctrlCBEncoding");
			// Code page 1252 and CRLF are chosen so that the encoding and line endings can be
			// checked exactly in every format.
			encodings.SelectedIndex = encodings.Items.FindIndex(item => ((iEncodingInfo)item).EncodingInfo.CodePage == 1252);
			iComboBox newLines = TestGtk.Field<iComboBox>(formStart, "ctrlCBNewline");
			newLines.SelectedIndex = newLines.Items.FindIndex(item => ((NewLineInfo)item).NewLine == "\r\n");
			Assert.Equal(new[] { "CSV", "M3U", "M3U extended", "PLS", "WPL", "XML for Excel" }, exportType.Items.Select(item => item.ToString()));

			Dictionary<string, string> mixed = new Dictionary<string, string>();
			Dictionary<string, XmlDocument> music = new Dictionary<string, XmlDocument>();
			foreach (object item in exportType.Items.ToList()) {
				exportType.SelectedIndex = exportType.Items.IndexOf(item);
				string folder = TestGtk.NewTempDir();
				string extension = ((Export2TextBase)item).FileExtenstion;
				// Each box is answered Yes. The first message reports track 999, and the last
				// names both written files.
				List<string> messages = SaveToFile(formStart, folder, ResponseType.Yes);

				Assert.StartsWith("Invalid track ID in playlist detected: 999", messages.First());
				Assert.Contains(Path.Combine(folder, "Mixed" + extension), messages.Last());
				Assert.Contains(Path.Combine(folder, "Music" + extension), messages.Last());
				string text = File.ReadAllText(Path.Combine(folder, "Mixed" + extension), Encoding.GetEncoding(1252));
				Assert.EndsWith("\r\n", text);
				Assert.DoesNotContain("Anger", text);
				// Once the CRLF pairs are removed, no LF may remain, so no bare newline was
				// written.
				Assert.DoesNotContain("\n", text.Replace("\r\n", ""));
				mixed[item.ToString()] = text;
				// Only the two XML formats are loaded back, to check their declared encoding.
				if (extension != ".csv" && extension != ".m3u" && extension != ".pls") {
					XmlDocument document = new XmlDocument();
					document.Load(Path.Combine(folder, "Music" + extension));
					Assert.Equal("windows-1252", ((XmlDeclaration)document.FirstChild).Encoding, ignoreCase: true);
					music[item.ToString()] = document;
				}
			}

			// The disabled track and the missing 999 are both left out of M3U.
			Assert.Equal(Wonderwall + "\r\n" + Yellow + "\r\n", mixed["M3U"]);
			// #EXTINF lengths are whole seconds: 258773 ms becomes 259 and 158000 ms becomes 158.
			Assert.Equal("#EXTM3U\r\n#EXTINF:259,Oasis - Wonderwall\r\n" + Wonderwall + "\r\n#EXTINF:158,The Beatles - Yellow Submarine\r\n" + Yellow + "\r\n", mixed["M3U extended"]);
			// PLS numbers its entries from 1 and closes with the entry count and Version.
			Assert.Equal("[playlist]\r\nFile1=" + Wonderwall + "\r\nTitle1=Oasis - Wonderwall\r\nLength1=259\r\n"
				+ "File2=" + Yellow + "\r\nTitle2=The Beatles - Yellow Submarine\r\nLength2=158\r\nNumberOfEntries=2\r\nVersion=2\r\n", mixed["PLS"]);

			// CSV: header, Wonderwall, the missing track (no location), Yellow Submarine
			string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			string[] csv = mixed["CSV"].Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
			int location = csv[0].Split(new[] { separator }, StringSplitOptions.None).ToList().IndexOf("Location");
			// The missing track still has a CSV line, with an empty Location field, unlike the
			// playlist formats above.
			Assert.Equal(new[] { Wonderwall, "", Yellow }, csv.Skip(1).Select(line => line.Split(new[] { separator }, StringSplitOptions.None)[location]));

			// the xml files read back in their declared encoding
			Assert.Contains(Nas + "Björk/Homogenic/02 Jóga.mp3", music["WPL"].SelectNodes("/smil/body/seq/media/@src").Cast<XmlNode>().Select(n => n.Value));
			// Music lists 8 items, and the WPL counts 7 with disabled tracks excluded.
			Assert.Equal("7", music["WPL"].SelectSingleNode("/smil/head/meta[@name='ItemCount']/@content").Value);
			XmlNamespaceManager ns = new XmlNamespaceManager(music["XML for Excel"].NameTable);
			ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
			Assert.Equal("Music", music["XML for Excel"].SelectSingleNode("//ss:Worksheet/@ss:Name", ns).Value);
			Assert.Equal(8, music["XML for Excel"].SelectNodes("//ss:Row", ns).Count);
			Assert.Contains("Björk", music["XML for Excel"].InnerText);
	formStart.Destroy();
		}

		[Fact]
		public void SaveToFile_OverwriteAnsweredNo_WritesNextFreeName()
		{
			FormStart formStart = Start("Rock");
			// Index 1 is M3U in the export type order checked in the test above.
			TestGtk.Field<iComboBox>(formStart, "ctrlCBExportType").SelectedIndex = 1;
			string folder = TestGtk.NewTempDir();

			// On the first save no file exists yet, so only the closing message appears.
			Assert.Single(SaveToFile(formStart, folder, ResponseType.No));
			List<string> messages = SaveToFile(formStart, folder, ResponseType.No);
			// Answering No to the overwrite question picks the next free name: Rock_1, then
			// Rock_2.
			SaveToFile(formStart, folder, ResponseType.No);

			Assert.Equal(string.Format(FormStart.GetMessageText("msgOverwrite"), Path.Combine(folder, "Rock.m3u")), messages[0]);
			Assert.Equal(new[] { "Rock.m3u", "Rock_1.m3u", "Rock_2.m3u" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
			// Each save writes the same content, only under a new name.
			Assert.Equal(File.ReadAllText(Path.Combine(folder, "Rock.m3u")), File.ReadAllText(Path.Combine(folder, "Rock_2.m3u")));
	formStart.Destroy();
		}

		[Fact]
		public void SaveToFile_MacLibrary_LocalhostLocationsBecomeLocalPaths()
		{
			// iTunes on a Mac writes file://localhost/Users/me/...
			string library = Path.Combine(TestGtk.NewTempDir(), "Library.xml");
			File.WriteAllText(library, File.ReadAllText(TestGtk.DataFile("Library.xml")).Replace("file://localhost/C:/", "file://localhost/"));
			FormStart formStart = TestGtk.StartProgram();
			TestGtk.AnalyseAndCheck(formStart, library, "ctrlTreeViewPlaylistsFile", "Rock");
			// localhost is dropped and %20 decoded, which turns the prefix into a local path.
			Assert.Equal("/Users/me/Music/iTunes/iTunes Media/", TestGtk.Field<Entry>(formStart, "ctrlMusicFolderLocal").Text);
			TestGtk.Field<iComboBox>(formStart, "ctrlCBExportType").SelectedIndex = 1;
			string folder = TestGtk.NewTempDir();

			// No music folder replacement is set here, so the locations are written as local
			// paths.
			SaveToFile(formStart, folder, ResponseType.No);

			Assert.StartsWith("/Users/me/Music/iTunes/iTunes Media/Music/", File.ReadAllText(Path.Combine(folder, "Rock.m3u")));
			formStart.Destroy();
		}
	}
}

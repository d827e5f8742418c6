using System;
using System.Data;
using System.IO;
using iTunes2Spotify.Base;
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using Xunit;

// Windows Forms controls are not thread-safe: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iTunes2Spotify.Controls.Tests
{
    /// <summary>Shared test set-up: message boxes throw, the test library is read as the program reads it.</summary>
    public static class TestWinForms
    {
        public static void Init()
        {
            // Errors then arrive as exceptions instead of as a message box that would block the
            // test.
            iMessageBox.m_ThrowExceptionInsteadMessageBox = true;
        }

        public static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        /// <summary>Data/Library.xml read by XmlHelper (Library 100 [3 tracks], Smart 104 [1], folder Favourites 102 [2] with Rock 103 [2], Empty 105 [0]).</summary>
        public static DataSetiTunesLibrary LoadLibrary()
        {
            Init();

            DataSetiTunesLibrary dataSetiTunesLibrary = new DataSetiTunesLibrary();
            // This runs before Analyse because a DefaultValue fills only rows added after it is
            // set, so flags the file omits then read false.
            foreach (DataTable dataTable in dataSetiTunesLibrary.Tables)
                foreach (DataColumn dataColumn in dataTable.Columns)
                    if (dataColumn.DataType == typeof(bool))
                        dataColumn.DefaultValue = false;

            new XmlHelper(dataSetiTunesLibrary).Analyse(DataFile("Library.xml"));
            return dataSetiTunesLibrary;
        }

        /// <summary>Fills PlaylistTracks with the tracks of a playlist, as the program does.</summary>
        public static DataSetiTunesLibrary.PlaylistTracksDataTable FillPlaylistTracks(DataSetiTunesLibrary dataSetiTunesLibrary, string playlistName)
        {
            // This is the DataSet's own table, so repeated calls append to it.
            DataSetiTunesLibrary.PlaylistTracksDataTable playlistTracks = dataSetiTunesLibrary.PlaylistTracks;
            // Playlists are matched by name, so every playlist with that name adds its tracks.
            foreach (DataSetiTunesLibrary.PlaylistsRow playlistsRow in dataSetiTunesLibrary.Playlists)
                if (playlistsRow.Name == playlistName)
                    foreach (DataSetiTunesLibrary.PlaylistItemsRow playlistItemsRow in playlistsRow.GetPlaylistItemsRows())
                        playlistTracks.ImportRow(playlistItemsRow.TracksRow);
            return playlistTracks;
        }
    }
}

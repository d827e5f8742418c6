/*
 * Lays out the track-matching dialog. A top frame shows the current iTunes track in a read-only
 * entry above a MiniPlayer. Below it, a Spotify frame holds the artist, track, album and free-text
 * fields, a search button with a result-count limit, hints, a result grid and a playback row.
 * Beside that frame is an action column with add, use, skip, remember and alias controls. Several
 * buttons start insensitive, and "Use selected track" is hidden after ShowAll. The handlers are
 * attached last: the Add and Use buttons share one click handler, and the grid reports selection
 * changes and row activation separately.
 */
using Gdk;
using Gtk;
using iTunes2Spotify.Controls;
using Mono.Unix;

namespace iTunes2Spotify
{
    public partial class FormSpotifySearch
    {
        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);

            Name = "iTunes2Spotify.FormSpotifySearch";
            Title = Catalog.GetString("Spotify search");
            WindowPosition = WindowPosition.CenterOnParent;

            Box.BoxChild boxChild;

            VBox.Name = "ctrlVBoxMain";
            VBox.Spacing = 6;
            VBox.BorderWidth = 6;

            ctrlGBiTunesTrack = new Frame();
            ctrlGBiTunesTrack.Name = "ctrlGBiTunesTrack";

            ctrlVBoxiTunesTrack = new VBox();
            ctrlVBoxiTunesTrack.Name = "ctrlVBoxiTunesTrack";
            ctrlVBoxiTunesTrack.Spacing = 6;
            ctrlVBoxiTunesTrack.BorderWidth = 6;

            // IsEditable is false but CanFocus is true, so the iTunes track text can be selected
            // and copied but not changed.
            ctrliTunes = new Entry();
            ctrliTunes.CanFocus = true;
            ctrliTunes.Name = "ctrliTunes";
            ctrliTunes.IsEditable = false;
            ctrliTunes.InvisibleChar = '●';
            ctrlVBoxiTunesTrack.Add(ctrliTunes);
            boxChild = (Box.BoxChild)ctrlVBoxiTunesTrack[ctrliTunes];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlMiniPlayer = new MiniPlayer();
            // Events can only be set before the widget is realized, so the button-press mask is
            // given here at creation. It lets MiniPlayer receive mouse presses.
            ctrlMiniPlayer.Events = EventMask.ButtonPressMask;
            ctrlMiniPlayer.Name = "ctrlMiniPlayer";
            ctrlVBoxiTunesTrack.Add(ctrlMiniPlayer);
            boxChild = (Box.BoxChild)ctrlVBoxiTunesTrack[ctrlMiniPlayer];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlGBiTunesTrack.Add(ctrlVBoxiTunesTrack);

            lblGBiTunesTrack = new Label();
            lblGBiTunesTrack.Name = "lblGBiTunesTrack";
            lblGBiTunesTrack.LabelProp = Catalog.GetString("<b>iTunes track</b>");
            lblGBiTunesTrack.UseMarkup = true;
            ctrlGBiTunesTrack.LabelWidget = lblGBiTunesTrack;
            // The iTunes frame sits at position 0 without expansion and keeps its natural height.
            // The Spotify row at position 1 keeps the default Expand and takes the remaining
            // height.
            VBox.Add(ctrlGBiTunesTrack);
            boxChild = (Box.BoxChild)VBox[ctrlGBiTunesTrack];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlHBoxSpotify = new HBox();
            ctrlHBoxSpotify.Name = "ctrlHBoxSpotify";
            ctrlHBoxSpotify.Spacing = 6;

            ctrlGBSpotify = new Frame();
            ctrlGBSpotify.Name = "ctrlGBSpotify";

            ctrlVBoxSpotify = new VBox();
            ctrlVBoxSpotify.Name = "ctrlVBoxSpotify";
            ctrlVBoxSpotify.Spacing = 6;
            ctrlVBoxSpotify.BorderWidth = 6;

            ctrlHBoxArtist = new HBox();
            ctrlHBoxArtist.Name = "ctrlHBoxArtist";
            ctrlHBoxArtist.Spacing = 6;

            lblArtist = new Label();
            // Each caption in the Artist, Track, Album and Anything rows requests 120 pixels, so
            // the four entries start at the same x position and line up in a column.
            lblArtist.WidthRequest = 120;
            lblArtist.Name = "lblArtist";
            lblArtist.Xalign = 0f;
            lblArtist.LabelProp = Catalog.GetString("Artist");
            ctrlHBoxArtist.Add(lblArtist);
            boxChild = (Box.BoxChild)ctrlHBoxArtist[lblArtist];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlArtist = new Entry();
            ctrlArtist.CanFocus = true;
            ctrlArtist.Name = "ctrlArtist";
            ctrlArtist.IsEditable = true;
            ctrlArtist.InvisibleChar = '●';
            ctrlHBoxArtist.Add(ctrlArtist);
            ((Box.BoxChild)ctrlHBoxArtist[ctrlArtist]).Position = 1;

            // Each search row keeps its natural height inside the Spotify column. Only the result
            // grid at position 5 is left to expand vertically.
            ctrlVBoxSpotify.Add(ctrlHBoxArtist);
            boxChild = (Box.BoxChild)ctrlVBoxSpotify[ctrlHBoxArtist];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlHBoxTrack = new HBox();
            ctrlHBoxTrack.Name = "ctrlHBoxTrack";
            ctrlHBoxTrack.Spacing = 6;

            lblTrackName = new Label();
            lblTrackName.WidthRequest = 120;
            lblTrackName.Name = "lblTrackName";
            lblTrackName.Xalign = 0f;
            lblTrackName.LabelProp = Catalog.GetString("Track");
            ctrlHBoxTrack.Add(lblTrackName);
            boxChild = (Box.BoxChild)ctrlHBoxTrack[lblTrackName];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlTrackName = new Entry();
            ctrlTrackName.CanFocus = true;
            ctrlTrackName.Name = "ctrlTrackName";
            ctrlTrackName.IsEditable = true;
            ctrlTrackName.InvisibleChar = '●';
            ctrlHBoxTrack.Add(ctrlTrackName);
            ((Box.BoxChild)ctrlHBoxTrack[ctrlTrackName]).Position = 1;

            ctrlVBoxSpotify.Add(ctrlHBoxTrack);
            boxChild = (Box.BoxChild)ctrlVBoxSpotify[ctrlHBoxTrack];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlHBoxAlbum = new HBox();
            ctrlHBoxAlbum.Name = "ctrlHBoxAlbum";
            ctrlHBoxAlbum.Spacing = 6;

            lblAlbum = new Label();
            lblAlbum.WidthRequest = 120;
            lblAlbum.Name = "lblAlbum";
            lblAlbum.Xalign = 0f;
            lblAlbum.LabelProp = Catalog.GetString("Album");
            ctrlHBoxAlbum.Add(lblAlbum);
            boxChild = (Box.BoxChild)ctrlHBoxAlbum[lblAlbum];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlAlbum = new Entry();
            ctrlAlbum.CanFocus = true;
            ctrlAlbum.Name = "ctrlAlbum";
            ctrlAlbum.IsEditable = true;
            ctrlAlbum.InvisibleChar = '●';
            ctrlHBoxAlbum.Add(ctrlAlbum);
            ((Box.BoxChild)ctrlHBoxAlbum[ctrlAlbum]).Position = 1;

            ctrlVBoxSpotify.Add(ctrlHBoxAlbum);
            boxChild = (Box.BoxChild)ctrlVBoxSpotify[ctrlHBoxAlbum];
            boxChild.Position = 2;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlHBoxAnything = new HBox();
            ctrlHBoxAnything.Name = "ctrlHBoxAnything";
            ctrlHBoxAnything.Spacing = 6;

            lblAnything = new Label();
            lblAnything.WidthRequest = 120;
            lblAnything.Name = "lblAnything";
            lblAnything.Xalign = 0f;
            lblAnything.LabelProp = Catalog.GetString("Anything");
            ctrlHBoxAnything.Add(lblAnything);
            boxChild = (Box.BoxChild)ctrlHBoxAnything[lblAnything];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlAnything = new Entry();
            ctrlAnything.CanFocus = true;
            ctrlAnything.Name = "ctrlAnything";
            ctrlAnything.IsEditable = true;
            ctrlAnything.InvisibleChar = '●';
            ctrlHBoxAnything.Add(ctrlAnything);
            ((Box.BoxChild)ctrlHBoxAnything[ctrlAnything]).Position = 1;

            // The 100-pixel Search button has CanDefault set, which the HasDefault assignment at
            // 1020 requires.
            ctrlBtnSearch = new Button();
            ctrlBtnSearch.WidthRequest = 100;
            ctrlBtnSearch.CanDefault = true;
            ctrlBtnSearch.CanFocus = true;
            ctrlBtnSearch.Name = "ctrlBtnSearch";
            ctrlBtnSearch.UseUnderline = true;
            ctrlBtnSearch.Label = Catalog.GetString("_Search");
            ctrlHBoxAnything.Add(ctrlBtnSearch);
            boxChild = (Box.BoxChild)ctrlHBoxAnything[ctrlBtnSearch];
            boxChild.Position = 2;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // The SpinButton ranges from 1 to 1000 with a step of 1. PageIncrement 10 makes Page
            // Up and Page Down move by ten, Numeric rejects non-digit input, and the value starts
            // at 50.
            ctrlMaxResults = new SpinButton(1, 1000, 1);
            ctrlMaxResults.WidthRequest = 70;
            ctrlMaxResults.CanFocus = true;
            ctrlMaxResults.Name = "ctrlMaxResults";
            ctrlMaxResults.Adjustment.PageIncrement = 10;
            ctrlMaxResults.ClimbRate = 1;
            ctrlMaxResults.Numeric = true;
            ctrlMaxResults.Value = 50;
            ctrlHBoxAnything.Add(ctrlMaxResults);
            boxChild = (Box.BoxChild)ctrlHBoxAnything[ctrlMaxResults];
            // PackType.End packs from the right edge. The spin button at position 3 is closer to
            // that edge than the label added at position 4, so "Max. search results" appears just
            // left of the number.
            boxChild.PackType = PackType.End;
            boxChild.Position = 3;
            boxChild.Expand = false;
            boxChild.Fill = false;

            lblMaxResults = new Label();
            lblMaxResults.Name = "lblMaxResults";
            lblMaxResults.Xalign = 1f;
            lblMaxResults.LabelProp = Catalog.GetString("Max. search results");
            ctrlHBoxAnything.Add(lblMaxResults);
            boxChild = (Box.BoxChild)ctrlHBoxAnything[lblMaxResults];
            boxChild.PackType = PackType.End;
            boxChild.Position = 4;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxSpotify.Add(ctrlHBoxAnything);
            boxChild = (Box.BoxChild)ctrlVBoxSpotify[ctrlHBoxAnything];
            boxChild.Position = 3;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // The hint block sits between the search rows and the result grid.
            lblSearchInfo = new InfoLabel();
            lblSearchInfo.Name = "lblSearchInfo";
            lblSearchInfo.Text = Catalog.GetString("Some hints if a track cannot be found:\r\n- Try similar spellings of the artist, track and/or album.\r\n- Try to search only by artist and album and look through the results.\r\n- Try to search only by the track name (or a part of it) and look through the results.");
            ctrlVBoxSpotify.Add(lblSearchInfo);
            boxChild = (Box.BoxChild)ctrlVBoxSpotify[lblSearchInfo];
            boxChild.Position = 4;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // HeightRequest 160 gives the result grid a minimum height. Its scrolled window keeps
            // the default Expand, so the grid grows with the dialog while the other rows keep
            // their natural size.
            GtkScrolledWindow = new ScrolledWindow();
            GtkScrolledWindow.HeightRequest = 160;
            GtkScrolledWindow.Name = "GtkScrolledWindow";
            GtkScrolledWindow.ShadowType = ShadowType.In;

            ctrlDataGridViewTracks = new iDataGridView();
            ctrlDataGridViewTracks.CanFocus = true;
            ctrlDataGridViewTracks.Name = "ctrlDataGridViewTracks";
            ctrlDataGridViewTracks.RulesHint = true;
            GtkScrolledWindow.Add(ctrlDataGridViewTracks);
            ctrlVBoxSpotify.Add(GtkScrolledWindow);
            ((Box.BoxChild)ctrlVBoxSpotify[GtkScrolledWindow]).Position = 5;

            ctrlHBoxPlayback = new HBox();
            ctrlHBoxPlayback.Name = "ctrlHBoxPlayback";
            ctrlHBoxPlayback.Spacing = 6;

            // The playback caption at position 0 keeps the default Expand and pushes the Stop
            // button to the right end of the row.
            lblPlayback = new Label();
            lblPlayback.Name = "lblPlayback";
            lblPlayback.Xalign = 0f;
            lblPlayback.LabelProp = Catalog.GetString("Double-click a row to play it in the Spotify web player");
            ctrlHBoxPlayback.Add(lblPlayback);
            ((Box.BoxChild)ctrlHBoxPlayback[lblPlayback]).Position = 0;

            ctrlBtnStop = new Button();
            ctrlBtnStop.CanFocus = true;
            ctrlBtnStop.Name = "ctrlBtnStop";
            ctrlBtnStop.UseUnderline = true;
            ctrlBtnStop.Label = Catalog.GetString("Stop playback");
            ctrlHBoxPlayback.Add(ctrlBtnStop);
            boxChild = (Box.BoxChild)ctrlHBoxPlayback[ctrlBtnStop];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlVBoxSpotify.Add(ctrlHBoxPlayback);
            boxChild = (Box.BoxChild)ctrlVBoxSpotify[ctrlHBoxPlayback];
            boxChild.Position = 6;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlGBSpotify.Add(ctrlVBoxSpotify);

            lblGBSpotify = new Label();
            lblGBSpotify.Name = "lblGBSpotify";
            lblGBSpotify.LabelProp = Catalog.GetString("<b>Spotify</b>");
            lblGBSpotify.UseMarkup = true;
            ctrlGBSpotify.LabelWidget = lblGBSpotify;
            ctrlHBoxSpotify.Add(ctrlGBSpotify);
            ((Box.BoxChild)ctrlHBoxSpotify[ctrlGBSpotify]).Position = 0;

            ctrlGBAction = new Frame();
            ctrlGBAction.Name = "ctrlGBAction";

            ctrlVBoxAction = new VBox();
            ctrlVBoxAction.Name = "ctrlVBoxAction";
            ctrlVBoxAction.Spacing = 6;
            ctrlVBoxAction.BorderWidth = 6;

            // Add, Use and both alias buttons start insensitive, and nothing in Build enables
            // them. Code elsewhere has to set Sensitive before they can be clicked.
            ctrlBtnAdd = new Button();
            ctrlBtnAdd.Sensitive = false;
            ctrlBtnAdd.CanFocus = true;
            ctrlBtnAdd.Name = "ctrlBtnAdd";
            ctrlBtnAdd.UseUnderline = true;
            // The "\r\n" sequences in this label and in the checkbox label split the text over
            // several lines, which keeps the action column narrow.
            ctrlBtnAdd.Label = Catalog.GetString("Add selected tracks\r\nto the playlist");
            ctrlVBoxAction.Add(ctrlBtnAdd);
            boxChild = (Box.BoxChild)ctrlVBoxAction[ctrlBtnAdd];
            boxChild.Position = 0;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlBtnUse = new Button();
            ctrlBtnUse.Sensitive = false;
            ctrlBtnUse.CanFocus = true;
            ctrlBtnUse.Name = "ctrlBtnUse";
            ctrlBtnUse.UseUnderline = true;
            ctrlBtnUse.Label = Catalog.GetString("Use selected track");
            ctrlVBoxAction.Add(ctrlBtnUse);
            boxChild = (Box.BoxChild)ctrlVBoxAction[ctrlBtnUse];
            boxChild.Position = 1;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlBtnSkipTrack = new Button();
            ctrlBtnSkipTrack.CanFocus = true;
            ctrlBtnSkipTrack.Name = "ctrlBtnSkipTrack";
            ctrlBtnSkipTrack.UseUnderline = true;
            ctrlBtnSkipTrack.Label = Catalog.GetString("Skip track");
            ctrlVBoxAction.Add(ctrlBtnSkipTrack);
            boxChild = (Box.BoxChild)ctrlVBoxAction[ctrlBtnSkipTrack];
            boxChild.Position = 2;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlBtnSkipAlbum = new Button();
            ctrlBtnSkipAlbum.CanFocus = true;
            ctrlBtnSkipAlbum.Name = "ctrlBtnSkipAlbum";
            ctrlBtnSkipAlbum.UseUnderline = true;
            ctrlBtnSkipAlbum.Label = Catalog.GetString("Always skip album");
            ctrlVBoxAction.Add(ctrlBtnSkipAlbum);
            boxChild = (Box.BoxChild)ctrlVBoxAction[ctrlBtnSkipAlbum];
            boxChild.Position = 3;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlBtnSkipArtist = new Button();
            ctrlBtnSkipArtist.CanFocus = true;
            ctrlBtnSkipArtist.Name = "ctrlBtnSkipArtist";
            ctrlBtnSkipArtist.UseUnderline = true;
            ctrlBtnSkipArtist.Label = Catalog.GetString("Always skip artist");
            ctrlVBoxAction.Add(ctrlBtnSkipArtist);
            boxChild = (Box.BoxChild)ctrlVBoxAction[ctrlBtnSkipArtist];
            boxChild.Position = 4;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // DrawIndicator shows the check box itself beside the three-line label.
            ctrlCheckRemember = new CheckButton();
            ctrlCheckRemember.CanFocus = true;
            ctrlCheckRemember.Name = "ctrlCheckRemember";
            ctrlCheckRemember.Label = Catalog.GetString("Remember the action for\r\nthis track and apply it\r\non future exports");
            ctrlCheckRemember.DrawIndicator = true;
            ctrlCheckRemember.UseUnderline = true;
            ctrlVBoxAction.Add(ctrlCheckRemember);
            boxChild = (Box.BoxChild)ctrlVBoxAction[ctrlCheckRemember];
            boxChild.Position = 5;
            boxChild.Expand = false;
            boxChild.Fill = false;

            // The empty label at position 6 keeps the default Expand. It absorbs the action
            // column's extra height and pushes the two alias buttons to the bottom.
            lblSpacer = new Label();
            lblSpacer.Name = "lblSpacer";
            ctrlVBoxAction.Add(lblSpacer);
            ((Box.BoxChild)ctrlVBoxAction[lblSpacer]).Position = 6;

            ctrlBtnArtistAlias = new Button();
            ctrlBtnArtistAlias.Sensitive = false;
            ctrlBtnArtistAlias.CanFocus = true;
            ctrlBtnArtistAlias.Name = "ctrlBtnArtistAlias";
            ctrlBtnArtistAlias.UseUnderline = true;
            ctrlBtnArtistAlias.Label = Catalog.GetString("Set artist alias ...");
            ctrlVBoxAction.Add(ctrlBtnArtistAlias);
            boxChild = (Box.BoxChild)ctrlVBoxAction[ctrlBtnArtistAlias];
            boxChild.Position = 7;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlBtnAlbumAlias = new Button();
            ctrlBtnAlbumAlias.Sensitive = false;
            ctrlBtnAlbumAlias.CanFocus = true;
            ctrlBtnAlbumAlias.Name = "ctrlBtnAlbumAlias";
            ctrlBtnAlbumAlias.UseUnderline = true;
            ctrlBtnAlbumAlias.Label = Catalog.GetString("Set album alias ...");
            ctrlVBoxAction.Add(ctrlBtnAlbumAlias);
            boxChild = (Box.BoxChild)ctrlVBoxAction[ctrlBtnAlbumAlias];
            boxChild.Position = 8;
            boxChild.Expand = false;
            boxChild.Fill = false;

            ctrlGBAction.Add(ctrlVBoxAction);

            lblGBAction = new Label();
            lblGBAction.Name = "lblGBAction";
            lblGBAction.LabelProp = Catalog.GetString("<b>Choose action</b>");
            lblGBAction.UseMarkup = true;
            ctrlGBAction.LabelWidget = lblGBAction;
            ctrlHBoxSpotify.Add(ctrlGBAction);
            boxChild = (Box.BoxChild)ctrlHBoxSpotify[ctrlGBAction];
            boxChild.Position = 1;
            // The action frame does not expand, so the Spotify frame beside it takes all extra
            // width.
            boxChild.Expand = false;
            boxChild.Fill = false;

            VBox.Add(ctrlHBoxSpotify);
            ((Box.BoxChild)VBox[ctrlHBoxSpotify]).Position = 1;

            ActionArea.Name = "ctrlActionArea";
            ActionArea.Spacing = 10;
            ActionArea.BorderWidth = 5;
            ActionArea.LayoutStyle = ButtonBoxStyle.End;

            ctrlBtnCancel = new Button();
            ctrlBtnCancel.CanFocus = true;
            ctrlBtnCancel.Name = "ctrlBtnCancel";
            ctrlBtnCancel.UseUnderline = true;
            // Cancel export is added with ActionArea.Add rather than AddActionWidget, so it emits
            // no dialog response. Its effect is whatever ctrlBtnCancel_Click does.
            ctrlBtnCancel.Label = Catalog.GetString("Cancel _export");
            ActionArea.Add(ctrlBtnCancel);
            boxChild = (Box.BoxChild)ActionArea[ctrlBtnCancel];
            boxChild.Expand = false;
            boxChild.Fill = false;

            if (Child != null)
                Child.ShowAll();

            // The default size is 960 x 720.
            DefaultWidth = 960;
            DefaultHeight = 720;
            // This Hide must come after ShowAll, because ShowAll made the Use button visible. A
            // later ShowAll on the dialog would show it again.
            ctrlBtnUse.Hide();
            // HasDefault is set after the widget tree is shown and relies on the CanDefault set at
            // 774.
            ctrlBtnSearch.HasDefault = true;
            Hide();

            ctrlBtnSearch.Clicked += ctrlBtnSearch_Click;
            // Selection.Changed fires on each selection change, whether made by mouse or keyboard.
            // RowActivated fires on a double-click and also on Enter on a focused row, so
            // ctrlDataGridViewTracks_DoubleClick runs in both cases.
            ctrlDataGridViewTracks.Selection.Changed += ctrlDataGridViewTracks_SelectionChanged;
            ctrlDataGridViewTracks.RowActivated += ctrlDataGridViewTracks_DoubleClick;
            ctrlBtnStop.Clicked += ctrlBtnStop_Click;
            ctrlBtnAdd.Clicked += ctrlBtnAdd_Click;
            // Use and Add share ctrlBtnAdd_Click, so that handler serves both buttons, and a
            // change to it affects both.
            ctrlBtnUse.Clicked += ctrlBtnAdd_Click;
            ctrlBtnSkipTrack.Clicked += ctrlBtnSkipTrack_Click;
            ctrlBtnSkipAlbum.Clicked += ctrlBtnSkipAlbum_Click;
            ctrlBtnSkipArtist.Clicked += ctrlBtnSkipArtist_Click;
            ctrlBtnArtistAlias.Clicked += ctrlBtnArtistAlias_Click;
            ctrlBtnAlbumAlias.Clicked += ctrlBtnAlbumAlias_Click;
            ctrlBtnCancel.Clicked += ctrlBtnCancel_Click;
        }
    }
}

/*
 * Builds an informational label from nested GTK widgets: an etched frame holds an event box, which
 * holds a padded alignment, which holds a left-aligned label. Text, Xalign, Yalign and Justify
 * just forward to that inner label. ControlHelper treats InfoLabel as a leaf, so its inner widgets
 * are never collected for translation; only Text is read or set.
 */
using Gtk;
using Gdk;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Html label to show informational texts
    /// </summary>
    [System.ComponentModel.ToolboxItem(true)]
    public class InfoLabel : Gtk.Bin
    {
        private Gtk.Frame ctrlGBBorder;
        private Gtk.EventBox ctrlEventbox;
        private Gtk.Alignment ctrlAlignment;
        private Gtk.Label lblText;

        public InfoLabel()
        {
            this.Build();
            // This must follow Build, which creates ctrlEventbox. The event box paints its own
            // background behind the label area.
            ctrlEventbox.ModifyBg(StateType.Normal, new Color(255, 255, 225));
        }

        /// <summary>
        /// Gets or sets the Infotext
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get
            {
                return lblText.Text;
            }
            set
            {
                lblText.Text = value;
            }
        }
        public float Xalign
        {
            get
            {
                return lblText.Xalign;
            }
            set
            {
                lblText.Xalign = value;
            }
        }
        public float Yalign
        {
            get
            {
                return lblText.Yalign;
            }
            set
            {
                lblText.Yalign = value;
            }
        }
        public Justification Justify
        {
            get 
            { 
                return lblText.Justify; 
            }
            set 
            { 
                lblText.Justify = value; 
            }
        }

        protected virtual void Build()
        {
            Stetic.Gui.Initialize(this);
            Stetic.BinContainer.Attach(this);
            // ControlHelper.GetControlName keeps only the text after the last dot, so this
            // contributes "InfoLabel" to built unique names.
            this.Name = "iTunes2Spotify.Controls.InfoLabel";

            this.ctrlGBBorder = new Gtk.Frame();
            this.ctrlGBBorder.Name = "ctrlGBBorder";
            // ControlHelper.BuildControlUniqueName skips frames with this shadow type when it
            // joins parent names.
            this.ctrlGBBorder.ShadowType = ShadowType.EtchedOut;

            this.ctrlEventbox = new Gtk.EventBox();
            this.ctrlEventbox.Name = "ctrlEventbox";

            this.ctrlAlignment = new Gtk.Alignment(0.5F, 0.5F, 1F, 1F);
            this.ctrlAlignment.Name = "ctrlAlignment";
            this.ctrlAlignment.BorderWidth = 6;

            this.lblText = new Gtk.Label();
            this.lblText.Name = "lblText";
            this.lblText.Xalign = 0F;

            this.ctrlAlignment.Add(this.lblText);
            this.ctrlEventbox.Add(this.ctrlAlignment);
            this.ctrlGBBorder.Add(this.ctrlEventbox);
            this.Add(this.ctrlGBBorder);

            if (this.Child != null)
            {
                this.Child.ShowAll();
            }
            // All children are made visible, but the InfoLabel itself stays hidden until a caller
            // shows it.
            this.Hide();
        }
    }

}

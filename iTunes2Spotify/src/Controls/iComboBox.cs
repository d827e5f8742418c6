/*
 * Adds to ComboBox one method that returns the index given by Items.Add.
 */
using System.Windows.Forms;

namespace iTunes2Spotify.Controls
{
    public class iComboBox : ComboBox
    {
        #region Methods

        public int AddItem(object item) => this.Items.Add(item);

        #endregion
    }
}

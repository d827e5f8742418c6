using System;
using System.Collections.Generic;
using System.Linq;
using Gtk;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Combo box holding objects, shown by their ToString(), with the members of the Windows Forms ComboBox.
    /// The model holds the texts only: a ListStore column of type object takes no strings or numbers.
    /// </summary>
    public class iComboBox : ComboBox
    {
        #region Private Members

        /// <summary>
        /// The store holds the texts and m_items the objects; AddItem and Sorted keep an item at
        /// the same index in both, which SelectedItem relies on.
        /// </summary>
        private ListStore m_listStore = new ListStore(typeof(string));
        private List<object> m_items = new List<object>();
        private bool m_sorted;

        #endregion Private Members

        public iComboBox()
        {
            Model = m_listStore;
            CellRendererText cell = new CellRendererText();
            PackStart(cell, true);
            AddAttribute(cell, "text", 0);
        }

        #region Properties

        public List<object> Items
        {
            get { return m_items; }
        }

        public int SelectedIndex
        {
            get { return Active; }
            set { Active = value; }
        }

        public object SelectedItem
        {
            // Active is -1 when nothing is selected.
            get { return Active >= 0 ? m_items[Active] : null; }
        }

        /// <summary>
        /// Keeps the items sorted by their text; set to true it sorts the items already added.
        /// </summary>
        public bool Sorted
        {
            get { return m_sorted; }
            set
            {
                m_sorted = value;
                if (m_sorted)
                {
                    // The selected object is remembered so it stays selected at its new index;
                    // with no selection IndexOf(null) gives -1, which selects nothing.
                    object selectedItem = SelectedItem;
                    m_items = m_items.OrderBy(item => item.ToString(), StringComparer.CurrentCulture).ToList();
                    m_listStore.Clear();
                    foreach (object item in m_items)
                        m_listStore.AppendValues(item.ToString());
                    Active = m_items.IndexOf(selectedItem);
                }
            }
        }

        public string Text
        {
            get { return SelectedItem == null ? string.Empty : SelectedItem.ToString(); }
        }

        #endregion Properties

        #region Methods

        public int AddItem(object item)
        {
            int index = m_items.Count;
            if (m_sorted)
                while (index > 0 && string.Compare(m_items[index - 1].ToString(), item.ToString(), StringComparison.CurrentCulture) > 0)
                    index--;
            m_items.Insert(index, item);
            m_listStore.InsertWithValues(index, item.ToString());
            return index;
        }

        #endregion Methods
    }
}

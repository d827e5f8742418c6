using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using iTunes2Spotify.Base;
using Translation = iTunes2Spotify.Base.Translation;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// General help methods regarding the <see cref="Control"/> class
    /// </summary>
    public class ControlHelper
    {
        #region methods

        /// <summary>
        /// Gets all controls of the form, and all controls (recursively) of all inherited controls (GroupBox or Tabpage). iDataGridViews of the form will also be included.
        /// </summary>
        /// <param name="form">The form where to fetch the controls from.</param>
        /// <param name="typesToFetch">List of <see cref="Control"/> types that should be returned. Types of derived classes (not contained in this list) will also be returned, but not their children. If parameter is null, all types will be returned.</param>
        /// <returns>all controls of the form, and all child controls of these controls.</returns>
        public static List<Control> GetAllControls(Form form, List<Type> typesToFetch = null)
        {
            return GetAllChildControls(form, typesToFetch);
        }

        /// <summary>
        /// Gets all child controls of a control, and all child controls (recursively), if the control type is one of the allowed types.
        /// </summary>
        /// <param name="control">The control where to fetch the child controls from.</param>
        /// <param name="typesToFetch">List of <see cref="Control"/> types that should be returned. Types of derived classes (not contained in this list) will also be returned, but not their children. If parameter is null, all types will be returned.</param>
        /// <returns>all child controls, and all child controls of these controls.</returns>
        public static List<Control> GetAllChildControls(Control control, List<Type> typesToFetch = null)
        {
            // A control without children gives an empty list.
            List<Control> controls = new List<Control>();

            // fetch all child controls
            foreach (Control childControl in control.Controls)
            {
                // only names objects have to be translated
                if (childControl.Name.Length > 0)
                {
                    // The type must match exactly: a subclass of a listed type is skipped unless
                    // it is listed itself.
                    if (typesToFetch == null || typesToFetch.Contains(childControl.GetType()))
                    {
                        // type is allowed, fetch it
                        controls.Add(childControl);
                    }
                }
                // collect control only (not UserControls), if control has children
                if (!(childControl is UserControl) && childControl.Controls.Count > 0)
                {
                    // Descent doesn't depend on whether the child was taken, so unnamed or
                    // unlisted containers still give up their children. UserControls are never
                    // descended, so their inner controls are never returned.
                    controls.AddRange(GetAllChildControls(childControl, typesToFetch));
                }
            }
            return controls;
        }

        /// <summary>
        /// Creates a unique name of a specified control
        /// </summary>
        /// <param name="ctrl">The control to get the name of.</param>
        /// <param name="forTranslate">true if the name has to be build uniquely for translation, false otherwise</param>
        /// <remarks>Names of all parent controls will be concatenated by an underscore. Special handling: Controls within an TabPage doesn't require the name of the TabPage in the name.</remarks>
        /// <returns>The uniquely name of the control</returns>
        public static string BuildControlUniqueName(Control ctrl, bool forTranslate = false)
        {
            List<Type> typesNotToBeLoaded = new List<Type>();
            if (forTranslate)
            {
                // Leaving out TabPage names keeps a control's translation key the same when it
                // moves to another tab.
                typesNotToBeLoaded.Add(typeof(TabPage));
            }

            string name = ctrl.Name;
            Control parent = ctrl.Parent;
            Form parentForm = ctrl.FindForm();

            // The walk stops below the form so the form name is added exactly once, below. With no
            // form, every ancestor is included and no form prefix is added.
            while (parent != null && parent != parentForm)
            {
                if (!typesNotToBeLoaded.Contains(parent.GetType()))
                {
                    // Form "MainForm" > TabPage "tab1" > GroupBox "grp" > Label "lbl" gives
                    // "MainForm_tab1_grp_lbl", or "MainForm_grp_lbl" when forTranslate is true.
                    name = parent.Name + "_" + name;
                }
                parent = parent.Parent;
            }

            if (parentForm != null)
            {
                name = parentForm.Name + "_" + name;
            }
            return name;
        }

        /// <summary>
        /// Sets the value of a specified property by its <paramref name="propertyName"/> to a <paramref name="control"/>
        /// </summary>
        /// <param name="control">The control to set the property of</param>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="propertyValue">The value of the property which has to be set. Some control types require a special format</param>
        /// <returns>true successful, false otherwise</returns>
        public static bool SetPropertyValue(Control control, string propertyName, string propertyValue)
        {
            bool result = false;
            try
            {
                PropertyInfo property = control.GetType().GetProperty(propertyName);
                if (property == null)
                {
                    iMessageBox.ShowError(string.Format("The class '{0}' doesn't implement the property '{1}'.", control.GetType().ToString(), propertyName), "SetPropertyValue()");
                    return false;
                }

                // On a failed conversion ConvertToType shows its own error and returns the raw
                // string. SetValue then throws for a non-string property, which is caught below,
                // so the result stays false.
                object value = ConvertToType(propertyValue, property.PropertyType);
                property.SetValue(control, value, null);
                result = true;
            }
            catch (Exception exception)
            {
                iMessageBox.ShowError(exception, string.Format("SetPropertyValue({0}, {1}, {2})", control.Name, propertyName, propertyValue));
            }
            return result;
        }

        /// <summary>
        /// Converts a value to a string, depending on the value-type
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <returns>A string containing the value</returns>
        public static string ConvertToString(object value)
        {
            // base
            string result = value.ToString();

            // This compares the exact runtime type. Point(3, 4) gives "3;4", which ConvertToType
            // reads back into the same Point.
            if (value.GetType() == typeof(Point))
            {
                // X;Y
                Point val = (Point)value;
                result = val.X.ToString() + ";" + val.Y.ToString();
            }
            else if (value.GetType() == typeof(Size))
            {
                // Width;Height
                Size val = (Size)value;
                result = val.Width.ToString() + ";" + val.Height.ToString();
            }
            else if (value.GetType() == typeof(List<string>))
            {
                // val1#30#val2#30#val3
                char sep = (char)30; //(char)30 is an invisible control character that can be part of a string
                List<string> val = (List<string>)value;
                // The separator is the same char 30 that ConvertToType splits on, so lists
                // round-trip as long as their entries don't contain it.
                result = string.Join(sep.ToString(), val);
            }

            return result;
        }

        /// <summary>
        /// Converts a value to the specified type, depending on the value-type
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="type">The type to convert the value to</param>
        /// <returns>An object containing the value</returns>
        public static object ConvertToType(string value, Type type)
        {
            // base
            object result = value;

            try
            {
                if (type.BaseType == typeof(Enum))
                {
                    // The enum name is matched ignoring case.
                    result = Enum.Parse(type, value, true);
                }
                else if (type == typeof(Point))
                {
                    // X;Y
                    int xValue = Int32.Parse(value.Split(';')[0]);
                    // At least two ';'-separated parts are needed and any extra parts are ignored,
                    // so "10;20;30" gives Point(10, 20). A missing part throws, which is caught
                    // below, and the raw string is returned.
                    int yValue = Int32.Parse(value.Split(';')[1]);
                    result = new Point(xValue, yValue);
                }
                else if (type == typeof(Size))
                {
                    // Width;Height
                    int width = Int32.Parse(value.Split(';')[0]);
                    int height = Int32.Parse(value.Split(';')[1]);
                    result = new Size(width, height);
                }
                else if (type == typeof(List<string>))
                {
                    // val1#30#val2#30#val3
                    result = new List<string>();
                    char sep = (char)30; //(char)30 is an invisible control character that can be part of a string
                    if (!String.IsNullOrWhiteSpace(value))
                    {
                        result = new List<string>(value.Split(sep));
                    }
                }
                else if (type != typeof(string))
                {
                    // Both Convert.ChangeType and Int32.Parse use the current culture, so stored
                    // numbers must be written in that culture.
                    result = Convert.ChangeType(value, type);
                }
            }
            catch (Exception exception)
            {
                // Any failure is only shown, and the unconverted string is returned.
                iMessageBox.ShowError(exception);
            }

            return result;
        }

        /// <summary>
        /// Gets the value of the property <paramref name="propertyName"/> of the <paramref name="control"/>.
        /// </summary>
        /// <param name="control">The control, which contains the property.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The value of the property as string.</returns>
        public static string GetPropertyValue(Control control, string propertyName)
        {
            // There is no try block here: exceptions from GetValue reach the caller, and a
            // property value of null makes ConvertToString throw.
            PropertyInfo property = control.GetType().GetProperty(propertyName);
            if (property == null)
            {
                iMessageBox.ShowError(String.Format("The class '{0}' doesn't implement the property '{1}'.", control.GetType().ToString(), propertyName), "GetPropertyValue()");
                return null;
            }

            return ConvertToString(property.GetValue(control));
        }

        public static string GetMessageText(string name)
        {
            // All lookups go through one static Translation instance, created when the class is
            // first used.
            return m_translation.GetMessage(name);
        }

        /// <summary>
        /// Translates all controls that require translation
        /// </summary>
        /// <param name="form">The form that contains the controls</param>
        public static void Translate(Form form)
        {
            // List of types of which controls should be loaded
            List<Type> typesToBeLoaded = new List<Type>() 
                {
                    typeof(System.Windows.Forms.Label),
                    typeof(System.Windows.Forms.LinkLabel),
                    typeof(System.Windows.Forms.CheckBox),
                    typeof(System.Windows.Forms.GroupBox),
                    typeof(System.Windows.Forms.Button),
                    typeof(iDataGridView),
                    typeof(System.Windows.Forms.TabPage),
                    typeof(System.Windows.Forms.ToolStrip)
                };

            // all controls
            List<Control> controls = GetAllControls(form, typesToBeLoaded);

            // to translate the titlebar of the form itselft
            controls.Add(form);

            // The form is added last so that its title bar text is translated as well.
            foreach (Control ctrl in controls)
            {
                TranslateControl(ctrl);
            }
        }

        public static void TranslateControl(Control ctrl)
        {
            // Passing true makes the key leave out TabPage names, matching how translations are
            // looked up.
            TranslateControl(ctrl, BuildControlUniqueName(ctrl, true));
        }

        public static void TranslateControl(Object ctrl, string key)
        {
            // special handling
            if (ctrl is iDataGridView)
            {
                // special handling for column headers of DataGridView

                iDataGridView dataGridView = ctrl as iDataGridView;
                if (dataGridView.ColumnHeadersVisible)
                {
                    foreach (DataGridViewColumn column in dataGridView.Columns)
                    {
                        // These keys don't include the grid or form name, so every grid shares one
                        // translation per DataPropertyName.
                        string title = GetMessageText("columnHeader_" + column.DataPropertyName);

                        // An empty or missing translation leaves the existing header text
                        // unchanged.
                        if (!String.IsNullOrEmpty(title))
                        {
                            column.HeaderText = title;
                        }
                    }
                }
            }
            else if (ctrl is ToolStrip)
            {
                foreach (ToolStripItem item in ((ToolStrip)ctrl).Items)
                {
                    // ToolStrip items are keyed by their own name only, so items with the same
                    // name on different forms share one translation.
                    TranslateControl(item, item.Name);
                }
            }
            else
            {
                // other controls
                string text = GetMessageText(key);
                if (!String.IsNullOrEmpty(text))
                {
                    // set translated tot the control
                    SetText(ctrl, text);
                }
                // The button's own text is set first, then its drop-down items. Other drop-down
                // item types are not descended.
                if (ctrl is ToolStripDropDownButton)
                {
                    foreach (ToolStripItem item in ((ToolStripDropDownButton)ctrl).DropDownItems)
                    {
                        TranslateControl(item, item.Name);
                    }
                }
            }
        }

        public static void SetText(object ctrl, string text)
        {
            // Objects that are neither a Control nor a ToolStripItem are ignored without any
            // error.
            if (ctrl is Control)
            {
                ((Control)ctrl).Text = text;
            }
            else if (ctrl is ToolStripItem)
            {
                ((ToolStripItem)ctrl).Text = text;
            }
        }

        #endregion

        #region class instance

        #region variables

        /// <summary>
        /// Translation class
        /// </summary>
        static Translation m_translation = new Translation();

        #endregion
        #endregion
    }
}

using Gdk;
using Gtk;
using iTunes2Spotify.Base;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace iTunes2Spotify.Controls
{
    /// <summary>
    /// Helper class for GTK# controls
    /// </summary>
    public static class ControlHelper
    {
        #region Private Members

        /// <summary>
        /// One shared instance serves every GetMessageText lookup.
        /// </summary>
        private static Translation m_translation = new Translation();

        #endregion Private Members

        #region GetAllControls (Recursive)

        /// <summary>
        /// 	Returns one-dimensional list of all controls inside the specified control.
        /// </summary>
        /// <param name = "form"> Control </param>
        /// <param name = "typesToFetch"> List of types to fetch. Child controls of "leaf" controls are never fetched. If this parameter is null all children are fetched. </param>
        /// <returns> one-dimensional list of all controls inside the specified control, not including itself. </returns>
        public static List<Widget> GetAllControls(Container form, List<Type> typesToFetch = null)
        {
            return GetAllChildControls(form, typesToFetch);
        }

        /// <summary>
        /// 	Returns one-dimensional list of all child controls inside the specified control.
        /// </summary>
        /// <param name = "control"> Control </param>
        /// <param name = "typesToFetch"> List of types to fetch. Child controls of "leaf" controls are never fetched. If this parameter is null all children are fetched. </param>
        /// <returns> one-dimensional list of all child controls inside the specified control, not including itself. </returns>
        public static List<Widget> GetAllChildControls(this Container control, List<Type> typesToFetch = null)
        {
            // Children of these types are never visited. The test uses the exact runtime type, so
            // a subclass of Button is still descended into unless it is listed here.
            var leafTypes = new List<Type>()
            {
                typeof(Button),
                typeof(Toolbar),
                typeof(InfoLabel),
                typeof(LinkLabel),
                typeof(CtrlFileSystemTextBox),
                typeof(MiniPlayer)
            };

            var result = new List<Widget>();

            foreach (Widget ctrl in control.Children)
            {
                // Unnamed widgets are never returned, but their children are still searched below.
                if (ctrl.Name.Length > 0)
                {
                    // Exact type match, so a subclass must be listed itself to be fetched.
                    if (typesToFetch == null || typesToFetch.Contains(ctrl.GetType()))
                    {
                        result.Add(ctrl);
                    }
                }
                var childControl = ctrl as Container;
                // Recursion results are appended after the parent, giving depth-first,
                // parent-before-child order.
                if (childControl != null && !leafTypes.Contains(ctrl.GetType()) && childControl.Children.Length > 0)
                {
                    result.AddRange(GetAllChildControls(childControl, typesToFetch));
                }
            }
            return result;
        }

        #endregion

        #region Find Window of specified control

        /// <summary>
        ///     Find Gtk form that "owns" this control
        /// </summary>
        /// <param name="ctrl">control</param>
        /// <returns>first passed form owner of the control, or null if not found</returns>
        public static Gtk.Window FindWindow(Widget ctrl)
        {
            Gtk.Window window = null;

            // A window is its own owner. Otherwise the nearest window ancestor is returned, or
            // null if the parent chain ends without one.
            if (ctrl is Gtk.Window)
            {
                window = (Gtk.Window) ctrl;
                return window;
            }

            // بررسی می کند تا زمانی که والد پدر او در مقابل پنجره، و یا تا زمانی که ما در دسترس به پدر و مادر
            while (ctrl.Parent != null)
            {
                if (ctrl.Parent is Gtk.Window)
                {
                    window = (Gtk.Window) ctrl.Parent;
                    return window;
                }
                ctrl = ctrl.Parent;
            }
            return window;
        }

        #endregion

        #region Build unique name for specified control in current window

        /// <summary>
        /// 	Builds unique name for given control
        /// </summary>
        /// <param name = "ctrl"> control </param>
        /// <returns> unique name, empty for localized controls </returns>
        public static string BuildControlUniqueName(Widget ctrl)
        {
            // Layout containers are left out of the key, so moving a widget between boxes,
            // alignments or tables keeps its translation key.
            var leafTypes = new List<Type>()
            {
                typeof(VBox),
                typeof(HBox),
                typeof(Alignment),
                typeof(EventBox),
                typeof(HButtonBox),
                typeof(VButtonBox),
                typeof(Table)
            };

            var uniqueName = GetControlName(ctrl.Name);
            var container = ctrl.Parent;
            var window = FindWindow(ctrl);

            // Builds the key from the inside out. For example, label "lblTitle" in a VBox inside
            // frame "frmInfo" in window "MainForm" gives "MainForm_frmInfo_lblTitle".
            while (container != null && container != window)
            {

                // Frames drawn with an EtchedOut shadow are also skipped, like the layout types.
                if (!leafTypes.Contains(container.GetType())
                    && !(container is Frame && ((Frame) container).ShadowType == ShadowType.EtchedOut))
                {
                    uniqueName = GetControlName(container.Name) + "_" + uniqueName;                    
                }
                container = container.Parent;
            }
            // A widget outside any window gets no window prefix. A window with no parent gets its
            // own name twice, e.g. "MainForm_MainForm".
            if (window != null)
                uniqueName = GetControlName(window.Name) + "_" + uniqueName;
            return uniqueName;
        }
      

        /// <summary>
        /// Keeps only the part after the last dot: "Forms.Main.lblTitle" gives "lblTitle". A name
        /// without a dot is returned unchanged.
        /// </summary>
        public static string GetControlName(string name)
        {
            if (name.Contains("."))
            {
                int index = name.LastIndexOf('.')+1;
                name = name.Substring(index);
            }
            return name;
        }

        #endregion

        #region String conversion

        /// <summary>
        /// 	Converts the object to string implementing {IConvertable} interface. (Some basic .Net types supported as well.)
        /// </summary>
        /// <param name = "value"> The value </param>
        /// <returns> Converted value as string </returns>
        public static string ConvertToString(object value)
        {
            if (value == null)
                return null;
            var strValue = value.ToString();
            // Types are compared exactly, so derived types fall back to ToString. Point (10, 20)
            // gives "10;20", the format ConvertToType parses back.
            if (value.GetType() == typeof (Point))
            {
                var point = (Point) value;
                strValue = point.X + ";" + point.Y;
            }
            else if (value.GetType() == typeof (Size))
            {
                var size = (Size) value;
                strValue = size.Width + ";" + size.Height;
            }
            else if (value.GetType() == typeof (List<string>))
            {
                // Must match the separator in ConvertToType. ["a", "b"] becomes "a" + '\x1E' +
                // "b". An empty list becomes an empty string, and an item containing this
                // character splits into extra items when read back.
                var      separator = '\x1E';
                var list      = (List<string>) value;
                strValue = string.Join(separator.ToString(), list);
            }

            return strValue;
        }

        /// <summary>
        /// 	Converts the string to the specified type implementing {IConvertable} interface
        /// </summary>
        /// <param name = "value"> The value </param>
        /// <param name = "type"> The type </param>
        /// <returns> Converted value </returns>
        public static object ConvertToType(string value, Type type)
        {
            object convertedValue = value;

            try
            {
                // Enum names are matched case-insensitively.
                if (type.BaseType == typeof (Enum))
                    convertedValue = Enum.Parse(type, value, true);
                else if (type == typeof (Point))
                {
                    // Expects "x;y". A missing part or a non-number throws and is handled below.
                    var x = int.Parse(value.Split(';')[0]);
                    var y = int.Parse(value.Split(';')[1]);
                    convertedValue = new Point(x, y);
                }
                else if (type == typeof (Size))
                {
                    var width  = int.Parse(value.Split(';')[0]);
                    var height = int.Parse(value.Split(';')[1]);
                    convertedValue = new Size(width, height);
                }
                else if (type == typeof (List<string>))
                {
                    convertedValue = new List<string>();
                    var separator = '\x1E';
                    // Empty or whitespace input gives an empty list rather than one empty item.
                    if (!String.IsNullOrWhiteSpace(value))
                    {
                        convertedValue = new List<string>(value.Split(separator));
                    }
                }
                else if (type != typeof (String) )
                    convertedValue = Convert.ChangeType(value, type);
            }
            catch (Exception ex)
            {
                // After a failure the error is shown and the input string itself is returned.
                // Callers that cast the result to another type then get an exception.
                iMessageBox.ShowError(ex);                
            }

            return convertedValue;
        }

        #endregion

        #region Get property value

        /// <summary>
        /// 	Gets the property value of given control
        /// </summary>
        /// <param name = "control"> control </param>
        /// <param name = "propertyName"> name of property </param>
        /// <returns> Value of property as string </returns>
        public static string GetPropertyValue(Widget control, string propertyName)
        {
            if (control is Gtk.Window)
            {
                switch (propertyName)
                {
                    case "Location":
                        // A null result tells the caller to keep the previously saved value. A
                        // window with no GdkWindow skips this test and reports its current values.
                        if (control.GdkWindow != null && (control.GdkWindow.State & (WindowState.Fullscreen | WindowState.Maximized)) != 0)
                        {
                            // If form is fullscreen or maximized then don't save it's position. Keep the values before.
                            return null;
                        }
                        else
                        {
                            int left, top;
                            // If the window has been hidden or closed, use the stored left and top
                            if (control is IForm)
                            {
                                int fixX = 0;
                                int fixY = 0;
                                // The offset is applied only when the OS string starts with
                                // "Microsoft Windows". Elsewhere the stored Left and Top are used
                                // unchanged.
                                if (System.Environment.OSVersion.ToString().StartsWith("Microsoft Windows"))
                                {
                                    fixX = -8;
                                    fixY = -31;
                                }
                                left = (((IForm) control).Left + fixX);
                                top = (((IForm) control).Top + fixY);
                            }
                            else
                            {
                                ((Gtk.Window) control).GetPosition(out left, out top);
                            }
                            
                            return ConvertToString(new Point(left, top));
                        }
                    case "ClientSize":

                        if (control.GdkWindow != null && (control.GdkWindow.State & (WindowState.Fullscreen | WindowState.Maximized)) != 0)
                        {
                            // If form is fullscreen or maximized then don't save it's size. Keep the values before.
                            return null;
                        }
                        else
                        {
                            int width, height;

                            // If the window has been hidden or closed, use the stored width and height
                            if (control is IForm)
                            {
                                width = ((IForm) control).Width;
                                height = ((IForm) control).Height;
                            }
                            else
                            {
                                ((Gtk.Window) control).GetSize(out width, out height);
                            }
                            return ConvertToString(new Size(width, height));
                        }
                    case "WindowState":
                        if (control.GdkWindow != null)
                        {
                            // State is a flags enum, so the text may list several names separated
                            // by commas. SetPropertyValue parses that form back.
                            return control.GdkWindow.State.ToString();
                        }
                        else
                        {
                            return "Normal";
                        }
                }
            }

            // Property names not handled above, including other names on windows, are read by
            // reflection.
            PropertyInfo info = control.GetType().GetProperty(propertyName);
            if ((info == null))
            {
                iMessageBox.ShowError(string.Format("The class '{0}' doesn't implement the property '{1}'.",
                    control.GetType().ToString(),
                    propertyName),
                    "GetPropertyValue()");
                return null;

            }
            return ConvertToString(info.GetValue(control));
        }

        #endregion

        #region Set property value

        /// <summary>
        /// 	Sets the property value of given control
        /// </summary>
        /// <param name = "control"> control </param>
        /// <param name = "propertyName"> name of property </param>
        /// <param name = "propertyValue"> value of property as string, as GetPropertyValue returns it </param>
        /// <returns> true successful, false otherwise </returns>
        public static bool SetPropertyValue(Widget control, string propertyName, string propertyValue)
        {
            try
            {
                // Windows handle these three names directly. Any other name falls through to
                // reflection below.
                if (control is Gtk.Window)
                {
                    var window = (Gtk.Window) control;
                    switch (propertyName)
                    {
                        case "Location":
                            // If the text cannot be parsed, ConvertToType returns the string, the
                            // cast throws, and the catch below returns false.
                            var point = (Point) ConvertToType(propertyValue, typeof (Point));
                            window.Move(point.X, point.Y);
                            return true;
                        case "ClientSize":
                            var size = (Size) ConvertToType(propertyValue, typeof (Size));
                            window.Resize(size.Width, size.Height);
                            return true;
                        case "WindowState":
                            WindowState state;
                            // Enum.TryParse accepts the comma-separated flag list written by
                            // GetPropertyValue.
                            if (Enum.TryParse(propertyValue, out state))
                            {
                                // Fullscreen takes precedence over Maximized. Any other state
                                // leaves the window as it is.
                                if ((state & WindowState.Fullscreen) != 0)
                                    window.Fullscreen();
                                else if ((state & WindowState.Maximized) != 0)
                                    window.Maximize();
                            }
                            // Reports success even when the text did not parse.
                            return true;
                    }
                }

                PropertyInfo info = control.GetType().GetProperty(propertyName);
                if (info == null)
                {
                    iMessageBox.ShowError(string.Format("The class '{0}' doesn't implement the property '{1}'.",
                        control.GetType().ToString(),
                        propertyName),
                        "SetPropertyValue()");
                    return false;
                }
                // The string is converted to the property's own type before assignment.
                info.SetValue(control, ConvertToType(propertyValue, info.PropertyType), null);
                return true;
            }
            catch (Exception ex)
            {
                iMessageBox.ShowError(ex, string.Format("SetPropertyValue({0}, {1}, {2})", control.Name, propertyName, propertyValue));
            }
            return false;
        }

        #endregion

        #region Translation

        /// <summary>
        /// 	Returns the message text for key.
        /// </summary>
        /// <param name = "key"> Message key </param>
        /// <returns> Translated text </returns>
        public static string GetMessageText(string key)
        {
            return m_translation.GetMessage(key);
        }

        /// <summary>
        /// Translates the Uimanager control including menu and toolbar
        /// </summary>
        /// <param name="uiManager"></param>
        public static void Translate(UIManager uiManager)
        {   
            Translate(uiManager.ActionGroups);
        }

        public static void Translate(ActionGroup[] actionGroups)
        {
            foreach (var actionGroup in actionGroups)
            {
                foreach (Gtk.Action action in actionGroup.ListActions())
                {
                    TranslateAction(action);
                }
            }
        }

        /// <summary>
        /// translates the specified action
        /// </summary>
        /// <param name="action"></param>
        /// <param name="key"></param>
        public static void TranslateAction(Gtk.Action action, string key = null, bool useShortLabel = false)
        {
            // Without an explicit key, the action's name is the lookup key.
            var txt = GetMessageText(key ?? action.Name);
            if (!String.IsNullOrEmpty(txt))
            {
                // An empty or missing translation leaves the action untouched. The tooltip always
                // gets the same text as the label.
                if (useShortLabel)
                {
                    action.ShortLabel = txt;
                    action.Tooltip = txt;
                }
                else
                {
                    action.Label = txt;
                    action.Tooltip = txt;
                }
            }
        }

        /// <summary>
        /// Translates the windows with its title and all the contained controls
        /// </summary>
        /// <param name="form">the window containing the controls to translate</param>
        public static void Translate(this Container form)
        {
            // Build list of controls to fetch. If not included controls is checked for child controls!

            var fetchTypes = new List<Type>()
            {
                typeof(Gtk.Label),
                typeof(InfoLabel),
                typeof(LinkLabel),
                typeof(CheckButton),
                typeof(CheckBox),
                typeof(Frame),
                typeof(Button),
                typeof(iDataGridView),
                typeof(Toolbar)
            };

            // Only exact fetch types are translated, so CheckBox is listed next to CheckButton.
            // The form is then added so its title is translated with the rest.
            List<Widget> controls = GetAllControls(form, fetchTypes);
            // ویندوز را فراموش نمی
            controls.Add(form);

            foreach (Widget ctrl in controls)
            {
                TranslateControl(ctrl);
            }
        }

        /// <summary>
        ///     Translates the given control with its unique name constructed from its parents.
        /// </summary>
        /// <param name="ctrl"></param>
        public static void TranslateControl(Widget ctrl)
        {
            // The key comes from the widget's name and its named parents, as built by
            // BuildControlUniqueName.
            TranslateControl(ctrl, BuildControlUniqueName(ctrl));
        }

        /// <summary>
        ///     Translates the given control with the given key.
        /// </summary>
        /// <param name="ctrl">The source control.</param>
        /// <param name="key">The key.</param>
        public static void TranslateControl(this Widget ctrl, string key)
        {
            if (ctrl is iDataGridView)
            {
                var view = ctrl as iDataGridView;
                // With headers hidden, nothing in the grid is translated.
                if (view.HeadersVisible)
                {
                    foreach (TreeViewColumn column in view.Columns)
                    {
                        // The key is "columnHeader_" plus the column's DataMember if set,
                        // otherwise its current title, e.g. "columnHeader_Artist".
                        var txt = GetMessageText("columnHeader_" +
                                                 (column.Data.ContainsKey("DataMember")
                                                      ? column.Data["DataMember"]
                                                      : column.Title));
                        if (!String.IsNullOrEmpty(txt))
                            column.Title = txt;
                    }
                    // Returns without looking up the grid's own key.
                    return;
                }
            }
            else if (ctrl is Toolbar)
            {
                foreach (var o in (Toolbar)ctrl)
                {
                    if (o is ToolButton)
                    {
                        ToolButton toolButton = (ToolButton)o;
                        // Tool buttons are looked up by their own name, not by a key built from
                        // their parents.
                        TranslateControl(toolButton, toolButton.Name);
                        // The tooltip copies the label even when no translation was found.
                        toolButton.TooltipText = toolButton.Label;
                    }
                }
                    
            }
            else
            {
                // No translation leaves the current text unchanged.
                var text = GetMessageText(key);
                if (!String.IsNullOrEmpty(text))
                    SetText(ctrl, text);
            }
        }

        #endregion

        #region GetText

        public static string GetText(Widget ctrl)
        {
            var result = string.Empty;
            // "is" also matches subclasses, so the more specific types must stay ahead of Label
            // and Button. Unlisted types give an empty string.
            if (ctrl is InfoLabel)
                result = ((InfoLabel) ctrl).Text;
            else if (ctrl is LinkLabel)
                result = ((LinkLabel)ctrl).Text;
            else if (ctrl is Label)
                result = ((Label)ctrl).LabelProp;
            else if (ctrl is Button)
                result = ((Button) ctrl).Label;
            else if (ctrl is Frame)
            {
                // A custom label widget takes precedence over the plain label text.
                if (((Frame) ctrl).LabelWidget != null)
                    result = GetText(((Frame)ctrl).LabelWidget);
                else
                    result = ((Frame)ctrl).Label;
                
            }
            return result;
        }

        #endregion

        #region SetText

        /// <summary>
        ///     Sets the test of the given control.
        /// </summary>
        /// <param name="text">The text.</param>
        public static void SetText(Widget ctrl, string text)
        {
            if (ctrl is Gtk.Window)
                ((Gtk.Window) ctrl).Title = text;
            else if (ctrl is InfoLabel)
                ((InfoLabel) ctrl).Text = text;
            else if (ctrl is LinkLabel)
                ((LinkLabel)ctrl).Text = text;
            else if (ctrl is Label)
            {
                Label label = ctrl as Label;
                if (label.UseMarkup)
                {
                    // Keeps the surrounding markup. "<b>Old</b>" with text "New" becomes
                    // "<b>New</b>". Markup without any tag leaves the text as given.
                    int firstMarkup = label.LabelProp.IndexOf('>');
                    int lastMarkup = label.LabelProp.LastIndexOf('<');
                    if (firstMarkup >= 0 && lastMarkup >= 0)
                        text = label.LabelProp.Substring(0, firstMarkup + 1) + text + label.LabelProp.Substring(lastMarkup);
                }
                label.LabelProp = text;
            }
            else if (ctrl is Button)
                ((Button) ctrl).Label = text;
            else if (ctrl is ToolButton)
                ((ToolButton)ctrl).Label = text;
            else if (ctrl is Frame)
            {
                // Same precedence as GetText, so reading and writing a frame use the same widget.
                if (((Frame)ctrl).LabelWidget != null)
                    SetText(((Frame)ctrl).LabelWidget, text);
                else
                    ((Frame)ctrl).Label = text;
            }
        }

        #endregion
    }
}

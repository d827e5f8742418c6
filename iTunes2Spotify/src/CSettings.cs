/*
 * Keeps widget property values between runs in one settings dataset, stored as XML in the user's
 * application-data folder. Widgets are registered under keys of the form
 * "uniqueName;propertyName". The first registration for a window hooks its load or window-state
 * event, its delete event and, for dialogs, its destroy event. When the window appears, stored
 * values are pushed into its registered controls. When it is deleted or destroyed, the current
 * values are read back into the dataset and the window's keys are unregistered. LoadSettings fills
 * the dataset from disk, SaveSettings writes it back, and SetValue/GetValue read and write the
 * same Setting table directly.
 */
using iTunes2Spotify.Base.Data;
using iTunes2Spotify.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace iTunes2Spotify.Base
{
	public class CSettings
	{
    /// <summary>
    /// Single dataset shared by every window; its Setting rows are keyed by the same
    /// "uniqueName;propertyName" strings used in m_registeredControls.
    /// </summary>
    private static DataSetSettings m_dataSetSettings = new DataSetSettings();

    private static string m_fileName = "Settings.xml";
    /// <summary>
    /// Combines the ApplicationData folder, the application name and "Settings.xml" into one path.
    /// </summary>
    private static string FilePath { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Func.GetApplicationName(), m_fileName); } }
    
    /// <summary>
    /// Maps each "uniqueName;propertyName" key to the widget whose property it stores.
    /// </summary>
    private static Hashtable m_registeredControls = new Hashtable();
    /// <summary>
    /// Maps each hooked window to a flag that Form_WindowStateEvent sets once it has applied
    /// settings, so they are applied only on the first state event.
    /// </summary>
    private static Hashtable m_forms = new Hashtable();

    /// <summary>
    /// Chooses which property to persist from the widget type. A window keeps Location, plus
    /// ClientSize and WindowState only if it is resizable. A tree view keeps ExpandedIDs, plus
    /// CheckedIDs only when it shows checkboxes. Any widget not matched falls back to Text.
    /// </summary>
    public static void RegisterControl(Gtk.Widget ctrl)
    {
      if (ctrl is Gtk.Window)
      {
        RegisterControl(ctrl, "Location");

        if (((Gtk.Window)ctrl).Resizable)
        {
          RegisterControl(ctrl, "ClientSize");
          RegisterControl(ctrl, "WindowState");
        }
      }
      else if (ctrl is CtrlTreeView)
      {
        RegisterControl(ctrl, "ExpandedIDs");

        if (((CtrlTreeView)ctrl).CheckBoxes)
        {
          RegisterControl(ctrl, "CheckedIDs");
        }
      }
      else if (ctrl is Gtk.CheckButton)
      {
        RegisterControl(ctrl, "Active");
      }
      else if (ctrl is Gtk.ComboBox)
      {
        RegisterControl(ctrl, "Active");
      }
      else if (ctrl is Gtk.SpinButton)
      {
        RegisterControl(ctrl, "Value");
      }
      else
      {
        RegisterControl(ctrl, "Text");
      }
    }
    /// <summary>
    /// A duplicate key keeps the first registered widget. Window hooks are attached only once per
    /// window, because m_forms is checked before adding.
    /// </summary>
    public static void RegisterControl(Gtk.Widget ctrl, string propertyName)
    {
      string key = ControlHelper.BuildControlUniqueName(ctrl) + ";" + propertyName;

      if (!m_registeredControls.ContainsKey(key))
      {
        m_registeredControls.Add(key, ctrl);
      }

      Gtk.Window form = ControlHelper.FindWindow(ctrl);
      if(!m_forms.ContainsKey(form))
      {
        m_forms.Add(form, false);

        // iForm windows apply settings on Load. Other windows use their first window-state event
        // instead.
        if (form is iForm)
        {
          ((iForm)form).Load += Form_Load;
        }
        else
        {
          form.WindowStateEvent += Form_WindowStateEvent;
        }
        form.DeleteEvent += Form_DeleteEvent;

        // Dialogs are also handled on Destroyed, so values are read back even when no delete event
        // is raised.
        if (form is Gtk.Dialog)
        {
          form.Destroyed += Dialog_Destroyed;
        }
      }
    }

    private static void Form_WindowStateEvent(object sender, Gtk.WindowStateEventArgs args)
    {
      Gtk.Window form = (Gtk.Window)sender;
      if ((bool)m_forms[form] == false)
      {
        m_forms[form] = true;
        Form_Load(sender, new System.EventArgs());
      }
    }

    private static void Form_Load(object sender, System.EventArgs e)
    {
      ApplySettingsToControls((Gtk.Widget)sender);
    }
    /// <summary>
    /// Passes null args, which Form_DeleteEvent never reads.
    /// </summary>
    private static void Dialog_Destroyed(object sender, EventArgs e)
    {
      Form_DeleteEvent(sender, null);
    }
    /// <summary>
    /// Removes the window from m_forms and unhooks it, so a later registration hooks it again. If
    /// both DeleteEvent and Destroyed fire, the second call finds no remaining keys, because the
    /// first call unregistered them.
    /// </summary>
    private static void Form_DeleteEvent(object sender, Gtk.DeleteEventArgs args)
    {
      Gtk.Widget form = sender as Gtk.Widget;

      if (m_forms.Contains(form))
      {
        m_forms.Remove(form);
        form.WindowStateEvent -= Form_WindowStateEvent;
        form.DeleteEvent -= Form_DeleteEvent;

        if (form is Gtk.Dialog)
        {
          form.Destroyed -= Dialog_Destroyed;
        }
      }

      ReadSettingsFromControls(form, true);
    }

    /// <summary>
    /// Returns false when the file does not exist or reading fails; a failed read also shows the
    /// error.
    /// </summary>
    public static bool LoadSettings()
    {
      bool ret = false;

      if (File.Exists(FilePath))
      {
        try
        {
          m_dataSetSettings.ReadXml(FilePath);
          ret = true;
        }
        catch (Exception ex)
        {
          iMessageBox.ShowError(ex, "CSettings.LoadSettings()");
        }
      }

      return ret;
    }
    /// <summary>
    /// If the folder cannot be created, the parent folder is passed to Process.Start and the user
    /// is asked to create it. The write is still attempted, and any failure is reported with ret
    /// left false.
    /// </summary>
    public static bool SaveSettings()
    {
      bool ret = false;

      try
      {
        string strDirectory = Path.GetDirectoryName(FilePath);

        if (!Directory.Exists(strDirectory))
        {
          try
          {
            Directory.CreateDirectory(strDirectory);
          }
          catch (Exception e)
          {
            System.Diagnostics.Process.Start(Directory.GetParent(strDirectory).FullName);
            iMessageBox.Show("The directory '" + strDirectory + "' could not be created:" + Environment.NewLine +
                             e.Message + Environment.NewLine + Environment.NewLine +
                             "Please create it manually and click 'OK'.");
          }
        }

        // WriteSchema stores the schema together with the rows, so the file can be read back with
        // its column definitions.
        m_dataSetSettings.WriteXml(FilePath, System.Data.XmlWriteMode.WriteSchema);
        ret = true;
      }
      catch (Exception ex)
      {
        iMessageBox.ShowError(ex, "CSettings.SaveSettings()");
      }

      return ret;
    }

    /// <summary>
    /// Selects keys that start with the window's control name plus "_". Only controls whose unique
    /// names carry that prefix are restored.
    /// </summary>
    public static void ApplySettingsToControls(Gtk.Widget form)
    {
      foreach (string key in m_registeredControls.Keys)
      {
        if (key.StartsWith(ControlHelper.GetControlName(form.Name) + "_"))
        {
          ApplySettingsToControl(key);
        }
      }
    }
    /// <summary>
    /// The trailing ";" stops prefix collisions: for a control "Form_list", a key "Form_list2;Text"
    /// is skipped while "Form_list;Text" matches.
    /// </summary>
    public static void ApplySettingsToControl(Gtk.Widget ctrl)
    {
      string key = ControlHelper.BuildControlUniqueName(ctrl) + ";";

      foreach (string k in m_registeredControls.Keys)
      {
        if (k.StartsWith(key))
        {
          ApplySettingsToControl(k);
        }
      }
    }
    /// <summary>
    /// The property name is the part after ';'. A missing row or a null stored value leaves the
    /// control unchanged.
    /// </summary>
    private static void ApplySettingsToControl(string key)
    {
      if (m_registeredControls.ContainsKey(key))
      {
        var ctrl = (Gtk.Widget)m_registeredControls[key];
        string propertyName = key.Split(';')[1];

        DataSetSettings.SettingRow drSetting = m_dataSetSettings.Setting.FindByKey(key);
        if (drSetting != null)
        {
          if (!drSetting.IsValueNull())
          {
            ControlHelper.SetPropertyValue(ctrl, propertyName, drSetting.Value);
          }
        }
      }
    }

    /// <summary>
    /// Matching keys are collected first and removed after the loop, because a Hashtable cannot be
    /// changed while its Keys are being enumerated.
    /// </summary>
    public static void ReadSettingsFromControls(Gtk.Widget form, bool unregisterControls)
    {
      List<string> controlsToRemove = new List<string>();

      foreach (string key in m_registeredControls.Keys)
      {
        if (key.StartsWith(ControlHelper.GetControlName(form.Name) + "_"))
        {
          ReadSettingsFromControl(key);

          if (unregisterControls)
          {
            controlsToRemove.Add(key);
          }
        }
      }

      foreach (string key in controlsToRemove)
      {
        m_registeredControls.Remove(key);
      }
    }
    public static void ReadSettingsFromControl(Gtk.Widget ctrl)
    {
      string key = ControlHelper.BuildControlUniqueName(ctrl) + ";";

      foreach (string k in m_registeredControls.Keys)
      {
        if (k.StartsWith(key))
        {
          ReadSettingsFromControl(k);
        }
      }
    }
    /// <summary>
    /// Creates the row on first read. A null property value keeps the previous stored value, and a
    /// new row keeps a null Value.
    /// </summary>
    private static void ReadSettingsFromControl(string key)
    {
      if (m_registeredControls.ContainsKey(key))
      {
        var ctrl = (Gtk.Widget)m_registeredControls[key];
        string propertyName = key.Split(';')[1];

        DataSetSettings.SettingRow drSetting = m_dataSetSettings.Setting.FindByKey(key);

        if (drSetting == null)
        {
          drSetting = m_dataSetSettings.Setting.NewSettingRow();
          drSetting.Key = key;
          m_dataSetSettings.Setting.AddSettingRow(drSetting);
        }

        var data = ControlHelper.GetPropertyValue(ctrl, propertyName);
        if(data != null)
        {
          drSetting.Value = data;
        }
      }
    }
    /// <summary>
    /// Stores the bool as its ToString text, "True" or "False".
    /// </summary>
    public static bool SetValue(string key, bool value)
    {
      return SetValue(key, value.ToString());
    }
    /// <summary>
    /// Returns true only when a new row had to be created; an existing row is overwritten and false
    /// is returned.
    /// </summary>
    public static bool SetValue(string key, string value)
    {
      bool ret = false;

      DataSetSettings.SettingRow drSetting = m_dataSetSettings.Setting.FindByKey(key);
      if (drSetting == null)
      {
        drSetting = m_dataSetSettings.Setting.NewSettingRow();
        drSetting.Key = key;
        m_dataSetSettings.Setting.AddSettingRow(drSetting);

        ret = true;
      }

      drSetting.Value = value;

      return ret;
    }
    /// <summary>
    /// Returns null when no row exists for the key.
    /// </summary>
    public static string GetValue(string key)
    {
      string ret = null;
      DataSetSettings.SettingRow drSetting = m_dataSetSettings.Setting.FindByKey(key);

      if (drSetting != null)
      {
        ret = drSetting.Value;
      }

      return ret;
    }
  }
}

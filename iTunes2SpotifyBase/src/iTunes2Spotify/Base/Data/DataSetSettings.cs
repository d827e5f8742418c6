/*
 * keeps the settings as key/value string pairs in a single-table DataSet, where the primary key on
 * Key allows one row per key and FindByKey looks a row up by it.
 */
using System.Data;

namespace iTunes2Spotify.Base.Data {

   // the settings CSettings keeps in Settings.xml: one value per key
   public class DataSetSettings : DataSet {

      private SettingDataTable m_tableSetting;

      public SettingDataTable Setting {
         get { return m_tableSetting; }
      }

      public DataSetSettings() {
         DataSetName = "DataSetSettings";
         Tables.Add(m_tableSetting = new SettingDataTable());
      }

      #region Setting

      public class SettingDataTable : TypedDataTable<SettingRow> {

         public SettingDataTable() : base("Setting") {
            Columns.Add("Key", typeof(string));
            Columns.Add("Value", typeof(string));
            // the key makes Key non-null and unique, compared without case by default: "Theme" and
            // "theme" are one key, so a second AddSettingRow for either throws.
            PrimaryKey = new DataColumn[] { Columns["Key"] };
         }

         /// <summary>
         /// returns null when no row has this key; a new setting then takes NewSettingRow, setting
         /// Key and Value, and AddSettingRow.
         /// </summary>
         public SettingRow FindByKey(string Key) {
            return (SettingRow)Rows.Find(Key);
         }

         public SettingRow NewSettingRow() {
            return (SettingRow)NewRow();
         }

         public void AddSettingRow(SettingRow row) {
            Rows.Add(row);
         }

         protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
            return new SettingRow(builder);
         }
      }

      public class SettingRow : DataRow {

         internal SettingRow(DataRowBuilder builder) : base(builder) {
         }

         public string Key {
            set { this["Key"] = value; }
         }

         public string Value {
            get { return SettingDataTable.GetValue<string>(this, "Value"); }
            set { this["Value"] = value; }
         }

         public bool IsValueNull() {
            return IsNull("Value");
         }
      }

      #endregion
   }
}

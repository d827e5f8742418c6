using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace iTunes2Spotify.Base.Data {

   // what the typed tables of the three DataSets share: typed rows (also in Select, GetChildRows and
   // on a table outside a DataSet), Count, this[int] and foreach over the rows
   public abstract class TypedDataTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow {

      protected TypedDataTable(string tableName) : base(tableName) {
      }

      public int Count {
         get { return Rows.Count; }
      }

      public TRow this[int index] {
         // index is a position in Rows; out of range throws an IndexOutOfRangeException.
         get { return (TRow)Rows[index]; }
      }

      public IEnumerator<TRow> GetEnumerator() {
         foreach (TRow row in Rows)
            yield return row;
      }

      IEnumerator IEnumerable.GetEnumerator() {
         return GetEnumerator();
      }

      /// <summary>
      /// makes Select and GetChildRows create TRow arrays, so the array casts in the tables hold;
      /// NewRowFromBuilder must still return a TRow.
      /// </summary>
      protected override Type GetRowType() {
         return typeof(TRow);
      }

      // the typed getter of a nullable column throws, like a generated typed DataSet, when the value is DBNull
      internal static T GetValue<T>(DataRow row, string columnName) {
         object value = row[columnName];
         if (value == DBNull.Value)
            throw new StrongTypingException(string.Format("The value for column '{0}' in table '{1}' is DBNull.", columnName, row.Table.TableName));
         // an unboxing cast needs the exact column type: PlaylistID is long, so GetValue<int> on
         // it throws an InvalidCastException.
         return (T)value;
      }
   }
}

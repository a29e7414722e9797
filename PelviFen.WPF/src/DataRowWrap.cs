/*
 * Wraps one DataRow behind IDataRowWrap so its fields can be read and written by column position
 * or column name; each call acts directly on the wrapped row.
 */
using System;
using System.Data;

namespace PelviFen.WPF
{

    /// <summary>
    /// Summary description for DataRowEx.
    /// </summary>
    public class DataRowWrap : IDataRowWrap
    {
        public DataRowWrap(DataRow dataRow)
        {
            this.dataRow = dataRow;
        }

        public int GetValueCount()
        {
            return dataRow.ItemArray.Length;
        }

        public Object GetValue(Int32 index)
        {
            return dataRow[index];
        }

        public Object GetValueByName(string name)
        {
            return dataRow[name];
        }

        public void SetValue(Int32 index, Object obj)
        {
            dataRow[index] = obj;
        }

        public void SetValueByName(string name, Object obj)
        {
            dataRow[name] = obj;
        }

        /// <summary>
        /// Returns the wrapped row itself, which DataTableWrap.AddRow and InsertRowAt put into the
        /// table.
        /// </summary>
        public DataRow GetDataRow()
        {
            return dataRow;
        }

        protected DataRow dataRow;
    }
}

/*
 * Wraps a DataRow behind IDataRowWrap, passing access by column index or column name straight to
 * the row's indexer. Values read or written go to the row itself, and GetDataRow hands back that
 * same row.
 */
using System.Data;
using System.Windows;

namespace PelviFen
{
    //*****************************************************************************
    public class DataRowWrap : IDataRowWrap
    {
        protected DataRow dataRow;
        public DataRowWrap(DataRow dataRow)
        {
            this.dataRow = dataRow;
        }
        public int GetValueCount()
        {
            // The count is the number of columns in the row's ItemArray.
            return dataRow.ItemArray.Length;
        }
        public object GetValue(int index)
        {
            return dataRow[index];
        }
        public object GetValueByName(string name)
        {
            return dataRow[name];
        }
        public void SetValue(int index, object obj)
        {
            // The value is written straight into the row, so its table changes at once.
            dataRow[index] = obj;
        }
        public void SetValueByName(string name, object obj)
        {
            dataRow[name] = obj;
        }
        public DataRow GetDataRow()
        {   
            return dataRow;
        }
    }
}

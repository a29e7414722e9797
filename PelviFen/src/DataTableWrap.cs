/*
 * Exposes a DataTable to COM callers by a fixed class id and ProgId. Columns are added by a
 * type-name string, rows are added, inserted, removed or read through DataRowWrap objects, and the
 * table name can be read or set. The object-safety interface reports both flags for any interface
 * and accepts any request to change them.
 */
using System;

using System.Data;
using System.Runtime.InteropServices;
namespace PelviFen
{
	[Guid("B51B310C-2372-4bb9-9FE3-AD307C1FEFB7")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("PelviFenControl.DataTableEx")]
	public class DataTableWrap : IDataTableWrap, IObjectSafety
	{
		public const int AddColumnDispId = 102;
		public const int AddRowDispId = 103;
		public void AddColumn(String name, String type)
		{
            // The type string is first passed through GetType below.
            dataTable.Columns.Add(name, GetType(type));
        }


        public int GetRowCount()
        {
            return dataTable.Rows.Count;
        }

        public int GetColumnCount()
        {
            return dataTable.Columns.Count;
        }

        public string GetColumnName(int colNum)
        {
            return dataTable.Columns[colNum].ColumnName;
        }

        public string GetColumnType(int colNum)
        {
            // Returns the full type name, such as "System.Int32", which GetType accepts again.
            return dataTable.Columns[colNum].DataType.ToString();
        }

        /// <summary>
        /// Case-insensitive: "System.Int32" becomes "int32" and maps to int. Names not listed here,
        /// such as "double", return null.
        /// </summary>
        public static Type GetType(string type)
        {
            type = type.ToLower();
            if (type.StartsWith("system."))
            {
                type = type.Substring(7);
            }
            
            switch (type)
            {
                case "string":
                    return typeof(string);
                case "int":
                    return typeof(int);
                case "int32":
                    return typeof(int);
                case "float":
                    return typeof(float);
                case "datetime":
                    return typeof(DateTime);
                default:
                    return null;
            }
        }

		private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
		private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
		private const int S_OK = 0;

		int IObjectSafety.GetInterfaceSafetyOptions(ref System.Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions)
		{
			// Both flags are reported for any riid.
			pdwSupportedOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
			pdwEnabledOptions = INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA;
			
			return S_OK;
		}

		int IObjectSafety.SetInterfaceSafetyOptions(ref System.Guid riid, int dwOptionSetMask, int dwEnabledOptions)
		{
			// Requested options are not checked or stored; every call returns success.
			return S_OK;
		}

		protected DataTable dataTable;
		
		public DataTableWrap(DataTable dataTable)
		{
			this.dataTable = dataTable;
		}

		private DataColumnCollection GetColumns()
		{
			return dataTable.Columns; 
		}

        private DataRowCollection GetRows()
        {
            return dataTable.Rows;
        }

		public void AddRow(IDataRowWrap row)
		{
			dataTable.Rows.Add (row.GetDataRow());
		}

		public IDataRowWrap GetRow(int index)
		{
			// A new wrapper is made on each call around the same underlying row.
			return new DataRowWrap(dataTable.Rows[index]);
		}

		public void InsertRowAt(IDataRowWrap row, Int32 index)
		{
			dataTable.Rows.InsertAt(row.GetDataRow(), index);
		}

		public void RemoveRowAt(Int32 index)
		{
			dataTable.Rows.RemoveAt(index);
		}

		public IDataRowWrap NewRow()
		{
			// The row has the table's columns but is not in the table until passed to AddRow or
			// InsertRowAt.
			return new DataRowWrap(dataTable.NewRow());
		}

        public void AddRow1(object value1)
        {
            // Values fill the table's columns in order, so the table needs at least as many
            // columns as values.
            dataTable.Rows.Add(new object[] { value1 });
        }

        public void AddRow2(object value1, object value2)
        {
            dataTable.Rows.Add(new object[] { value1, value2 });
        }

        public void AddRow3(object value1, object value2, object value3)
        {
            dataTable.Rows.Add(new object[] { value1, value2, value3 });
        }

        public void AddRow4(object value1, object value2, object value3, object value4)
        {
            dataTable.Rows.Add(new object[] { value1, value2, value3, value4 });
        }

        #region Properties
        public string GetName()
        {
            return dataTable.TableName;
        }

        public void SetName(string name)
        {
            dataTable.TableName = name;
        }

        /// <summary>
        /// Get the underlying DataTable.  
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataTable()
        {
            return dataTable;
        }

        #endregion


    }
}

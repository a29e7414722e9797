/*
 * Exposes a DataTable to COM callers under a fixed ProgId and GUID, with methods to add typed
 * columns, to add, insert, fetch and remove rows, and to name the table. Rows travel as
 * DataRowWrap objects: NewRow builds a detached row from the table's schema, the caller fills it,
 * then passes it back to AddRow or InsertRowAt. The IObjectSafety members answer the host's option
 * queries, and AddRow1 to AddRow4 add rows from loose values.
 */
using System;
using System.Data;

using System.Runtime.InteropServices;

namespace PelviFen.WPF
{
    /// <summary>
    /// Summary description for XCOMDataTableEx.
    /// </summary>
    ///
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("PelviFenControl.DataTableEx")]
    [GuidAttribute("B51B310C-2372-4bb9-9FE3-AD307C1FEFB7")]
    public class DataTableWrap : IDataTableWrap, IObjectSafety
    {
        public const int AddColumnDispId = 102;
        public const int AddRowDispId = 103;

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

        public void AddColumn(string name, string type)
        {
            // The type string is mapped by GetType below; a name it does not recognize yields a
            // null type.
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
            return dataTable.Columns[colNum].DataType.ToString();
        }


        /// <summary>
        /// Maps a loose type name to a CLR type: the name is lowercased and a leading "system." is
        /// removed, so "System.Int32", "int" and "INT32" all give Int32, and "float" gives Single.
        /// Names outside string, int/int32, float and datetime, such as "double", return null.
        /// </summary>
        public static Type GetType(string type)
        {
            type = type.ToLower();
            if (type.StartsWith("system."))
            {
                type = type.Substring(7);
            }
            if (type == "string")
                return Type.GetType("System." + "String", true, true);
            else if (type == "int" || type == "int32")
                return Type.GetType("System." + "Int32", true, true);
            else if (type == "float")
                return Type.GetType("System." + "Single", true, true);
            else if (type == "datetime")
                return Type.GetType("System." + "DateTime", true, true);
            else
                return null;
        }

        /// <summary>
        /// Reports both the untrusted-caller and untrusted-data flags as supported and enabled for
        /// any interface id, and returns S_OK.
        /// </summary>
        int IObjectSafety.GetInterfaceSafetyOptions(ref Guid riid,  // guid for interface being checked
          out int pdwSupportedOptions,     // flags that can be set
          out int pdwEnabledOptions)         // current value of enabled options
        {
            pdwSupportedOptions = (INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA);
            pdwEnabledOptions = (INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA);
            return S_OK;
        }

        /// <summary>
        /// Accepts any requested options without storing them and returns S_OK.
        /// </summary>
        int IObjectSafety.SetInterfaceSafetyOptions(ref Guid riid,           // guid for interface being checked
            int dwOptionSetMask,      // options to change
            int dwEnabledOptions)     // new values for options
        {
            return S_OK;
        }

        // interface for universal visualization creation (any column and data stype)

        public void AddRow(IDataRowWrap row)
        {
            dataTable.Rows.Add(row.GetDataRow());
        }

        public IDataRowWrap GetRow(int index)
        {
            // A new wrapper is created on each call around the table's own row, so edits made
            // through it change the table.
            return new DataRowWrap(dataTable.Rows[index]);
        }

        public void InsertRowAt(IDataRowWrap row, int index)
        {
            dataTable.Rows.InsertAt(row.GetDataRow(), index);
        }

        public void RemoveRowAt(int index)
        {
            dataTable.Rows.RemoveAt(index);
        }

        public IDataRowWrap NewRow()
        {
            // The row has the table's columns but is not yet in Rows; it appears in the table only
            // after AddRow or InsertRowAt.
            return new DataRowWrap(dataTable.NewRow());
        }


        // kept this interface for backwards compatibility (XCOM use these to add data to the db)
        public void AddRow1(Object value1)
        {
            // Values fill the table's columns in order, so a one-column table suits AddRow1, a
            // two-column table AddRow2, and so on.
            dataTable.Rows.Add(new object[] { value1 });
        }

        public void AddRow2(Object value1, Object value2)
        {
            dataTable.Rows.Add(new object[] { value1, value2 });
        }

        public void AddRow3(Object value1, Object value2, Object value3)
        {
            dataTable.Rows.Add(new object[] { value1, value2, value3 });
        }

        public void AddRow4(Object value1, Object value2, Object value3, Object value4)
        {
            dataTable.Rows.Add(new object[] { value1, value2, value3, value4 });
        }

        public string GetName()
        {
            return dataTable.TableName;
        }

        public void SetName(string name)
        {
            dataTable.TableName = name;
        }

        public DataTable GetDataTable()
        {
            return dataTable;
        }


        protected DataTable dataTable;

        // IObjectSafety: from dxWinBase2.idl
        private const int INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001;
        private const int INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002;
        private const int S_OK = 0;
    }
}

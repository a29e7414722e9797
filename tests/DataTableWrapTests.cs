/*
 * Checks that DataTableWrap turns type names into DataTable column types, edits rows by index and
 * by name, and maps type names through its static GetType.
 */
using System;
using System.Data;
using PelviFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The COM DataTable builder; it touches no WPF type, so it runs under Mono.
    /// </summary>
    public class DataTableWrapTests
    {
        [Fact]
        public void BuildsATableOfEachColumnTypeAndAddsInsertsAndRemovesRows()
        {
            DataTableWrap table = new DataTableWrap(new DataTable());
            table.AddColumn("Product", "string");
            table.AddColumn("Sales", "int");
            // Both "int" and "int32" are expected to give an Int32 column.
            table.AddColumn("Units", "int32");
            table.AddColumn("Share", "float");
            table.AddColumn("Day", "datetime");
            // AddRow4 fills only the first four columns. Trace: the rows are this one, then the
            // row set below; the insert at 0 puts the dated row first, and RemoveRowAt(1) then
            // drops this one, leaving two rows with 321 at row 1, column 1.
            table.AddRow4("LinkUp", 134, 7, 0.5f);
            IDataRowWrap row = table.NewRow();
            row.SetValueByName("Product", "BCI");
            row.SetValue(1, 321);
            table.AddRow(row);
            IDataRowWrap first = table.NewRow();
            first.SetValue(0, "PelviFen");
            first.SetValue(4, new DateTime(2008, 5, 1));
            table.InsertRowAt(first, 0);
            table.RemoveRowAt(1);

            DataTable dt = table.GetDataTable();
            Assert.Equal(new[] { typeof(string), typeof(int), typeof(int), typeof(float), typeof(DateTime) },
                new[] { dt.Columns[0].DataType, dt.Columns[1].DataType, dt.Columns[2].DataType, dt.Columns[3].DataType, dt.Columns[4].DataType });
            Assert.Equal(2, table.GetRowCount());
            Assert.Equal("PelviFen", table.GetRow(0).GetValue(0));
            Assert.Equal(new DateTime(2008, 5, 1), table.GetRow(0).GetValueByName("Day"));
            Assert.Equal(321, table.GetRow(1).GetValue(1));
        }

        [Fact]
        public void MapsPrefixedAndDifferentlyCasedTypeNamesAndNoOthers()
        {
            // Expected: a "System." prefix is dropped and case is ignored, while Double is not a
            // mapped type, so it gives null.
            Assert.Equal(typeof(int), DataTableWrap.GetType("System.Int32"));
            Assert.Equal(typeof(string), DataTableWrap.GetType("SYSTEM.STRING"));
            Assert.Equal(typeof(DateTime), DataTableWrap.GetType("DateTime"));
            Assert.Equal(typeof(float), DataTableWrap.GetType("Float"));
            Assert.Null(DataTableWrap.GetType("System.Double"));
        }
    }
}

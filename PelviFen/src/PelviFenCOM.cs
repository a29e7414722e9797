using System;

using System.Windows;
using System.Runtime.InteropServices;

using System.Data;

using VeldaRia;

#if PELVIFEN_WPF
namespace PelviFen.WPF
#else
namespace PelviFen
#endif
{
	#region interfaces
	/// <summary>
	/// Event interface the host sinks; the DispIds are the binding contract and must not be
	/// renumbered.
	/// </summary>
	[Guid("D8F420B7-48AF-4885-8C8E-2120E9D28ED1"),
	InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPelviFenEvents
	{
		[DispId(1)]
		void SelectionChanged(IVisualization vis);

		[DispId(2)]
		void MoveRowRequested(IVisualization vis, int fromIndex, int toIndex);

		[DispId(3)]
		void MoveDataRequested(IVisualization vis, int series, int fromRowIndex, int toRowIndex, int fromDisplayRowIndex, int toDisplayRowIndex);

		[DispId(4)]
		void MoveDateRequested(IVisualization vis, int series, DateTime dtFrom, DateTime dtTo);

		/// <summary>
		/// DispId 99 sits apart from the move and selection events, so new events can take 5
		/// upward.
		/// </summary>
		[DispId(99)]
		void Greeted();
	}

	/// <summary>
	/// Declared with ComImport and a fixed Guid, so this must match the existing COM interface
	/// exactly, method order included.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
	interface IObjectSafety
	{
		/// <summary>
		/// PreserveSig hands back the HRESULT as the int result instead of throwing on failure.
		/// </summary>
		[PreserveSig]
		int GetInterfaceSafetyOptions(ref Guid riid, out int pdwSupportedOptions, out int pdwEnabledOptions);

		[PreserveSig]
		int SetInterfaceSafetyOptions(ref Guid riid, int dwOptionSetMask, int dwEnabledOptions);
	}

	/// <summary>
	/// Declared as the IUnknown-based interface it is, so its members keep their vtable slots
	/// and hand back their HRESULT.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	Guid("9BFBBC02-EFF1-101A-84ED-00AA00341D07")]
	public interface IPropertyNotifySink
	{
		[PreserveSig]
		int OnChanged(int dispId);

		[PreserveSig]
		int OnRequestEdit(int dispId);
	}

	/// <summary>
	/// Dual interface: callers may bind by vtable or by DispId, so member order and DispIds both
	/// matter.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IPelviFen
	{
		[DispId(1)]
		string ChartType { get; set; }

		/// <summary>
		/// DispIds jump in groups, such as 11 for table members and 21 for row shortcuts, leaving
		/// gaps for related additions.
		/// </summary>
		[DispId(11)]
		void SetTable(IDataTableWrap table);

		[DispId(12)]
		IDataTableWrap CreateTable();

		[DispId(13)]
		void HelloWorld();
	}

	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDataRowWrap
	{
		[DispId(1)]
		int GetValueCount();

		[DispId(2)]
		object GetValue(int index);

		[DispId(3)]
		object GetValueByName(string name);

		[DispId(4)]
		void SetValue(int index, object obj);

		[DispId(5)]
		void SetValueByName(string name, object obj);

		[DispId(6)]
		DataRow GetDataRow();
	}

	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IDataTableWrap
	{
		[DispId(1)]
		int GetColumnCount();
		[DispId(2)]
		string GetColumnName(int colNum);
		[DispId(3)]
		string GetColumnType(int colNum);
		[DispId(4)]
		void AddColumn(string name, string type);

		[DispId(11)]
		int GetRowCount();
		[DispId(12)]
		IDataRowWrap GetRow(int index);
		[DispId(13)]
		void AddRow(IDataRowWrap row);
		[DispId(14)]
		void InsertRowAt(IDataRowWrap row, int index);
		[DispId(15)]
		void RemoveRowAt(int index);
		[DispId(16)]
		IDataRowWrap NewRow();
		
		/// <summary>
		/// Shortcuts that add a row from one to four values without building an IDataRowWrap first.
		/// </summary>
		[DispId(21)]
		void AddRow1(object value1);
		[DispId(22)]
		void AddRow2(object value1, object value2);
		[DispId(23)]
		void AddRow3(object value1, object value2, object value3);
		[DispId(24)]
		void AddRow4(object value1, object value2, object value3, object value4);

		[DispId(31)]
		string GetName();
		[DispId(32)]
		void SetName(string name);

		[DispId(33)]
		DataTable GetDataTable();
	}

	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IVisualization
	{
		[DispId(1)]
		int GetSelectedRowCount();
		[DispId(2)]
		int GetSelectedRow(int index);

		[DispId(3)]
		IDataTableWrap GetDataTable();

		/// <summary>
		/// The duration is passed to the transition that animates the change to the new table.
		/// </summary>
		[DispId(4)]
		void SetDataTable(IDataTableWrap table, float duration);

		[DispId(5)]
		void PlaceDataItems(float duration);
	}
	#endregion


	#region delegates
	public delegate int PropertyNotifySinkHandler(int dispId);
	public delegate void SelectionChangedHandlerCom(IVisualization vis);
	public delegate void MoveRowRequestedHandlerCom(IVisualization vis, int fromIndex, int toIndex);
	public delegate void MoveDataRequestedHandlerCom(IVisualization vis, int series, int fromRowIndex, int toRowIndex, int fromDisplayRowIndex, int toDisplayRowIndex);
	public delegate void MoveDateRequestedHandlerCom(IVisualization vis, int series, DateTime dtFrom, DateTime dtTo);
	public delegate void GreetedHandler();
	public delegate void ChangeDataRequestedHandlerCom(IVisualization vis, int series, int rowIndex, double newValue);
	public delegate void ChangeData2DRequestedHandlerCom(IVisualization vis, int xseries, int yseries, int rowIndex, float newXValue, double newYValue);
	#endregion
}

#if PELVIFEN_WPF
namespace PelviFen.WPF.PelviFen
#else
namespace PelviFen.PelviFen
#endif
{
	/// <summary>
	/// Plain layout of two ints, x then y; field order sets the memory layout.
	/// </summary>
	public struct POINT
	{
		public int x;
		public int y;
	}
}

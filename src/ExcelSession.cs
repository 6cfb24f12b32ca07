/*
 * Drives a COM application through late binding: each call goes through Type.InvokeMember, with
 * member names read from StringTable by number. Connect creates an object from a ProgID and calls
 * a method on it to get a second object, kept in oExcelApp. LoadTemplate asks that object for a
 * document, kept in oExcelWkbk, and passes it four name/value property objects. SaveAs and Open
 * call a method on the document with a rewritten path. Print, PrintPreview, WriteRange and
 * WriteHeader get a dispatcher from typExcelApp and a frame from the document, then send commands
 * through Dispatch. Close releases the document and, once no windows remain, the application.
 */
using System;
using System.IO;
using System.Reflection;

public sealed class ExcelSession
{

	/// <summary>
	/// Object created from the ProgID in Connect; it also builds property objects and dispatchers,
	/// and is null until Connect succeeds.
	/// </summary>
	object typExcelApp = null;

	/// <summary>
	/// Result of the method call on typExcelApp in Connect; IsConnected tests only this field.
	/// </summary>
	object oExcelApp = null;

	/// <summary>
	/// Document returned by LoadTemplate; Close, Disconnect and a failed Connect set it back to
	/// null.
	/// </summary>
	object oExcelWkbk = null;

	/// <summary>
	/// Created once per session; GetHolder retargets this same instance on every call.
	/// </summary>
	ComApplication oHolder;

	public ExcelSession()
	{
		this.oHolder = new ComApplication();
	}
	/// <summary>
	/// Builds the result one character at a time: each space and each backslash becomes a table
	/// string, every other character is copied unchanged, and another table string is put in front.
	/// For example, "a b" gives prefix + "a" + replacement + "b". An empty input returns only the
	/// prefix, and a null input throws at strToFix.Length.
	/// </summary>
	private string GetCorrectedPathName(string strToFix)
	{
		string UnspaceName = System.String.Empty;
		int iCounter = 0;
		for (iCounter = 0; iCounter <= strToFix.Length - 1; iCounter++)
		{
			if (strToFix[iCounter] == ' ') // space
			{
				UnspaceName = UnspaceName + StringTable.GetString(1283710133);
			}
			else if (strToFix[iCounter] == '\\') // backslash
			{
				UnspaceName = UnspaceName + StringTable.GetString(1283710147);
			}
			else
			{
				UnspaceName = UnspaceName + strToFix[iCounter];
			}
		}
		return StringTable.GetString(1283710155) + UnspaceName;
	}
	/// <summary>
	/// Invokes a table-named method on typFactory with one fixed table string and returns the new
	/// object; PrintPreview also calls it on a dispatcher.
	/// </summary>
	private object CreateProperty(object typFactory)
	{
		return typFactory.GetType().InvokeMember(StringTable.GetString(1283710600), BindingFlags.InvokeMethod, null, typFactory, new object[]{
					StringTable.GetString(1283710001)});
	}
	/// <summary>
	/// Sets two properties on a fresh object from CreateProperty, first to strName and then to
	/// oValue, so bools, ints and enums go through boxed as given.
	/// </summary>
	private object CreatePropertyValue(object typFactory, string strName, object oValue)
	{
		object typProperty = this.CreateProperty(typFactory);
		typProperty.GetType().InvokeMember(StringTable.GetString(1283710040), BindingFlags.SetProperty, null, typProperty, new object[]{
					strName});
		typProperty.GetType().InvokeMember(StringTable.GetString(1283710064), BindingFlags.SetProperty, null, typProperty, new object[]{
					oValue});
		return typProperty;
	}
	/// <summary>
	/// Same method that Connect calls on typExcelApp, but with a different table argument; throws
	/// if typExcelApp is null.
	/// </summary>
	private object CreateDispatcher()
	{
		return this.typExcelApp.GetType().InvokeMember(StringTable.GetString(1283710179), BindingFlags.InvokeMethod, null, this.typExcelApp, new object[]{
					StringTable.GetString(1283709646)});
	}
	/// <summary>
	/// Two steps: a method on the document returns a controller, and a method on the controller
	/// returns the frame. Throws if no document is loaded.
	/// </summary>
	private object GetFrame()
	{
		object typController = this.oExcelWkbk.GetType().InvokeMember(StringTable.GetString(1283710267), BindingFlags.InvokeMethod, null, this.oExcelWkbk, null);
		return typController.GetType().InvokeMember(StringTable.GetString(1283709686), BindingFlags.InvokeMethod, null, typController, null);
	}
	/// <summary>
	/// Every command goes through this one method with five arguments: frame, command name, an
	/// empty string, 0, and the argument array, so commands differ only in strCommand and
	/// oArguments.
	/// </summary>
	private void Dispatch(object typDispatcher, object typFrame, string strCommand, object[] oArguments)
	{
		typDispatcher.GetType().InvokeMember(StringTable.GetString(1283709441), BindingFlags.InvokeMethod, null, typDispatcher, new object[]{
					typFrame,
					strCommand,
					string.Empty,
					0,
					oArguments});
	}
	public void Connect()
	{
		try
		{
			// throwOnError is true, so a ProgID that is not registered throws here instead of
			// returning null.
			this.typExcelApp = Activator.CreateInstance(Type.GetTypeFromProgID(StringTable.GetString(1283710800), true));
			this.oExcelApp = this.typExcelApp.GetType().InvokeMember(StringTable.GetString(1283710179), BindingFlags.InvokeMethod, null, this.typExcelApp, new object[]{
						StringTable.GetString(1283710196)});
		}
		catch 
		{
			// Any exception from either step ends here and leaves all three fields null, so
			// IsConnected reports false afterwards.
			this.oExcelWkbk = null;
			this.oExcelApp = null;
			this.typExcelApp = null;
		}
	}
	/// <summary>
	/// Only drops the references; nothing is called on the COM objects.
	/// </summary>
	public void Disconnect()
	{
		this.oExcelWkbk = null;
		this.oExcelApp = null;
		this.typExcelApp = null;
	}
	public bool LoadTemplate(string strCommandFilePath, RenderOptions options, CellData cellData)
	{
		string strPath = string.Empty;
		object typProperty1 = null;
		object typProperty2 = null;
		object typProperty3 = null;
		object typProperty4 = null;
		// An empty path uses a fixed table string. A null path is not equal to string.Empty and
		// makes GetCorrectedPathName throw.
		if (strCommandFilePath == string.Empty)
		{
			strPath = StringTable.GetString(1283709973);
		}
		else
		{
			strPath = this.GetCorrectedPathName(strCommandFilePath);
		}
		// The first three values come from options in field order and the fourth is the cellData
		// enum. All four need typExcelApp, so Connect must have succeeded.
		typProperty1 = this.CreatePropertyValue(this.typExcelApp, StringTable.GetString(1283710055), options.WhereVisible);
		typProperty2 = this.CreatePropertyValue(this.typExcelApp, StringTable.GetString(1283710076), options.AggregateVisible);
		typProperty3 = this.CreatePropertyValue(this.typExcelApp, StringTable.GetString(1283709837), options.AggregateAdded);
		typProperty4 = this.CreatePropertyValue(this.typExcelApp, StringTable.GetString(1283709852), cellData);
		// Arguments are the corrected path, a table string, 0 and the four property objects. The
		// result decides the return value: true exactly when a document came back.
		this.oExcelWkbk = this.oExcelApp.GetType().InvokeMember(StringTable.GetString(1283709894), BindingFlags.InvokeMethod, null, this.oExcelApp, new object[]{
					strPath,
					StringTable.GetString(1283709877),
					0,
					new object[]{
					typProperty1,
					typProperty2,
					typProperty3,
					typProperty4}
				});
		if (this.oExcelWkbk != null)
		{
			return true;
		}
		return false;
	}
	public void Close()
	{
		object Windows = null;
		int iWindowsCount = 0;
		if (this.oExcelWkbk != null)
		{
			// Calls a method on the document with true, then forgets it, so later document
			// operations find nothing loaded.
			this.oExcelWkbk.GetType().InvokeMember(StringTable.GetString(1283709917), BindingFlags.InvokeMethod, null, this.oExcelWkbk, new object[]{
						true});
			this.oExcelWkbk = null;
		}
		if (this.oExcelApp != null)
		{
			Windows = this.oExcelApp.GetType().InvokeMember(StringTable.GetString(1283709929), BindingFlags.InvokeMethod, null, this.oExcelApp, null);
			// The collection's count is read through a method call and unboxed to int.
			iWindowsCount = (int) Windows.GetType().InvokeMember(StringTable.GetString(1283710721), BindingFlags.InvokeMethod, null, Windows, null);
			// The application is shut down and all references cleared only when zero windows
			// remain; otherwise the session stays connected.
			if (iWindowsCount == 0)
			{
				this.oExcelApp.GetType().InvokeMember(StringTable.GetString(1283709945), BindingFlags.InvokeMethod, null, this.oExcelApp, null);
				this.Disconnect();
			}
		}
	}
	public void SaveAs(string strCommandFilePath, string strExtension)
	{
		// Starts from a default filter and extension pair. Path.GetExtension keeps the leading
		// dot, and a null path throws at ToUpper.
		string strFilterName = StringTable.GetString(1283709705);
		string strFileExtension = StringTable.GetString(1283709717);
		string strFilePath = string.Empty;
		object typProperty1 = null;
		object typProperty2 = null;
		string strCmdFileExtension = System.IO.Path.GetExtension(strCommandFilePath).ToUpper();
		if (strExtension == StringTable.GetString(1283709728) || strCmdFileExtension == StringTable.GetString(1283709746))
		{
			strFilterName = StringTable.GetString(1283709753);
			strFileExtension = StringTable.GetString(1283709775);
		}
		// Checked after the first test and sets the same pair as the defaults, so when both tests
		// match, the defaults win.
		if (strExtension == StringTable.GetString(1283709786) || strCmdFileExtension == StringTable.GetString(1283709793))
		{
			strFilterName = StringTable.GetString(1283709705);
			strFileExtension = StringTable.GetString(1283709717);
		}
		// Appends the chosen extension unless the path already ends with it, ignoring case. For
		// example, a path with no extension gives "" and always gets the extension added.
		if (strCmdFileExtension != strFileExtension.ToUpper())
		{
			strFilePath = strCommandFilePath + strFileExtension;
		}
		else
		{
			strFilePath = strCommandFilePath;
		}
		strFilePath = this.GetCorrectedPathName(strFilePath);
		// Without a connection the two properties stay null, but they are only used when a
		// document exists.
		if (this.typExcelApp != null)
		{
			typProperty1 = this.CreatePropertyValue(this.typExcelApp, StringTable.GetString(1283709804), strFilterName);
			typProperty2 = this.CreatePropertyValue(this.typExcelApp, StringTable.GetString(1283709821), true);
		}
		// Nothing is written unless a document was loaded through LoadTemplate.
		if (this.oExcelWkbk != null)
		{
			this.oExcelWkbk.GetType().InvokeMember(StringTable.GetString(1283709581), BindingFlags.InvokeMethod, null, this.oExcelWkbk, new object[]{
						strFilePath,
						new object[]{
						typProperty1,
						typProperty2}
					});
		}
	}
	/// <summary>
	/// Appends a fixed table extension when the path's uppercased extension differs from a table
	/// string, then invokes on the document the same member SaveAs uses, with a fixed filter value.
	/// Nothing happens without a document.
	/// </summary>
	public void Open(string strCommandFilePath)
	{
		string strFilePath = string.Empty;
		object typProperty1 = null;
		object typProperty2 = null;
		if (System.IO.Path.GetExtension(strCommandFilePath).ToUpper() != StringTable.GetString(1283709602))
		{
			strFilePath = strCommandFilePath + StringTable.GetString(1283709609);
		}
		else
		{
			strFilePath = strCommandFilePath;
		}
		strFilePath = this.GetCorrectedPathName(strFilePath);
		if (this.typExcelApp != null)
		{
			typProperty1 = this.CreatePropertyValue(this.typExcelApp, StringTable.GetString(1283709804), StringTable.GetString(1283709620));
			typProperty2 = this.CreatePropertyValue(this.typExcelApp, StringTable.GetString(1283709821), true);
		}
		if (this.oExcelWkbk != null)
		{
			this.oExcelWkbk.GetType().InvokeMember(StringTable.GetString(1283709581), BindingFlags.InvokeMethod, null, this.oExcelWkbk, new object[]{
						strFilePath,
						new object[]{
						typProperty1,
						typProperty2}
					});
		}
	}
	public void Print()
	{
		object typDispatcher = null;
		object typFrame = null;
		// Returns silently unless connected and a document is loaded, unlike WriteRange and
		// WriteHeader, which have no guard.
		if (this.typExcelApp == null || this.oExcelWkbk == null)
		{
			return ;
		}
		typDispatcher = this.CreateDispatcher();
		typFrame = this.GetFrame();
		this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709467), new object[0]);
	}
	public void PrintPreview()
	{
		object typDispatcher = null;
		object typFrame = null;
		object typProperty = null;
		if (this.typExcelApp == null || this.oExcelWkbk == null)
		{
			return ;
		}
		typDispatcher = this.CreateDispatcher();
		typFrame = this.GetFrame();
		// The single argument is a property object made from the dispatcher with no name or value
		// set.
		typProperty = this.CreateProperty(typDispatcher);
		this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709491), new object[]{
					typProperty});
	}
	/// <summary>
	/// x is a zero-based column and y a zero-based row. The result is a table string, the column
	/// letters, the same table string again, then y + 1. For example, x = 2 and y = 0 give column
	/// "C" and row "1".
	/// </summary>
	private string ExcelCellName(int x, int y)
	{
		string ExcelColumnName = string.Empty;
		if (x > 25)
		{
			// Columns past 25 take two letters: the first is x / 26 - 1 + 'A' and the second is
			// x % 26 + 'A'. For example, x = 26 gives "AA" and x = 51 gives "AZ".
			ExcelColumnName = System.Convert.ToChar(x / 26 + 65 - 1).ToString() + System.Convert.ToChar((x % 26 + 65)).ToString();
		}
		else
		{
			ExcelColumnName = System.Convert.ToChar((x % 26 + 65)).ToString();
		}
		return StringTable.GetString(1283709515) + ExcelColumnName + StringTable.GetString(1283709515) + (y + 1).ToString();
	}
	public void WriteRange(short iMacroNumber, int iX1, int iY1, int iX2, int iY2, int iMatrixHeight, bool bMatrixBorder, int iMatrixBand, bool bMatrixSpoked, int iFanBand, bool bFanSpoked)
	{
		object typHeight = null;
		object typBand = null;
		object typFan = null;
		object typBorder = null;
		object typSpoked = null;
		object typFanSpoked = null;
		object typDispatcher = this.CreateDispatcher();
		object typFrame = this.GetFrame();
		// The caller's number is sent as iMacroNumber + 1, so 0 is sent as 1.
		object typMacro = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709523), iMacroNumber + 1);
		this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709528), new object[]{
					typMacro});
		// Selects the range from the corner (iX1, iY1) to the corner (iX2, iY2), joined by a table
		// string, with the same command that is used again at the end.
		object typRange = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709555), ExcelCellName(iX1, iY1) + StringTable.GetString(1283709565) + ExcelCellName(iX2, iY2));
		this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709317), new object[]{
					typRange});
		object typOption1 = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709337), true);
		object typOption2 = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709354), false);
		object typOption3 = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709370), false);
		object typOption4 = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709390), true);
		object typOption5 = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709411), 0);
		// Height, band and fan are each built only when positive and sent as value + 1; for
		// example, iMatrixHeight = 3 is sent as 4.
		if (iMatrixHeight > 0)
		{
			typHeight = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709430), iMatrixHeight + 1);
			typBorder = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709437), bMatrixBorder);
		}
		if (iMatrixBand > 0)
		{
			typBand = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709202), iMatrixBand + 1);
			typSpoked = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709209), bMatrixSpoked);
		}
		if (iFanBand > 0)
		{
			typFan = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709230), iFanBand + 1);
			typFanSpoked = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709237), bFanSpoked);
		}
		// The main command gets 7, 9 or 11 arguments. A fan with no band is built but not sent,
		// and when iMatrixHeight is not positive or iMatrixBand is negative no main command is
		// sent at all.
		if (iMatrixHeight > 0 && iMatrixBand == 0)
		{
			this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709258), new object[]{
						typOption1,
						typOption2,
						typOption3,
						typOption4,
						typOption5,
						typHeight,
						typBorder});
		}
		else if (iMatrixHeight > 0 && iMatrixBand > 0 && iFanBand == 0)
		{
			this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709258), new object[]{
						typOption1,
						typOption2,
						typOption3,
						typOption4,
						typOption5,
						typHeight,
						typBorder,
						typBand,
						typSpoked});
		}
		else if (iMatrixHeight > 0 && iMatrixBand > 0 && iFanBand > 0)
		{
			this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709258), new object[]{
						typOption1,
						typOption2,
						typOption3,
						typOption4,
						typOption5,
						typHeight,
						typBorder,
						typBand,
						typSpoked,
						typFan,
						typFanSpoked});
		}
		// After the main command, a fixed table range is selected again with the same select
		// command.
		object typStart = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709555), StringTable.GetString(1283709278));
		this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709317), new object[]{
					typStart});
	}
	/// <summary>
	/// Selects column 0 (letter A) from row iY1 to row iY2, then sends a different command with a
	/// fixed table range. Needs both a connection and a loaded document.
	/// </summary>
	public void WriteHeader(short iMacroNumber, int iY1, int iY2)
	{
		object typDispatcher = this.CreateDispatcher();
		object typFrame = this.GetFrame();
		object typRange1 = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709555), ExcelCellName(0, iY1) + StringTable.GetString(1283709565) + ExcelCellName(0, iY2));
		this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709317), new object[]{
					typRange1});
		object typRange2 = this.CreatePropertyValue(typDispatcher, StringTable.GetString(1283709555), StringTable.GetString(1283709285));
		this.Dispatch(typDispatcher, typFrame, StringTable.GetString(1283709293), new object[]{
					typRange2});
	}
	public bool IsConnected()
	{
		// A connection with no document loaded still counts as connected.
		if (this.oExcelApp != null)
		{
			return true;
		}
		return false;
	}
	public void SetConnected(bool bConnect)
	{
		// Calling this with true while already connected runs Connect again and replaces both
		// references.
		if (bConnect)
		{
			Connect();
		}
		else
		{
			Disconnect();
		}
	}
	public ComApplication GetHolder()
	{
		// The current document, even a null one, is set on the shared holder, and callers all
		// receive that same instance.
		this.oHolder.Target(this.oExcelWkbk);
		return this.oHolder;
	}
	/// <summary>
	/// This reads the visibility through the current frame's window and reports false when no
	/// document is loaded.
	/// </summary>
	public bool IsVisible()
	{
		if (this.oExcelWkbk != null)
		{
			object typFrame = this.GetFrame();
			object typWindow = typFrame.GetType().InvokeMember(StringTable.GetString(1283709059), BindingFlags.InvokeMethod, null, typFrame, null);
			// The window member's result is unboxed directly to bool.
			return (bool) typWindow.GetType().InvokeMember(StringTable.GetString(1283709080), BindingFlags.InvokeMethod, null, typWindow, null);
		}
		return false;
	}
	/// <summary>
	/// Uses the same frame-to-window path as IsVisible, then passes bShow to a third member; does
	/// nothing without a document.
	/// </summary>
	public void SetVisible(bool bShow)
	{
		if (this.oExcelWkbk != null)
		{
			object typFrame = this.GetFrame();
			object typWindow = typFrame.GetType().InvokeMember(StringTable.GetString(1283709059), BindingFlags.InvokeMethod, null, typFrame, null);
			typWindow.GetType().InvokeMember(StringTable.GetString(1283709097), BindingFlags.InvokeMethod, null, typWindow, new object[]{
						bShow});
		}
	}
}

/// <summary>
/// The three load options that LoadTemplate passes to the suite.
/// </summary>
public struct RenderOptions
{
	/// <summary>
	/// Passed in this order as the values of LoadTemplate's first three property objects.
	/// </summary>
	public bool WhereVisible;
	public bool AggregateVisible;
	public bool AggregateAdded;
}

/// <summary>
/// LoadTemplate passes the chosen member boxed as the value of its fourth property object.
/// </summary>
public enum CellData
{
	Always
}

/*
 * Wraps objects reached only by late binding: each member is called through Type.InvokeMember,
 * with its name fetched from LookupStrings.GetString by a numeric key. Control runs top down.
 * ComApplication holds a root object and hands out one ComWorkbook pointed at one of its items.
 * ComWorkbook hands out its ComRange or ComWorksheet pointed at an object that its own target
 * returns, and passes down its target as Application and the application root as Handle. Each
 * wrapper that returns another wrapper reuses one instance per kind, so every new lookup retargets
 * objects it handed out earlier.
 */
using System;
using System.Windows.Forms;
using System.Text;

/// <summary>
/// Base for wrappers whose target is stored with Instance(object); Visible and Enabled read and
/// write boolean members on it. Instance must be set first, because every accessor calls GetType on
/// the stored object and a null one throws NullReferenceException.
/// </summary>
public class ComObjectBase
{
    object instance;
    public ComObjectBase()
    {
    }
    public object Instance()
    {
        return instance;
    }
    public void Instance(object value)
    {
        instance = value;
    }
    public bool Visible()
    {
        // The getter and setter use the same key, so they address one member. The result is
        // unboxed straight to bool, which throws InvalidCastException if the member returns any
        // other type.
        return (bool)instance.GetType().InvokeMember(LookupStrings.GetString(626088973), System.Reflection.BindingFlags.GetProperty, null, instance, null);
    }
    public void Visible(bool value)
    {
        instance.GetType().InvokeMember(LookupStrings.GetString(626088973), System.Reflection.BindingFlags.SetProperty, null, instance, new object[] { value });
    }
    public bool Enabled()
    {
        return (bool)instance.GetType().InvokeMember(LookupStrings.GetString(626089213), System.Reflection.BindingFlags.GetProperty, null, instance, null);
    }
    public void Enabled(bool value)
    {
        instance.GetType().InvokeMember(LookupStrings.GetString(626089213), System.Reflection.BindingFlags.SetProperty, null, instance, new object[] { value });
    }
}

/// <summary>
/// Adds an integer and a boolean member to the base wrapper. Its instance is filled by
/// ComItemCollection.LoadSettings, which keeps one shared ComPositionSettings and retargets it on
/// each call.
/// </summary>
public sealed class ComPositionSettings : ComObjectBase
{
    public ComPositionSettings()
    {
    }
    public int Position()
    {
        // Instance() is called twice, for the type and as the target, and both calls return the
        // same stored object. Unboxing to int throws if the member returns a boxed value of
        // another numeric type, such as short.
        return (int)Instance().GetType().InvokeMember(LookupStrings.GetString(626089186), System.Reflection.BindingFlags.GetProperty, null, Instance(), null);
    }
    public void Position(int value)
    {
        Instance().GetType().InvokeMember(LookupStrings.GetString(626089186), System.Reflection.BindingFlags.SetProperty, null, Instance(), new object[] { value });
    }
    public bool Selected()
    {
        return (bool)Instance().GetType().InvokeMember(LookupStrings.GetString(626089182), System.Reflection.BindingFlags.GetProperty, null, Instance(), null);
    }
    public void Selected(bool value)
    {
        Instance().GetType().InvokeMember(LookupStrings.GetString(626089182), System.Reflection.BindingFlags.SetProperty, null, Instance(), new object[] { value });
    }
}

/// <summary>
/// Reaches its collection through a target object instead of holding the collection itself. Target
/// must be set first, which ComWorkbook.GetItems does. While target is null, SetItem and SetValue
/// do nothing, Count returns 0 and LoadSettings returns null.
/// </summary>
[System.Reflection.DefaultMember("Item")]
public sealed class ComItemCollection
{
    /// <summary>
    /// One wrapper reused by every LoadSettings call, so a later call retargets the object an
    /// earlier call returned.
    /// </summary>
    ComPositionSettings item;
    object target;
    public ComItemCollection()
    {
        item = new ComPositionSettings();
    }
    /// <summary>
    /// Invokes a parameterless member on target on every call, so the collection is fetched fresh
    /// and a changed target takes effect on the next call. Returns null while no target is set.
    /// </summary>
    object GetCollection()
    {
        if (target != null)
        {
            return target.GetType().InvokeMember(LookupStrings.GetString(626089155), System.Reflection.BindingFlags.InvokeMethod, null, target, null);
        }
        return null;
    }
    public object Target()
    {
        return target;
    }
    public void Target(object value)
    {
        target = value;
    }
    /// <summary>
    /// Passes index and value as the two arguments of a collection member. No range check against
    /// Count happens here.
    /// </summary>
    public void SetItem(int index, int value)
    {
        object items = GetCollection();
        if (items != null)
        {
            items.GetType().InvokeMember(LookupStrings.GetString(626089138), System.Reflection.BindingFlags.InvokeMethod, null, items, new object[] { index, value });
        }
    }
    /// <summary>
    /// Same call shape as SetItem under a different key. ComPageCollection uses both of these keys
    /// as well.
    /// </summary>
    public void SetValue(int index, int value)
    {
        object items = GetCollection();
        if (items != null)
        {
            items.GetType().InvokeMember(LookupStrings.GetString(626089126), System.Reflection.BindingFlags.InvokeMethod, null, items, new object[] { index, value });
        }
    }
    /// <summary>
    /// Each call fetches the collection anew, so a Count followed by LoadSettings makes two
    /// separate fetches.
    /// </summary>
    public int Count()
    {
        object items = GetCollection();
        if (items != null)
        {
            return (int)items.GetType().InvokeMember(LookupStrings.GetString(626089098), System.Reflection.BindingFlags.InvokeMethod, null, items, null);
        }
        return 0;
    }
    /// <summary>
    /// Stores the fetched element in the shared item wrapper and returns that same wrapper.
    /// Example: a = LoadSettings(0) then b = LoadSettings(1) leaves a and b as one object pointing
    /// at element 1.
    /// </summary>
    public ComPositionSettings LoadSettings(int index)
    {
        object items = GetCollection();
        if (items != null)
        {
            item.Instance(items.GetType().InvokeMember(LookupStrings.GetString(626089851), System.Reflection.BindingFlags.InvokeMethod, null, items, new object[] { index }));
            return item;
        }
        return null;
    }
}

/// <summary>
/// Mirrors ComPositionSettings with an integer and a boolean member under different keys.
/// ComPageCollection.LoadSettings fills its instance.
/// </summary>
public sealed class ComPageSettings : ComObjectBase
{
    public ComPageSettings()
    {
    }
    public int Number()
    {
        return (int)Instance().GetType().InvokeMember(LookupStrings.GetString(626089834), System.Reflection.BindingFlags.GetProperty, null, Instance(), null);
    }
    public void Number(int value)
    {
        Instance().GetType().InvokeMember(LookupStrings.GetString(626089834), System.Reflection.BindingFlags.SetProperty, null, Instance(), new object[] { value });
    }
    public bool Hidden()
    {
        return (bool)Instance().GetType().InvokeMember(LookupStrings.GetString(626089817), System.Reflection.BindingFlags.GetProperty, null, Instance(), null);
    }
    public void Hidden(bool value)
    {
        Instance().GetType().InvokeMember(LookupStrings.GetString(626089817), System.Reflection.BindingFlags.SetProperty, null, Instance(), new object[] { value });
    }
}

/// <summary>
/// Same structure and null handling as ComItemCollection. Only the key used to fetch the collection
/// from target differs; SetItem, SetValue, Count and LoadSettings call the same member keys.
/// </summary>
[System.Reflection.DefaultMember("Item")]
public sealed class ComPageCollection
{
    ComPageSettings page;
    object target;
    public ComPageCollection()
    {
        page = new ComPageSettings();
    }
    object GetCollection()
    {
        if (target != null)
        {
            // Returns null while target is unset, which turns every public call into a no-op or a
            // default result.
            return target.GetType().InvokeMember(LookupStrings.GetString(626089805), System.Reflection.BindingFlags.InvokeMethod, null, target, null);
        }
        return null;
    }
    public object Target()
    {
        return target;
    }
    public void Target(object value)
    {
        target = value;
    }
    public void SetItem(int index, int value)
    {
        object pages = GetCollection();
        if (pages != null)
        {
            pages.GetType().InvokeMember(LookupStrings.GetString(626089138), System.Reflection.BindingFlags.InvokeMethod, null, pages, new object[] { index, value });
        }
    }
    public void SetValue(int index, int value)
    {
        object pages = GetCollection();
        if (pages != null)
        {
            pages.GetType().InvokeMember(LookupStrings.GetString(626089126), System.Reflection.BindingFlags.InvokeMethod, null, pages, new object[] { index, value });
        }
    }
    public int Count()
    {
        object pages = GetCollection();
        if (pages != null)
        {
            return (int)pages.GetType().InvokeMember(LookupStrings.GetString(626089098), System.Reflection.BindingFlags.InvokeMethod, null, pages, null);
        }
        return 0;
    }
    /// <summary>
    /// Shares one ComPageSettings across calls, just as ComItemCollection shares its item.
    /// </summary>
    public ComPageSettings LoadSettings(int index)
    {
        object pages = GetCollection();
        if (pages != null)
        {
            page.Instance(pages.GetType().InvokeMember(LookupStrings.GetString(626089851), System.Reflection.BindingFlags.InvokeMethod, null, pages, new object[] { index }));
            return page;
        }
        return null;
    }
}

/// <summary>
/// Works on the object stored in Host, which ComWorkbook.GetRange sets. Every member calls through
/// that host, so a call made before Host is set throws NullReferenceException.
/// </summary>
public sealed class ComRange : ComWorksheetBase
{
    public ComRange()
    {
    }
    /// <summary>
    /// The unboxing cast succeeds when the member returns a boxed int or CellValue, since CellValue
    /// has int as its underlying type.
    /// </summary>
    public CellValue Value()
    {
        return (CellValue)Host().GetType().InvokeMember(LookupStrings.GetString(626089566), System.Reflection.BindingFlags.GetProperty, null, Host(), null);
    }
    public string Text()
    {
        // The result is cast to string, so a null return comes back as null.
        return (string)Host().GetType().InvokeMember(LookupStrings.GetString(626089546), System.Reflection.BindingFlags.InvokeMethod, null, Host(), null);
    }
    public void Value(string value)
    {
        Host().GetType().InvokeMember(LookupStrings.GetString(626089530), System.Reflection.BindingFlags.InvokeMethod, null, Host(), new object[] { value });
    }
    public System.DateTime Date()
    {
        // Uses the same member key as Amount, so both methods fetch one value and differ only in
        // the unboxing. This one throws InvalidCastException unless the value is a boxed DateTime.
        return (System.DateTime)Host().GetType().InvokeMember(LookupStrings.GetString(626089514), System.Reflection.BindingFlags.InvokeMethod, null, Host(), null);
    }
    public void Value(System.DateTime value)
    {
        // Shares its key with Value(decimal). The overload chosen depends only on the C# argument
        // type, and the called member receives the boxed DateTime or decimal as given.
        Host().GetType().InvokeMember(LookupStrings.GetString(626089499), System.Reflection.BindingFlags.InvokeMethod, null, Host(), new object[] { value });
    }
    public string Formula()
    {
        // Reading and writing use different keys, unlike the Visible pair in ComObjectBase.
        return (string)Host().GetType().InvokeMember(LookupStrings.GetString(626089480), System.Reflection.BindingFlags.InvokeMethod, null, Host(), null);
    }
    public void Formula(string value)
    {
        Host().GetType().InvokeMember(LookupStrings.GetString(626089723), System.Reflection.BindingFlags.InvokeMethod, null, Host(), new object[] { value });
    }
    public decimal Amount()
    {
        // The member must return a boxed decimal; a boxed double, for example, throws
        // InvalidCastException here.
        return (decimal)Host().GetType().InvokeMember(LookupStrings.GetString(626089514), System.Reflection.BindingFlags.InvokeMethod, null, Host(), null);
    }
    public void Value(decimal value)
    {
        Host().GetType().InvokeMember(LookupStrings.GetString(626089499), System.Reflection.BindingFlags.InvokeMethod, null, Host(), new object[] { value });
    }
    public int Rows()
    {
        return 0;
    }
    public int Columns()
    {
        return 0;
    }
    public int RowOffset()
    {
        return 0;
    }
    public int ColumnOffset()
    {
        return 0;
    }
}

/// <summary>
/// Extends ComHostBase with two more stored objects, Application and Handle; Create calls into
/// Application. ComWorkbook sets Host, Application and Handle before it returns a ComRange or
/// ComWorksheet, and Create and GetInfo depend on that setup.
/// </summary>
public class ComWorksheetBase : ComHostBase
{
    object handle;
    object application;
    /// <summary>
    /// A value-type field reused by GetInfo. Each call overwrites all five fields and returns a
    /// copy, so results already held by callers do not change.
    /// </summary>
    ConditionInfo info;
    public ComWorksheetBase()
    {
    }
    /// <summary>
    /// Builds a new address object and hands it, with the host's own address, to a member of
    /// Application. The steps are: create an object from a ProgID, ask the host for its address,
    /// and call a factory member on the created object with a fixed string to get the cell address.
    /// Then set sheet, column and row on it and invoke the application member with (cellAddress,
    /// rangeAddress). Host and Application must both be set first.
    /// </summary>
    public void Create(short sheet, int column, int row)
    {
        object creator = null;
        object rangeAddress = null;
        object cellAddress = null;
        // With true as its second argument, GetTypeFromProgID throws if the ProgID is not
        // registered, so a missing registration shows up here as an exception rather than as a
        // null type.
        creator = System.Activator.CreateInstance(System.Type.GetTypeFromProgID(LookupStrings.GetString(626089787), true));
        // GetInfo and ComWorkbook.Insert use this same address key.
        rangeAddress = Host().GetType().InvokeMember(LookupStrings.GetString(626089757), System.Reflection.BindingFlags.InvokeMethod, null, Host(), null);
        cellAddress = creator.GetType().InvokeMember(LookupStrings.GetString(626089731), System.Reflection.BindingFlags.InvokeMethod, null, creator, new object[] { LookupStrings.GetString(626089960) });
        // Sheet, column and row are all set on the cell address before it is handed to the
        // application object together with the range's address.
        cellAddress.GetType().InvokeMember(LookupStrings.GetString(626089935), System.Reflection.BindingFlags.SetProperty, null, cellAddress, new object[] { sheet });
        cellAddress.GetType().InvokeMember(LookupStrings.GetString(626089915), System.Reflection.BindingFlags.SetProperty, null, cellAddress, new object[] { column });
        cellAddress.GetType().InvokeMember(LookupStrings.GetString(626089910), System.Reflection.BindingFlags.SetProperty, null, cellAddress, new object[] { row });
        application.GetType().InvokeMember(LookupStrings.GetString(626089888), System.Reflection.BindingFlags.InvokeMethod, null, application, new object[] { cellAddress, rangeAddress });
        cellAddress = null;
        rangeAddress = null;
        creator = null;
    }
    public object Handle()
    {
        return handle;
    }
    public void Handle(object value)
    {
        handle = value;
    }
    public object Application()
    {
        return application;
    }
    public void Application(object value)
    {
        application = value;
    }
    /// <summary>
    /// Reads five values from the host's address object into the info field. Example: an address
    /// reporting 1, 2, 3, 4, 5 for its five members yields Sheet=1, StartColumn=2, StartRow=3,
    /// EndColumn=4, EndRow=5. Sheet is unboxed to short and the rest to int, so each member must
    /// return exactly that boxed type.
    /// </summary>
    public ConditionInfo GetInfo()
    {
        object address = Host().GetType().InvokeMember(LookupStrings.GetString(626089757), System.Reflection.BindingFlags.InvokeMethod, null, Host(), null);
        // Same key as the first property Create sets on its cell address.
        info.Sheet = (short)address.GetType().InvokeMember(LookupStrings.GetString(626089935), System.Reflection.BindingFlags.GetProperty, null, address, null);
        info.StartColumn = (int)address.GetType().InvokeMember(LookupStrings.GetString(626089872), System.Reflection.BindingFlags.GetProperty, null, address, null);
        info.StartRow = (int)address.GetType().InvokeMember(LookupStrings.GetString(626089858), System.Reflection.BindingFlags.GetProperty, null, address, null);
        info.EndColumn = (int)address.GetType().InvokeMember(LookupStrings.GetString(626089587), System.Reflection.BindingFlags.GetProperty, null, address, null);
        info.EndRow = (int)address.GetType().InvokeMember(LookupStrings.GetString(626089571), System.Reflection.BindingFlags.GetProperty, null, address, null);
        return info;
    }
    public int Status()
    {
        return 0;
    }
    public void Index(int value)
    {
    }
}

/// <summary>
/// Holds the object that the ComRange and ComWorksheetBase members call into. It stays null until
/// Host(object) is called.
/// </summary>
public class ComHostBase
{
    object host;
    public ComHostBase()
    {
    }
    public object Host()
    {
        return host;
    }
    public void Host(object value)
    {
        host = value;
    }
}

/// <summary>
/// Adds nothing to ComWorksheetBase. ComWorkbook keeps one instance and retargets it in
/// AddWorksheet and TryGetWorksheet.
/// </summary>
public sealed class ComWorksheet : ComWorksheetBase
{
    public ComWorksheet()
    {
    }
}

/// <summary>
/// Wraps the object in target and hands out wrappers for its ranges, worksheets, items and pages.
/// Each accessor retargets the instance created in the constructor, so GetRange(1,1) followed by
/// GetRange(2,2) leaves both returned references pointing at the second range. The handle field
/// passes unchanged into every range and worksheet.
/// </summary>
[System.Reflection.DefaultMember("Item")]
public sealed class ComWorkbook
{
    private object handle;
    private object target;
    private ComItemCollection items;
    private ComPageCollection pages;
    private ComRange range;
    private ComWorksheet worksheet;
    public ComWorkbook()
    {
        items = new ComItemCollection();
        pages = new ComPageCollection();
        range = new ComRange();
        worksheet = new ComWorksheet();
    }

    public object Handle()
    {
        return handle;
    }
    public void Handle(object value)
    {
        handle = value;
    }
    public object Target()
    {
        return target;
    }
    public void Target(object value)
    {
        target = value;
    }
    /// <summary>
    /// Asks target for a range by column and row, then points the shared ComRange at it. Target
    /// becomes the range's Application, which ComWorksheetBase.Create later calls into.
    /// </summary>
    public ComRange GetRange(int column, int row)
    {
        range.Host(target.GetType().InvokeMember(LookupStrings.GetString(626089706), System.Reflection.BindingFlags.InvokeMethod, null, target, new object[] { column, row }));
        range.Application(target);
        range.Handle(handle);
        return range;
    }
    /// <summary>
    /// Uses the same member key as TryGetWorksheet, so a string address and a worksheet name go to
    /// one member. Unlike in TryGetWorksheet, any failure propagates to the caller.
    /// </summary>
    public ComRange GetRange(string address)
    {
        range.Host(target.GetType().InvokeMember(LookupStrings.GetString(626089682), System.Reflection.BindingFlags.InvokeMethod, null, target, new object[] { address }));
        range.Application(target);
        range.Handle(handle);
        return range;
    }
    /// <summary>
    /// Uses the key Insert uses to build a range from four bounds, so the worksheet's host is the
    /// same kind of object Insert requests.
    /// </summary>
    public ComWorksheet AddWorksheet(int startColumn, int startRow, int endColumn, int endRow)
    {
        worksheet.Host(target.GetType().InvokeMember(LookupStrings.GetString(626089661), System.Reflection.BindingFlags.InvokeMethod, null, target, new object[] { startColumn, startRow, endColumn, endRow }));
        worksheet.Application(target);
        worksheet.Handle(handle);
        return worksheet;
    }
    /// <summary>
    /// Returns null on any exception from the lookup, so it also serves as an existence test. When
    /// the call throws, Host is not replaced and the Application and Handle lines are skipped, so
    /// the shared worksheet keeps its previous target.
    /// </summary>
    public ComWorksheet TryGetWorksheet(string name)
    {
        ComWorksheet result;
        try
        {
            worksheet.Host(target.GetType().InvokeMember(LookupStrings.GetString(626089682), System.Reflection.BindingFlags.InvokeMethod, null, target, new object[] { name }));
            worksheet.Application(target);
            worksheet.Handle(handle);
            result = worksheet;
        }
        catch
        {
            result = null;
        }
        return result;
    }
    /// <summary>
    /// Keeps none of the range it builds. It needs only that range's address, which goes to another
    /// member of target.
    /// </summary>
    public void Insert(int startColumn, int startRow, int endColumn, int endRow)
    {
        object cellRange;
        object address;
        // The range's address is passed back to the workbook together with the constant 1.
        cellRange = target.GetType().InvokeMember(LookupStrings.GetString(626089661), System.Reflection.BindingFlags.InvokeMethod, null, target, new object[] { startColumn, startRow, endColumn, endRow });
        address = cellRange.GetType().InvokeMember(LookupStrings.GetString(626089757), System.Reflection.BindingFlags.InvokeMethod, null, cellRange, null);
        target.GetType().InvokeMember(LookupStrings.GetString(626089624), System.Reflection.BindingFlags.InvokeMethod, null, target, new object[] { address, 1 });
        cellRange = null;
        address = null;
    }
    /// <summary>
    /// The getter and setter call different keys. ComApplication reads item names in GetName and
    /// ActiveName through the getter's key.
    /// </summary>
    public string Name()
    {
        return (string)target.GetType().InvokeMember(LookupStrings.GetString(626089620), System.Reflection.BindingFlags.InvokeMethod, null, target, null);
    }
    public void Name(string value)
    {
        target.GetType().InvokeMember(LookupStrings.GetString(626089602), System.Reflection.BindingFlags.InvokeMethod, null, target, new object[] { value });
    }
    public bool Visible()
    {
        // Same key as ComObjectBase.Visible, applied to the workbook's target.
        return (bool)target.GetType().InvokeMember(LookupStrings.GetString(626088973), System.Reflection.BindingFlags.GetProperty, null, target, null);
    }
    public void Visible(bool value)
    {
        target.GetType().InvokeMember(LookupStrings.GetString(626088973), System.Reflection.BindingFlags.SetProperty, null, target, new object[] { value });
    }
    /// <summary>
    /// Target is copied only at this call. If the workbook's target changes later, the returned
    /// collection keeps using the old one until GetItems runs again.
    /// </summary>
    public ComItemCollection GetItems()
    {
        items.Target(target);
        return items;
    }
    public ComPageCollection GetPages()
    {
        pages.Target(target);
        return pages;
    }
    /// <summary>
    /// Delegates to GetRange(int, int), so it retargets the same single ComRange.
    /// </summary>
    public ComRange GetRangeByIndex(int column, int row)
    {
        return GetRange(column, row);
    }
}

/// <summary>
/// Wraps a root object whose child collection holds the items handed out as ComWorkbook. Every
/// collection call fetches that collection anew and returns null, empty string, 0 or false while
/// target is unset. The active item is reached through a window object obtained from target, and
/// activation passes an item back to that window.
/// </summary>
[System.Reflection.DefaultMember("Item")]
public sealed class ComApplication
{
    private object target;
    private ComWorkbook workbook;
    public ComApplication()
    {
        workbook = new ComWorkbook();
    }

    private object GetCollection()
    {
        if (target != null)
        {
            return target.GetType().InvokeMember(LookupStrings.GetString(626088304), System.Reflection.BindingFlags.InvokeMethod, null, target, null);
        }
        return null;
    }
    /// <summary>
    /// Indexes the collection with a short. The raw object returned feeds GetName, ActivateAt and
    /// GetWorkbook.
    /// </summary>
    public object GetItem(short index)
    {
        object collection = GetCollection();
        if (collection != null)
        {
            return collection.GetType().InvokeMember(LookupStrings.GetString(626089851), System.Reflection.BindingFlags.InvokeMethod, null, collection, new object[] { index });
        }
        return null;
    }
    /// <summary>
    /// Looks up an item by name through a different member key than the index lookup uses.
    /// </summary>
    public object GetItem(string name)
    {
        object collection = GetCollection();
        if (collection != null)
        {
            return collection.GetType().InvokeMember(LookupStrings.GetString(626088288), System.Reflection.BindingFlags.InvokeMethod, null, collection, new object[] { name });
        }
        return null;
    }
    /// <summary>
    /// Returns string.Empty rather than null when there is no target or the item lookup yields
    /// null. RemoveAt relies on this to skip the removal.
    /// </summary>
    public string GetName(short index)
    {
        object item = GetItem(index);
        if (item != null)
        {
            return (string)item.GetType().InvokeMember(LookupStrings.GetString(626089620), System.Reflection.BindingFlags.InvokeMethod, null, item, null);
        }
        return string.Empty;
    }
    public object GetActiveItem()
    {
        if (target != null)
        {
            // The member on the window result is called without a null check, so a null window
            // throws NullReferenceException here.
            object window = target.GetType().InvokeMember(LookupStrings.GetString(626088272), System.Reflection.BindingFlags.InvokeMethod, null, target, null);
            return window.GetType().InvokeMember(LookupStrings.GetString(626088253), System.Reflection.BindingFlags.InvokeMethod, null, window, null);
        }
        return null;
    }
    /// <summary>
    /// GetItem returns null when target is null, so the direct use of target below runs only when a
    /// target is set.
    /// </summary>
    public void ActivateAt(short index)
    {
        object item = GetItem(index);
        if (item != null)
        {
            object window = target.GetType().InvokeMember(LookupStrings.GetString(626088272), System.Reflection.BindingFlags.InvokeMethod, null, target, null);
            window.GetType().InvokeMember(LookupStrings.GetString(626088224), System.Reflection.BindingFlags.InvokeMethod, null, window, new object[] { item });
        }
    }
    public string ActiveName()
    {
        object active = GetActiveItem();
        if (active != null)
        {
            return (string)active.GetType().InvokeMember(LookupStrings.GetString(626089620), System.Reflection.BindingFlags.InvokeMethod, null, active, null);
        }
        return string.Empty;
    }
    /// <summary>
    /// Passes name and index to one collection member. When activate is true it then activates the
    /// item at that same index through ActivateAt, which fetches the collection again.
    /// </summary>
    public void RenameItem(string name, short index, bool activate)
    {
        object collection = GetCollection();
        if (collection != null)
        {
            collection.GetType().InvokeMember(LookupStrings.GetString(626088215), System.Reflection.BindingFlags.InvokeMethod, null, collection, new object[] { name, index });
            if (activate)
            {
                ActivateAt(index);
            }
        }
    }
    public void RemoveByName(string name)
    {
        object collection = GetCollection();
        if (collection != null)
        {
            collection.GetType().InvokeMember(LookupStrings.GetString(626088445), System.Reflection.BindingFlags.InvokeMethod, null, collection, new object[] { name });
        }
    }
    /// <summary>
    /// Resolves the index to a name and removes by name, since the removal member takes a name. An
    /// empty name means nothing is removed.
    /// </summary>
    public void RemoveAt(short index)
    {
        string name = GetName(index);
        if (name != string.Empty)
        {
            RemoveByName(name);
        }
    }
    public int Count()
    {
        object collection = GetCollection();
        if (collection != null)
        {
            return (int)collection.GetType().InvokeMember(LookupStrings.GetString(626089098), System.Reflection.BindingFlags.InvokeMethod, null, collection, null);
        }
        return 0;
    }
    /// <summary>
    /// Scans items in index order and stops at the first whose workbook yields a worksheet for
    /// name. Example: with three items where only item 1 resolves the name, the scan fails at 0 and
    /// succeeds at 1, setting index to 1. When nothing matches, index stays 0, which is a valid
    /// index, so only the return value tells the two outcomes apart.
    /// </summary>
    public bool TryFind(string name, ref short index, ref ComWorksheet worksheet)
    {
        bool found = false;
        index = 0;
        worksheet = null;
        // Count() is evaluated again on every pass, and each evaluation fetches the collection
        // again.
        for (short i = 0; i < Count(); i++)
        {
            if (GetWorkbook(i).TryGetWorksheet(name) != null)
            {
                found = true;
                index = i;
                // Repeats the lookup to get the result. Because GetWorkbook and TryGetWorksheet
                // return shared instances, the worksheet returned is the same object the test has
                // already retargeted.
                worksheet = GetWorkbook(i).TryGetWorksheet(name);
                break;
            }
        }
        return found;
    }
    public bool Contains(string name)
    {
        object collection = GetCollection();
        if (collection != null)
        {
            return (bool)collection.GetType().InvokeMember(LookupStrings.GetString(626088430), System.Reflection.BindingFlags.InvokeMethod, null, collection, new object[] { name });
        }
        return false;
    }
    public object Target()
    {
        return target;
    }
    public void Target(object value)
    {
        target = value;
    }
    /// <summary>
    /// Finds the active item by comparing names, so the first item with the active name wins.
    /// Example: items named A, B, C with B active give 1. Returns 0 when nothing matches, including
    /// when there is no target (count 0, empty active name), so 0 does not prove that item 0 is
    /// active.
    /// </summary>
    public short IndexOfActive()
    {
        int count = Count();
        string active = ActiveName();
        string name = string.Empty;
        short index = -1;
        for (short i = 0; i < count; i++)
        {
            name = GetName(i);
            if (name == active)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            return index;
        }
        return 0;
    }
    public void SetActive(short index)
    {
        ActivateAt(index);
    }
    public string CurrentName()
    {
        return ActiveName();
    }
    /// <summary>
    /// Makes the same window activation call as ActivateAt, but finds the item by name.
    /// </summary>
    public void Activate(string name)
    {
        object item = GetItem(name);
        if (item != null)
        {
            object window = target.GetType().InvokeMember(LookupStrings.GetString(626088272), System.Reflection.BindingFlags.InvokeMethod, null, target, null);
            window.GetType().InvokeMember(LookupStrings.GetString(626088224), System.Reflection.BindingFlags.InvokeMethod, null, window, new object[] { item });
        }
    }
    /// <summary>
    /// Retargets the one ComWorkbook at item index and sets its Handle to the application root,
    /// which then passes into every range and worksheet it returns. A workbook reference returned
    /// earlier follows the new index too.
    /// </summary>
    public ComWorkbook GetWorkbook(short index)
    {
        workbook.Target(GetItem(index));
        workbook.Handle(target);
        return workbook;
    }
}

/// <summary>
/// The sheet index and the first and last column and row of a cell range, filled by
/// ComWorksheetBase.GetInfo.
/// </summary>
public struct ConditionInfo
{
    /// <summary>
    /// A short, matching the short sheet argument of ComWorksheetBase.Create and the short unboxing
    /// in GetInfo.
    /// </summary>
    public short Sheet;
    public int StartColumn;
    public int StartRow;
    public int EndColumn;
    public int EndRow;
}

/// <summary>
/// The type that ComRange.Value() casts its result to.
/// </summary>
public enum CellValue
{
}

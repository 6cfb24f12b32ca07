/*
 * Drives an object set through SetTarget purely by reflection, calling its members by name with no
 * compile-time type. GetItems fetches a collection from the target, and the index and code
 * lookups, counts, existence checks, additions and removals all go through that collection.
 * Binding fetches the target's ActiveContent and hands it an item, while ReadActiveCode reads Code
 * from ActiveContent's Data. Until a non-null target is set, most methods return null, an empty
 * string, 0 or false.
 */
using System.Reflection;

[DefaultMember("Item")]
public sealed class LateBoundWrapper
{
    #region Private instance variables
    /// <summary>
    /// Set only through SetTarget; null means there is nothing to drive.
    /// </summary>
    private object target;
    /// <summary>
    /// One shared instance that SelectItem re-aims on every call instead of allocating a new one.
    /// </summary>
    private ComWorkbook buffer;
    #endregion

    public LateBoundWrapper()
    {
        this.buffer = new ComWorkbook();
    }

    /// <summary>
    /// Calls GetItem on the target with no arguments; every collection method starts here, so the
    /// collection is fetched again on each call.
    /// </summary>
    private object GetItems()
    {
        if (this.target != null)
        {
            return this.target.GetType().InvokeMember("GetItem", System.Reflection.BindingFlags.InvokeMethod, null, this.target, null);
        }
        return null;
    }

    /// <summary>
    /// The index is boxed as a short and passed to the collection's Item; which values are valid is
    /// up to the collection.
    /// </summary>
    public object GetItemAt(short index)
    {
        object items = this.GetItems();
        if (items != null)
        {
            return items.GetType().InvokeMember("Item", System.Reflection.BindingFlags.InvokeMethod, null, items, new object[] { index });
        }
        return null;
    }

    public object GetItemByCode(string code)
    {
        object items = this.GetItems();
        if (items != null)
        {
            return items.GetType().InvokeMember("ItemByCode", System.Reflection.BindingFlags.InvokeMethod, null, items, new object[] { code });
        }
        return null;
    }

    /// <summary>
    /// An empty string doubles as "no item here", which RemoveAt relies on.
    /// </summary>
    public string ReadCodeAt(short index)
    {
        object item = this.GetItemAt(index);
        if (item != null)
        {
            return (string)item.GetType().InvokeMember("Code", System.Reflection.BindingFlags.InvokeMethod, null, item, null);
        }
        return string.Empty;
    }

    /// <summary>
    /// Two-step chain: target.ActiveContent(), then Data() on that result.
    /// </summary>
    public object GetActiveData()
    {
        if (this.target != null)
        {
            object content = this.target.GetType().InvokeMember("ActiveContent", System.Reflection.BindingFlags.InvokeMethod, null, this.target, null);
            return content.GetType().InvokeMember("Data", System.Reflection.BindingFlags.InvokeMethod, null, content, null);
        }
        return null;
    }

    /// <summary>
    /// Does nothing if no item exists at index.
    /// </summary>
    public void BindAt(short index)
    {
        object item = this.GetItemAt(index);
        if (item != null)
        {
            object content = this.target.GetType().InvokeMember("ActiveContent", System.Reflection.BindingFlags.InvokeMethod, null, this.target, null);
            content.GetType().InvokeMember("Bind", System.Reflection.BindingFlags.InvokeMethod, null, content, new object[] { item });
        }
    }

    public string ReadActiveCode()
    {
        object current = this.GetActiveData();
        if (current != null)
        {
            return (string)current.GetType().InvokeMember("Code", System.Reflection.BindingFlags.InvokeMethod, null, current, null);
        }
        return string.Empty;
    }

    public void AddEntry(string code, short style, bool bind)
    {
        object items = this.GetItems();
        if (items != null)
        {
            items.GetType().InvokeMember("AddWithCodeAndStyle", System.Reflection.BindingFlags.InvokeMethod, null, items, new object[] { code, style });
            if (bind)
            {
                // The style value is reused as the position to bind, so style 3 binds whatever
                // item sits at position 3, not necessarily the entry just added.
                this.BindAt(style);
            }
        }
    }

    public void RemoveByCode(string code)
    {
        object items = this.GetItems();
        if (items != null)
        {
            items.GetType().InvokeMember("Remove", System.Reflection.BindingFlags.InvokeMethod, null, items, new object[] { code });
        }
    }

    public void RemoveAt(short index)
    {
        string code = this.ReadCodeAt(index);
        // An item whose Code is empty is never removed this way.
        if (code != string.Empty)
        {
            this.RemoveByCode(code);
        }
    }

    public int CountItems()
    {
        object items = this.GetItems();
        if (items != null)
        {
            // The boxed Size result is unboxed straight to int, so it must be an int.
            return (int)items.GetType().InvokeMember("Size", System.Reflection.BindingFlags.InvokeMethod, null, items, null);
        }
        return 0;
    }

    /// <summary>
    /// Returns the first position whose item resolves name through TryGetWorksheet. On a miss,
    /// index is 0 and mirror is null. CountItems is called again on every pass.
    /// </summary>
    public bool FindByName(string name, ref short index, ref ComWorksheet mirror)
    {
        bool found = false;
        index = 0;
        mirror = null;
        // The loop bound is evaluated again on each pass, so each pass makes another reflective
        // Size call.
        for (short i = 0; i < this.CountItems(); i++)
        {
            if (this.SelectItem(i).TryGetWorksheet(name) != null)
            {
                found = true;
                index = i;
                // SelectItem returns the shared buffer, and TryGetWorksheet runs a second time
                // instead of reusing the first result.
                mirror = this.SelectItem(i).TryGetWorksheet(name);
                break;
            }
        }
        return found;
    }

    public bool HasEntry(string code)
    {
        object items = this.GetItems();
        if (items != null)
        {
            return (bool)items.GetType().InvokeMember("Exists", System.Reflection.BindingFlags.InvokeMethod, null, items, new object[] { code });
        }
        return false;
    }

    public object GetTarget()
    {
        return this.target;
    }

    public void SetTarget(object value)
    {
        this.target = value;
    }

    /// <summary>
    /// For example, with codes A, B, C and active code B, the loop returns 1. Position 0 matching
    /// and no match at all both return 0, so callers cannot tell them apart.
    /// </summary>
    public short FindCurrentIndex()
    {
        int count = this.CountItems();
        string currentCode = this.ReadActiveCode();
        string code = string.Empty;
        short result = -1;
        for (short i = 0; i < count; i++)
        {
            code = this.ReadCodeAt(i);
            if (code == currentCode)
            {
                result = i;
                break;
            }
        }
        if (result != -1)
        {
            return result;
        }
        return 0;
    }

    /// <summary>
    /// Same effect as BindAt.
    /// </summary>
    public void SetCurrentValue(short index)
    {
        this.BindAt(index);
    }

    public string GetCurrentText()
    {
        return this.ReadActiveCode();
    }

    /// <summary>
    /// Like BindAt, but the item is looked up by code instead of position.
    /// </summary>
    public void BindByCode(string code)
    {
        object item = this.GetItemByCode(code);
        if (item != null)
        {
            object content = this.target.GetType().InvokeMember("ActiveContent", System.Reflection.BindingFlags.InvokeMethod, null, this.target, null);
            content.GetType().InvokeMember("Bind", System.Reflection.BindingFlags.InvokeMethod, null, content, new object[] { item });
        }
    }

    /// <summary>
    /// Returns the same instance every time, so a caller still holding an earlier result sees it
    /// switch to the new item.
    /// </summary>
    public ComWorkbook SelectItem(short index)
    {
        this.buffer.Target(this.GetItemAt(index));
        this.buffer.Handle(this.target);
        return this.buffer;
    }
}

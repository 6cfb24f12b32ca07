/*
 * Holds a COM target that is set through SetTarget. Each forwarding method fetches a fresh object
 * from that target with a late-bound call, then invokes a named method on it. If the target or the
 * fetched object is null, the method does nothing, returns 0 or returns null.
 */
using System.Reflection;

[DefaultMember("Item")]
public sealed class ObjectInvoker
{
    /// <summary>
    /// Created once in the constructor. InvokeAndWrap hands it each new result and returns this
    /// same instance every time.
    /// </summary>
    private DynamicProxy _option;
    private object _comObject;
    public ObjectInvoker()
    {
        _option = new DynamicProxy();
    }

    private object GetComObject()
    {
        // A null target yields null without any call, and every caller treats that as having
        // nothing to do.
        if (_comObject != null)
        {
            return _comObject.GetType().InvokeMember(LookupStrings.GetString(2039270194), BindingFlags.InvokeMethod, null, _comObject, null);
        }
        return null;
    }

    public object GetTarget()
    {
        return _comObject;
    }

    public void SetTarget(object comObjectRef)
    {
        _comObject = comObjectRef;
    }

    public void InvokePairA(int level, int columnID)
    {
        object columnDefinition = GetComObject();
        if (columnDefinition != null)
        {
            columnDefinition.GetType().InvokeMember(LookupStrings.GetString(2039270147), BindingFlags.InvokeMethod, null, columnDefinition,
                new object[2] { level, columnID });
        }
    }

    public void InvokePairB(int level, int columnID)
    {
        object columnDefinition = GetComObject();
        if (columnDefinition != null)
        {
            columnDefinition.GetType().InvokeMember(LookupStrings.GetString(2039270167), BindingFlags.InvokeMethod, null, columnDefinition,
                new object[2] { level, columnID });
        }
    }

    public int ComputeTotal()
    {
        object columnDefinition = GetComObject();
        if (columnDefinition != null)
        {
            // Returns 0 both when nothing is fetched and when the call itself returns 0, so
            // callers cannot tell the two cases apart.
            return (int)columnDefinition.GetType().InvokeMember(LookupStrings.GetString(2039270395), BindingFlags.InvokeMethod, null, columnDefinition, null);
        }
        return 0;
    }

    public DynamicProxy InvokeAndWrap(int level)
    {
        object columnDefinition = GetComObject();
        if (columnDefinition != null)
        {
            this._option.Instance(columnDefinition.GetType().InvokeMember(LookupStrings.GetString(2039270346), BindingFlags.InvokeMethod, null, columnDefinition,
                new object[1] { level }));
            return this._option;
        }
        return null;
    }

}

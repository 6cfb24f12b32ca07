using System.Reflection;

public sealed class MirrorProxy : ProxyBase
{
    public MirrorProxy()
    {
    }

    /// <summary>
    /// Getter and setter share one property name. The casts here and in IsActive throw
    /// InvalidCastException for any other returned type.
    /// </summary>
    public int Index()
    {
        return (int)ct().GetType().InvokeMember(LookupStrings.iq(2039270363), BindingFlags.GetProperty, null, ct(), null);
    }

    public void Index(int value)
    {
        ct().GetType().InvokeMember(LookupStrings.iq(2039270363), BindingFlags.SetProperty, null, ct(), new object[1] { value });
    }

    public bool IsActive()
    {
        return (bool)ct().GetType().InvokeMember(LookupStrings.iq(2039270356), BindingFlags.GetProperty, null, ct(), null);
    }

    public void IsActive(bool value)
    {
        ct().GetType().InvokeMember(LookupStrings.iq(2039270356), BindingFlags.SetProperty, null, ct(), new object[1] { value });
    }

}

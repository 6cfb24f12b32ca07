using System.Reflection;

public sealed class DynamicProxy : ProxyBase
{
    public DynamicProxy()
    {
    }

    /// <summary>
    /// The unboxing cast throws InvalidCastException unless the property yields a boxed int. The
    /// setter addresses the same property name.
    /// </summary>
    public int Amount()
    {
        return (int)ct().GetType().InvokeMember(LookupStrings.iq(2039270227), BindingFlags.GetProperty, null, ct(), null);
    }

    public void Amount(int value)
    {
        ct().GetType().InvokeMember(LookupStrings.iq(2039270227), BindingFlags.SetProperty, null, ct(), new object[1] { value });
    }

    public bool IsFlagged()
    {
        return (bool)ct().GetType().InvokeMember(LookupStrings.iq(2039270191), BindingFlags.GetProperty, null, ct(), null);
    }

    public void IsFlagged(bool value)
    {
        ct().GetType().InvokeMember(LookupStrings.iq(2039270191), BindingFlags.SetProperty, null, ct(), new object[1] { value });
    }

}

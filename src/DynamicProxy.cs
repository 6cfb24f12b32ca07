/*
 * Exposes two properties of a wrapped COM object through late binding. Each getter or setter looks
 * up a property name with LookupStrings and calls InvokeMember on the object that Instance()
 * returns. The getters cast the result to int or bool, so a value of another type throws
 * InvalidCastException.
 */
using System.Reflection;

public sealed class DynamicProxy : ComObjectBase
{
    public DynamicProxy()
    {
    }

    public int Amount()
    {
        return (int)Instance().GetType().InvokeMember(LookupStrings.GetString(2039270227), BindingFlags.GetProperty, null, Instance(), null);
    }

    public void Amount(int value)
    {
        Instance().GetType().InvokeMember(LookupStrings.GetString(2039270227), BindingFlags.SetProperty, null, Instance(), new object[1] { value });
    }

    public bool IsFlagged()
    {
        return (bool)Instance().GetType().InvokeMember(LookupStrings.GetString(2039270191), BindingFlags.GetProperty, null, Instance(), null);
    }

    public void IsFlagged(bool value)
    {
        Instance().GetType().InvokeMember(LookupStrings.GetString(2039270191), BindingFlags.SetProperty, null, Instance(), new object[1] { value });
    }

}

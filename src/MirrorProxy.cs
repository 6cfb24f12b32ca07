/*
 * Exposes two properties of a wrapped COM object through late binding. Each accessor looks up a
 * name with LookupStrings and calls InvokeMember on the object that Instance() returns, using
 * GetProperty or SetProperty. A returned value that is not an int or bool makes the cast throw.
 */
using System.Reflection;

public sealed class MirrorProxy : ComObjectBase
{
    public MirrorProxy()
    {
    }

    public int Index()
    {
        return (int)Instance().GetType().InvokeMember(LookupStrings.GetString(2039270363), BindingFlags.GetProperty, null, Instance(), null);
    }

    public void Index(int value)
    {
        Instance().GetType().InvokeMember(LookupStrings.GetString(2039270363), BindingFlags.SetProperty, null, Instance(), new object[1] { value });
    }

    public bool IsActive()
    {
        return (bool)Instance().GetType().InvokeMember(LookupStrings.GetString(2039270356), BindingFlags.GetProperty, null, Instance(), null);
    }

    public void IsActive(bool value)
    {
        Instance().GetType().InvokeMember(LookupStrings.GetString(2039270356), BindingFlags.SetProperty, null, Instance(), new object[1] { value });
    }

}

/// <summary>
/// Adds no members beyond ProxyRoot, only a public parameterless constructor.
/// </summary>
public sealed class DefaultMirror : ComWorksheetBase
{
    public DefaultMirror()
    {
    }
}

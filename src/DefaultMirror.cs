/// <summary>
/// Adds no members beyond ComWorksheetBase, only a public parameterless constructor.
/// </summary>
public sealed class DefaultMirror : ComWorksheetBase
{
    public DefaultMirror()
    {
    }
}

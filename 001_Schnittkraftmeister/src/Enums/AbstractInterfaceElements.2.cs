namespace Schnittkraftmeister.Enums
{
    /// <summary>
    /// Base type for the per-screen element sets. It lets IScreenController constrain its type
    /// parameter so that each controller only accepts elements of its own screen.
    /// </summary>
    public abstract partial class AbstractInterfaceElements
    {
    }
}

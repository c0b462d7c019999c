namespace Schnittkraftmeister.Enums
{
    /// <summary>
    /// Used as a base for constant-holding types that must not be instantiated directly.
    /// Base type for the per-screen element sets. It lets IScreenController constrain its type
    /// parameter so that each controller only accepts elements of its own screen.
    /// </summary>
    public abstract class AbstractInterfaceElements
    {
        // Enforces abstract class semantic (no instantiations)
        protected AbstractInterfaceElements()
        {
        }
    }
}

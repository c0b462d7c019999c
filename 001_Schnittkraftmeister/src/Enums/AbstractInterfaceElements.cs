namespace Schnittkraftmeister.Enums
{
    /// <summary>
    /// Used as a base for constant-holding types that must not be instantiated directly.
    /// </summary>
    public abstract partial class AbstractInterfaceElements
    {
        // Enforces abstract class semantic (no instantiations)
        protected AbstractInterfaceElements()
        {
        }
    }
}

namespace Schnittkraftmeister.Enums
{
    /// <summary>
    /// This enumeration is used to distinguish between examples for tension forces (e.g. truss, suspended ropes),
    /// shear forces (e.g. beam), and bending moments (e.g. beam).
    /// </summary>
    public enum ExampleTypes
    {
        /// <summary>
        /// The first member is the zero value, so an unset field of this type reads as
        /// TensionForces.
        /// </summary>
        TensionForces, ShearForces, BendingMoments
    }
}

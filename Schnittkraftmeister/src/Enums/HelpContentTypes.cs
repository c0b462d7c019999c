namespace Schnittkraftmeister.Enums
{
    /// <summary>
    /// This class is used to know what type of content to display on the help screen.
    /// Current options include a rules help page and two types of short "help example" contents:
    /// content explaining beam load examples and content explaining internal forces.
    /// </summary>
    public enum HelpContentTypes
    {
        /// <summary>
        /// Rules is the zero value, so an unset content type shows the rules page.
        /// </summary>
        Rules, InternalForces, ExternalForces
    }
}

/*
 * Difficulty levels; Default is zero, so an unset Difficulties reads Default.
 */
namespace Schnittkraftmeister.Enums
{
    public enum Difficulties
    {
        Default, Beginner
    }
}

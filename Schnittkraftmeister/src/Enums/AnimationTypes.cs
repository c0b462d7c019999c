/*
 * Selects show or hide animation; Show is the zero value.
 */
namespace Schnittkraftmeister.Enums
{
    public enum AnimationTypes
    {
        Show, Hide
    }
}

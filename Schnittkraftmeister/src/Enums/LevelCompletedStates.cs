/*
 * Level outcome; NotCompleted is zero, so unset fields read it.
 */
namespace Schnittkraftmeister.Enums
{
    public enum LevelCompletedStates
    {
        NotCompleted, Completed, CompletedQuickly
    }
}

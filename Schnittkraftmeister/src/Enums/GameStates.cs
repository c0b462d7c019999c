/*
 * Game states; NotStarted is the zero value, so an unset field reads it.
 */
namespace Schnittkraftmeister.Enums
{
    public enum GameStates
    {
        NotStarted, AwaitingInput, ReadyToProceed, GameOver, GameCompleted
    }
}

/*
 * Game screen controller: shared navigation and animation, plus scores navigation.
 */
using Schnittkraftmeister.Enums;

namespace Schnittkraftmeister.Interfaces
{
    public interface IGameScreenController : IScreenController<GameInterfaceElements>
    {
        void NavigateToScores();
    }
}

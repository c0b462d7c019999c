/*
 * Base screen controller, generic over one element family, so AnimateInterfaceElementsAsync
 * accepts only that screen's singletons, such as GameInterfaceElements.Intro.
 */
using System;
using System.Threading.Tasks;
using Schnittkraftmeister.Enums;

namespace Schnittkraftmeister.Interfaces
{
    public interface IScreenController<TInterfaceElements>  where TInterfaceElements : AbstractInterfaceElements
    {
        void NavigateBack();
        Task AnimateInterfaceElementsAsync(TimeSpan animationDuration, AnimationTypes animationType,
                                           params TInterfaceElements[] interfaceElements);
    }
}

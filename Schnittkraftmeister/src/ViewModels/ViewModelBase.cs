using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Schnittkraftmeister.Enums;
using Schnittkraftmeister.Helpers;
using Schnittkraftmeister.Interfaces;

namespace Schnittkraftmeister.ViewModels
{
    /// <summary>
    /// Base of the screens' view models: which interface elements are on screen, whether the user
    /// may interact, and the screen controller that animates the elements.
    /// </summary>
    public abstract class ViewModelBase<TInterfaceElements, TScreenController> : INotifyPropertyChanged
        where TInterfaceElements : AbstractInterfaceElements
        where TScreenController : class, IScreenController<TInterfaceElements>
    {
        /// <summary>
        /// The animation duration shared by all screens.
        /// </summary>
        public static readonly TimeSpan DefaultAnimationDuration = TimeSpan.FromMilliseconds(300);

        /// <summary>
        /// Initializes a new instance of the view model.
        /// </summary>
        /// <param name="skm">The parent Skm-instance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="skm"/> is <see langword="null"/>.</exception>
        protected ViewModelBase(AbstractSkm skm)
        {
            if (skm == null)
            {
                throw new ArgumentNullException("skm");
            }
            Skm = skm;
        }

        protected AbstractSkm Skm { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The elements on screen now. It changes even while no screen controller is set, so a
        /// screen that resumes can put every view at its end state.
        /// </summary>
        public EnumerableList<TInterfaceElements> VisibleInterfaceElements { get; protected set; }

        private bool _userInteractionEnabled = true;
        public bool UserInteractionEnabled
        {
            get { return _userInteractionEnabled; }
            protected set
            {
                if (_userInteractionEnabled != value)
                {
                    _userInteractionEnabled = value;
                    NotifyPropertyChanged("UserInteractionEnabled");
                }
            }
        }

        /// <summary>
        /// The screen showing this view model; a screen sets itself when it resumes and clears
        /// itself when it pauses.
        /// </summary>
        public TScreenController ScreenController { get; set; }

        public bool NavigatedHere { get; private set; }

        protected void NavigateTo()
        {
            NavigatedHere = true;
        }

        protected void NavigateFrom()
        {
            NavigatedHere = false;
        }

        public abstract Task NavigateToAsync();

        protected abstract Task NavigateFromAsync();

        public virtual async Task BackButton_Tapped()
        {
            await NavigateFromAsync();
            if (ScreenController != null) ScreenController.NavigateBack();
        }

        protected Task ShowInterfaceElementsAsync(TimeSpan duration, params TInterfaceElements[] elements)
        {
            foreach (var element in elements)
            {
                if (!VisibleInterfaceElements.Contains(element))
                {
                    VisibleInterfaceElements.Add(element);
                }
            }
            return AnimateInterfaceElementsAsync(duration, AnimationTypes.Show, elements);
        }

        protected Task HideInterfaceElementsAsync(TimeSpan duration, params TInterfaceElements[] elements)
        {
            foreach (var element in elements)
            {
                VisibleInterfaceElements.Remove(element);
            }
            return AnimateInterfaceElementsAsync(duration, AnimationTypes.Hide, elements);
        }

        /// <summary>
        /// Without a screen controller only the list of visible elements changes.
        /// </summary>
        private Task AnimateInterfaceElementsAsync(TimeSpan duration, AnimationTypes animationType, TInterfaceElements[] elements)
        {
            return ScreenController != null
                ? ScreenController.AnimateInterfaceElementsAsync(duration, animationType, elements)
                : Task.FromResult(true);
        }
    }
}

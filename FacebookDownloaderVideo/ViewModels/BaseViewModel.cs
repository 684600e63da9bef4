/*
 * Base for the view models. SetValue raises PropertyChanged only when a value actually changes,
 * and the base class also carries the loading and loaded flags. The generic subclass adds a model
 * object passed in through its constructor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region Attributes

        private bool isLoaded;
        private bool isLoading;

        #endregion Attributes

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsLoaded { get => isLoaded; set => SetValue(ref isLoaded, value); }

        public bool IsLoading { get => isLoading; set => SetValue(ref isLoading, value); }

        #endregion Properties

        #region Methods

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The property name comes from CallerMemberName. When the new value equals the old one,
        /// the field is left alone and no event is raised. Setters that call other methods after
        /// SetValue still run those methods either way.
        /// </summary>
        protected void SetValue<T>(ref T backingField, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingField, value))
            {
                return;
            }
            backingField = value;
            OnPropertyChanged(propertyName);
        }

        #endregion Methods
    }

    /// <summary>
    /// Model has a protected setter. Reload replaces Model without raising PropertyChanged, so
    /// bindings to Model do not see the new object.
    /// </summary>
    public class BaseViewModel<T> : BaseViewModel
    {
        public BaseViewModel(T model)
        {
            Model = model;
        }

        public T Model { get; protected set; }

        public virtual void Reload(T model)
        {
            Model = model;
        }
    }
}

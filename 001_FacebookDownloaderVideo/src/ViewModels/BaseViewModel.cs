using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace FacebookDownloaderVideo.ViewModels
{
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

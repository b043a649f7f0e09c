/*
 * Base for view models: it keeps the Unity container they are built from and raises
 * PropertyChanged through SetProperty.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Unity;

namespace SoundInstaller.Infrastructure
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        protected readonly IUnityContainer Container;

        public ViewModelBase(IUnityContainer container)
        {
            Container = container;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assigns and raises PropertyChanged on every call, even when the value is unchanged; the
        /// name defaults to the calling property's name.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Runs when the view has loaded; ViewModelBinder calls it with the view.
        /// </summary>
        public virtual void OnLoaded(object view)
        {
        }
    }
}

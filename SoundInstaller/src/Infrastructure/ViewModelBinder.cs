using System;
using System.ComponentModel;
using System.Windows;
using Unity;

namespace SoundInstaller.Infrastructure
{
    /// <summary>
    /// Joins a view to its view model: ViewModelBinder.ViewModel="{x:Type …}" on the view sets its
    /// DataContext to that view model, resolved from the App's container, and calls the view
    /// model's OnLoaded(view) on the view's Loaded event.
    /// </summary>
    public static class ViewModelBinder
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.RegisterAttached(
            "ViewModel", typeof(Type), typeof(ViewModelBinder), new PropertyMetadata(null, OnViewModelChanged));

        public static Type GetViewModel(DependencyObject view)
        {
            return (Type)view.GetValue(ViewModelProperty);
        }

        public static void SetViewModel(DependencyObject view, Type value)
        {
            view.SetValue(ViewModelProperty, value);
        }

        private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(d))
            {
                return;
            }
            var view = (FrameworkElement)d;
            var viewModel = (ViewModelBase)((App)Application.Current).Container.Resolve((Type)e.NewValue);
            view.DataContext = viewModel;
            view.Loaded += (sender, args) => viewModel.OnLoaded(view);
        }
    }
}

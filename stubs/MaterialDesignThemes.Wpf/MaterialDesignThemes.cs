// Stand-in for the MaterialDesignThemes.Wpf library, which no registry here serves: the members
// that SoundInstaller calls, written from its callers. Icons are drawn blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    /// <summary>A content control that frames its content.</summary>
    public class Card : ContentControl
    {
    }

    /// <summary>
    /// Holds only the kinds named here, while the library's PackIconKind has far more, so XAML that
    /// names any other kind fails to load against this stub.
    /// </summary>
    public enum PackIconKind
    {
        Check, CheckCircle, CloseCircle, Delete, Download, Folder, Heart, Install, Magnify,
        Recovery, ShareVariant, Undo, UpdateCloudOutline, VolumeHigh,
    }

    /// <summary>An icon of the given kind; missing art is a blank placeholder.</summary>
    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(PackIconKind), typeof(PackIcon));

        public PackIcon()
        {
            Width = 16;
            Height = 16;
        }

        public PackIconKind Kind
        {
            get { return (PackIconKind)GetValue(KindProperty); }
            set { SetValue(KindProperty, value); }
        }

        /// <summary>Blank, but hit-testable, so mouse handlers on an icon still fire.</summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }
    }

    /// <summary>
    /// Shows a dialog over its content. Show finds the loaded host by Identifier;
    /// CloseDialogCommand, raised inside the dialog, closes it and completes Show's task.
    /// </summary>
    public class DialogHost : ContentControl
    {
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand();

        public static readonly DependencyProperty IdentifierProperty =
            DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost));

        private static readonly List<DialogHost> LoadedHosts = new List<DialogHost>();

        private TaskCompletionSource<object> openDialog;

        public DialogHost()
        {
            // A bare grey overlay and a white box; the library's DialogHost draws its dialog from
            // its own themed template instead.
            Template = (ControlTemplate)XamlReader.Parse(
                "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' TargetType='ContentControl'>" +
                "<Grid><ContentPresenter />" +
                "<Grid Name='PART_Overlay' Background='#80000000' Visibility='Collapsed'>" +
                "<Border Background='White' Padding='16' HorizontalAlignment='Center' VerticalAlignment='Center'>" +
                "<ContentControl Name='PART_Dialog' /></Border></Grid></Grid></ControlTemplate>");
            Loaded += (s, e) => LoadedHosts.Add(this);
            Unloaded += (s, e) => LoadedHosts.Remove(this);
            CommandBindings.Add(new CommandBinding(CloseDialogCommand,
                (s, e) => Close(e.Parameter), (s, e) => e.CanExecute = openDialog != null));
        }

        public object Identifier
        {
            get { return GetValue(IdentifierProperty); }
            set { SetValue(IdentifierProperty, value); }
        }

        public static Task<object> Show(object content, object dialogIdentifier)
        {
            DialogHost host = LoadedHosts.FirstOrDefault(h => Equals(h.Identifier, dialogIdentifier));
            if (host == null)
            {
                throw new InvalidOperationException("No loaded DialogHost has the Identifier " + dialogIdentifier + ".");
            }
            if (host.openDialog != null)
            {
                throw new InvalidOperationException("DialogHost " + dialogIdentifier + " is already open.");
            }
            host.openDialog = new TaskCompletionSource<object>();
            host.ApplyTemplate();
            ((ContentControl)host.GetTemplateChild("PART_Dialog")).Content = content;
            ((UIElement)host.GetTemplateChild("PART_Overlay")).Visibility = Visibility.Visible;
            return host.openDialog.Task;
        }

        private void Close(object result)
        {
            ((UIElement)GetTemplateChild("PART_Overlay")).Visibility = Visibility.Collapsed;
            ((ContentControl)GetTemplateChild("PART_Dialog")).Content = null;
            TaskCompletionSource<object> closed = openDialog;
            openDialog = null;
            closed.SetResult(result);
        }
    }
}

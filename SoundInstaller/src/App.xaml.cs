using SoundInstaller.Views.Starting;
using System.Windows;
using Unity;

namespace SoundInstaller
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The one container; the views' view models are resolved from it.
        /// </summary>
        public IUnityContainer Container { get; } = new UnityContainer();

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            new StartingWindow().Show();
        }
    }
}

/*
 * Drives the visible update flow. The constructor fetches remote version data through an
 * AutoUpdateResolve. Only if the remote version is newer than the file version of
 * SoundInstaller.exe does it switch to the downloading view, remove any old archive and start an
 * asynchronous download. Progress events refresh the size, speed and progress bar. The completion
 * handler accepts the archive only when it arrived without error and its MD5 matches the remote
 * value; it then extracts and deletes it, relaunches SoundInstaller.exe and shuts down. On
 * failure, a button repeats the fetch and the download.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Controls;
using SoundInstaller.MessageBoxM;

namespace SoundInstall.AutoUpdater
{
    /// <summary>
    /// UpdateDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateDialog : UserControl
    {
        /// <summary>
        /// 监控Downloading
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// A single resolver is shared by the constructor, the retry button and the completion
        /// handler, so the URL, MD5 and save path read at completion come from the latest fetch.
        /// </summary>
        private AutoUpdateResolve ar = new AutoUpdateResolve();

        //App版本
        Version AppVersion = new Version(FileVersionInfo.GetVersionInfo("SoundInstaller.exe")?.FileVersion);

        /// <summary>
        /// 入口函数
        /// </summary>
        public UpdateDialog()
        {
            InitializeComponent();
            // If the ping failed, the fetch does nothing and AppLatesVer is still null, which does
            // not compare as greater, so the else branch shuts the app down.
            ar.GetRemoteVersionInfo();
            if (ar.AppLatesVer > AppVersion)
            {
                DownloadUI_Content();
                // Any archive left from an earlier run is removed before downloading to the same
                // path.
                ar.DeleteFile(ar.FileSavePath);
                DownloadFile(ar.UpdateUrl, ar.FileSavePath);
            }
            else
            {
                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// The download is queued on the dispatcher, so it starts only after the current UI work,
        /// such as the constructor, has finished.
        /// </summary>
        private void DownloadFile(string updateUrl, string fileSavePath)
        { 
            WebClient wc = new WebClient();


            //开始获取文件
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                // Restarting here makes the speed figure measure from the start of this attempt,
                // including on retries.
                stopwatch.Restart();
                wc.DownloadFileAsync(new Uri(updateUrl), fileSavePath);
                // WebClient raises its events through the UI thread's synchronization context.
                // They therefore queue behind this delegate, so handlers attached after the call
                // still receive them and can touch controls directly.
                wc.DownloadProgressChanged += Client_DownloadProgressChanged;
                wc.DownloadFileCompleted += Client_DownloadFileCompleted;
            }));
        }

        //下载文档
        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            long totalBytes = e.TotalBytesToReceive;
            long currentBytes = e.BytesReceived;
            // Sizes below 10000 KB show in KB, others in whole MB. For example, 5,242,880 bytes
            // gives 5120KB, while 20,971,520 bytes gives 20480 KB, which switches to 20MB.
            if ((totalBytes / 1024) < 10000)
            {
                TB_SizeInfo.Text = string.Format("{0}KB / {1}KB", currentBytes / 1024, totalBytes / 1024);
            }
            else
            {
                TB_SizeInfo.Text = string.Format("{0}MB / {1}MB", currentBytes / 1024 / 1024, totalBytes / 1024 / 1024);
            }
            //显示下载速度
            TB_UpdateSpeed.Text = (Convert.ToDouble(e.BytesReceived) / 1024 / this.stopwatch.Elapsed.TotalSeconds).ToString("0.0") + " kb/s";
            //更新状态进度条的值
            UpdateProgressBar.Value = (Convert.ToDouble(currentBytes) / Convert.ToDouble(totalBytes)) * 100;
        }

        /// <summary>
        /// This is async void so it can await the pause before relaunching. The sender is the
        /// WebClient from DownloadFile, and it is disposed first on every path.
        /// </summary>
        private async void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            // The && short-circuits, so a failed or cancelled download never has its file hashed.
            if (e.Error == null && ar.GetFileMd5(ar.FileSavePath) == ar.RemoteFileDownloadMd5)
            {
                // The success view appears before extraction. A false result from
                // ZipUtils.Decompression replaces it with the failed view and leaves the archive
                // on disk.
                DownloadSuccessUI_Content();
                // 解压下载文件
                if (!ZipUtils.Decompression(ar.FileSavePath, ar.UnZipPath, true))
                {
                    DownloadFailedUI_Content();
                    return;
                }
                ar.DeleteFile(ar.FileSavePath);
                // A one-second pause comes before starting SoundInstaller.exe from the working
                // directory and shutting this updater down.
                await Task.Delay(1000);
                Process.Start("SoundInstaller.exe");
                Application.Current.Shutdown();
            }
            else
            {
                DownloadFailedUI_Content();
            }
        }

        /// <summary>
        /// 更新失败后，点击"重试" 弹出下载
        /// </summary>
        private void Btn_ResultOK_Click(object sender, RoutedEventArgs e)
        {
            // Re-fetching lets a retry use the current URL and MD5. Because the fetch leaves
            // fields alone when the ping fails, a URL from an earlier fetch still passes this
            // check.
            ar.GetRemoteVersionInfo();
            if (!string.IsNullOrEmpty(ar.UpdateUrl))
            {
                DownloadUI_Content();
                ar.DeleteFile(ar.FileSavePath);
                DownloadFile(ar.UpdateUrl, ar.FileSavePath);
            }
            else
            {
                // Reached only when no fetch has ever set UpdateUrl.
                MessageboxMaster.Show("获取版本信息失败，请检查网络连接！", "提示");
                ar.DeleteFile(ar.FileSavePath);
                Application.Current.Shutdown();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 正在下载时的界面
        /// </summary>
        public void DownloadUI_Content()
        {
            // Shows the progress bar, size, speed and the three update text lines from the last
            // fetch. Hides StatuspBar and the retry button, so no second download can be started
            // mid-transfer.
            this.TB_UpdateDownload_TB.Text = "正在下载更新文件，请稍后....";
            TB_UpdateDownload_TB.Margin = new Thickness(23, 0, -4, 0);
            TB_UpdateDownload_TB.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5458AF"));
            TB_UpdateDownload_TB.Visibility = System.Windows.Visibility.Visible;//显示下载状态（正在下载...）
            UpdateProgressBar.Visibility = System.Windows.Visibility.Visible;//下载进度条显示
            StatuspBar.Visibility = System.Windows.Visibility.Hidden; //下载状态条隐藏
            TB_SizeInfo.Visibility = System.Windows.Visibility.Visible; //下载进度条上显示下载文件大小
            TB_UpdateSpeed.Visibility = System.Windows.Visibility.Visible; //下载速度显示

            //实际消息显示
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Visible;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo1.Text = ar.AppUpdateInfo1;
            TB_UpdateInfo1.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo2.Text = ar.AppUpdateInfo2;
            TB_UpdateInfo2.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo3.Text = ar.AppUpdateInfo3;
            TB_UpdateInfo3.Visibility = System.Windows.Visibility.Visible;
            //取消确认按钮显示
            Btn_ResultOK.Visibility = System.Windows.Visibility.Hidden;

        }

        /// <summary>
        /// 下载完毕时界面
        /// </summary>
        public void DownloadSuccessUI_Content()
        {
            // Hides the update text lines and shows Btn_ResultOK. The completion handler shuts the
            // app down shortly afterwards, so this view is normally visible only during extraction
            // and the one-second pause.
            this.TB_UpdateDownload_TB.Text = "更新完成，请重新启动软件！";
            TB_UpdateDownload_TB.Margin = new Thickness(27, 0, 1, 0);
            TB_UpdateDownload_TB.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5458AF"));

          //实际消息显示
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo1.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo2.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo3.Visibility = System.Windows.Visibility.Hidden;
            //确认按钮显示
            Btn_ResultOK.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// 下载失败时界面
        /// </summary>
        public void DownloadFailedUI_Content()
        {
            // Unlike the downloading view, this leaves the progress bar, size and speed as they
            // were. It shows StatuspBar and Btn_ResultOK, whose click handler restarts the fetch
            // and the download.
            this.TB_UpdateDownload_TB.Foreground = Brushes.Red;
            this.TB_UpdateDownload_TB.Text = "更新失败，请重试！";
            TB_UpdateDownload_TB.Margin = new Thickness(25, 0, -4, 0);
            StatuspBar.Visibility = System.Windows.Visibility.Visible; //下载状态条显示

            //实际消息显示
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo1.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo2.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo3.Visibility = System.Windows.Visibility.Hidden;
            //确认按钮显示
            Btn_ResultOK.Visibility = System.Windows.Visibility.Visible;

        }
    }
}

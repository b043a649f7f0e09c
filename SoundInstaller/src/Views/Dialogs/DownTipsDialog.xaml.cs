/*
 * Shows a tips dialog that either opens a voice module download page or downloads a region patch
 * DLL in place, checks it against an expected MD5, installs it and records its version. On Loaded,
 * ConfigureKeys.EnableInstallStatusPublic picks one of three layouts. In the "UpdatePatch" state
 * the button fills the URL, save path, expected hash and patch file name for
 * ConfigureKeys.AppCardBtnRegion, switches to the progress layout, then starts a WebClient
 * download. Progress and completion handlers update the dialog, and completion installs the DLL,
 * reads its version in a separate AppDomain and clears the Temp folder. The three string fields
 * and the stopwatch are shared across these steps, so the URL setup must run before DownloadFile.
 */
using Refit;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Microsoft.Win32;
using Newtonsoft.Json;
using System.IO;
using SoundInstaller.Constants;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Security.Cryptography;
using SoundInstaller.ViewModels.SoundResDll;
using SoundInstaller.MessageBoxM;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using MaterialDesignThemes.Wpf;

namespace SoundInstaller.Views.Dialogs
{
    /// <summary>
    /// DownTipsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DownTipsDialog : UserControl
    {
        /// <summary>
        /// Measures elapsed download time for the speed text; it is started in DownloadFile and is
        /// not stopped or reset anywhere here, so a second download in the same dialog would count
        /// time from the first start.
        /// </summary>
        Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Set only by GetDownloadUrl_Md5_FileSavePath for the five region codes it checks; for any
        /// other region it keeps this initial value.
        /// </summary>
        string UpdateUrl = "";
        /// <summary>
        /// Relative default path, used only when no region branch matched; a region branch replaces
        /// it with a file under SoftPath\Temp.
        /// </summary>
        string FileSavePath = "a.zip";
        /// <summary>
        /// Expected hash that the completion handler compares with GetFileMd5 of the downloaded
        /// file.
        /// </summary>
        string RemoteFileDownloadMd5 = "";

        public DownTipsDialog()
        {
            InitializeComponent();
          
        }

        /// <summary>
        /// Starts the download of updateUrl into fileSavePath and returns at once; the result
        /// arrives later in wc_DownloadFileCompleted.
        /// </summary>
        private void DownloadFile(string updateUrl, string fileSavePath)
        {
            WebClient wc = new WebClient();
            // The start is queued on this control's dispatcher, so the download begins on the UI
            // thread; WebClient raises its async events on the context captured at start, which
            // lets both handlers write to controls directly.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate ()
            {
                // Started before the request so the first progress event already has elapsed time
                // to divide by.
                stopwatch.Start();
                wc.DownloadFileAsync(new Uri(updateUrl), fileSavePath);
                // Both handlers are attached inside the same dispatcher callback that starts the
                // download, so the events WebClient posts back to this thread run only after they
                // are attached.
                wc.DownloadProgressChanged += wc_DownloadProgressChanged;
                wc.DownloadFileCompleted += wc_DownloadFileCompleted;
            }));
        }


        /// <summary>
        /// Runs for each progress report and rewrites the size, speed and progress bar values from
        /// scratch each time.
        /// </summary>
        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)//下载进度发生改变
        {

            long totalBytesToReceive = e.TotalBytesToReceive;
            long bytesReceived = e.BytesReceived;
            // Switches units at 10000 KB; e.g. 5,000,000 bytes is 4882 KB and shows as KB, while
            // 20,000,000 bytes is 19531 KB and shows as 19MB, because integer division drops the
            // fraction.
            if (totalBytesToReceive / 1024 < 10000)
            {
                TB_SizeInfo.Text = string.Format("{0}KB / {1}KB", bytesReceived / 1024, totalBytesToReceive / 1024);
            }
            else
            {
                TB_SizeInfo.Text = string.Format("{0}MB / {1}MB", bytesReceived / 1024 / 1024, totalBytesToReceive / 1024 / 1024);
            }
            // Average speed since the stopwatch started, not the current rate; e.g. 2,048,000
            // bytes after 4 seconds gives 2000 KB / 4 s = "500.0 kb/s".
            TB_UpdateSpeed.Text = (Convert.ToDouble(e.BytesReceived) / 1024 / stopwatch.Elapsed.TotalSeconds).ToString("0.0") + " kb/s";
            // Percent on a 0 to 100 scale; e.g. 1,000,000 of 4,000,000 bytes sets the bar to 25.
            UpdateProgressBar.Value = Convert.ToDouble(bytesReceived) / Convert.ToDouble(totalBytesToReceive) * 100;  // 根据已接收到的字节数和需接收字节数计算进度
        }

        /// <summary>
        /// Both outcomes end by showing Btn_ResultOK and removing the Temp folder, including the
        /// downloaded file. DeleteFile comes last in the condition, so the installed DLL is only
        /// removed after the download and hash checks have passed.
        /// </summary>
        private void wc_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
          
            // Success needs all four checks: no error, not cancelled, the file on disk, and a hash
            // match. GetFileMd5 returns uppercase hex, so RemoteFileDownloadMd5 must be uppercase
            // hex too, or a correct file is reported as failed.
            // File.Copy without overwrite throws if the target exists, so the old patch is then
            // removed; if that delete fails, the failure layout is shown.
            if (e.Error == null && !e.Cancelled && File.Exists(FileSavePath) && GetFileMd5(FileSavePath) == RemoteFileDownloadMd5
                && DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\" + ConfigureKeys.WadClientPatchFileName))
            {
                // Puts the downloaded file into SoundRes under the DLL name that
                // GetDownloadUrl_Md5_FileSavePath stored in ConfigureKeys.WadClientPatchFileName.
                File.Copy(FileSavePath, ConfigureKeys.SoftPath + @"SoundRes\" + ConfigureKeys.WadClientPatchFileName);

                
                
                // A fresh AppDomain is used because an assembly cannot be unloaded by itself, only
                // together with its domain; anything ProxyObject loads there is discarded by the
                // Unload call below.
                AppDomain CrossAppDomain = AppDomain.CreateDomain("SoundInstaller");
                // SoundInstaller.exe is given as a relative path, and the result is cast to
                // ProxyObject, so the type named in the string must be that class.
                ProxyObject proxy = (ProxyObject)CrossAppDomain.CreateInstanceFromAndUnwrap("SoundInstaller.exe", "SoundInstaller.ViewModels.SoundResDll.ProxyObject");
               
                // Must run before wadVersionStr is read on the next lines, since the version is
                // read back from the proxy after this call.
                proxy.GetDllInfoImport(ConfigureKeys.SoftPath + @"SoundRes\" + ConfigureKeys.WadClientPatchFileName);

                ConfigXmlHelper configXmlHelper = new ConfigXmlHelper();
                // Stores the version read from the new DLL under the current region, so the saved
                // patch version matches what was just installed.
                configXmlHelper.SetWadPatchVer(ConfigureKeys.AppCardBtnRegion, proxy.wadVersionStr);
                

                // The proxy reference is dropped before the domain that hosts the object is
                // unloaded.
                proxy = null;
                AppDomain.Unload(CrossAppDomain);
               
                // Success layout: the status text changes to purple with a wider left margin, and
                // the update info lines are hidden.
                TB_UpdateDownload_TB.Text = "补丁更新完成，请重新安装语音！";
                TB_UpdateDownload_TB.Margin = new Thickness(27, 0, 1, 0);
                TB_UpdateDownload_TB.Foreground = new SolidColorBrush((Color)(System.Windows.Media.ColorConverter.ConvertFromString("#5458AF")));
               
                TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
                TB_UpdateInfo1.Visibility = System.Windows.Visibility.Hidden;
                TB_UpdateInfo2.Visibility = System.Windows.Visibility.Hidden;
                TB_UpdateInfo3.Visibility = System.Windows.Visibility.Hidden;
                Btn_ResultOK.Visibility = System.Windows.Visibility.Visible;

                // false deletes Temp without recreating it, so the downloaded copy does not stay
                // behind after it has been installed.
                InitialDirectory(false);

            }
            else
            {
                // Failure layout for any failed check, including a hash mismatch or a failed
                // delete; only this branch shows StatuspBar.
                TB_UpdateDownload_TB.Foreground = System.Windows.Media.Brushes.Red;
                TB_UpdateDownload_TB.Text = "补丁更新失败，请重试！";
                TB_UpdateDownload_TB.Margin = new Thickness(23, 0, -4, 0);
                StatuspBar.Visibility = Visibility.Visible;
               
                TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
                TB_UpdateInfo1.Visibility = System.Windows.Visibility.Hidden;
                TB_UpdateInfo2.Visibility = System.Windows.Visibility.Hidden;
                TB_UpdateInfo3.Visibility = System.Windows.Visibility.Hidden;
                Btn_ResultOK.Visibility = System.Windows.Visibility.Visible;
                InitialDirectory(false);
            }
        }

        /// <summary>
        /// One static hash instance is reused for every call; here GetFileMd5 is only reached from
        /// the completion handler on the UI thread.
        /// </summary>
        private static readonly MD5 Md5Algorithm = MD5.Create();

        /// <summary>
        /// 计算文件的MD5
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>返回文件MD5值</returns>
        private  string GetFileMd5(string filePath)
        {
           
            // Opened read-only with FileShare.Read, so other readers of the file are not blocked
            // while it is hashed.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Produces 32 uppercase hex characters with the dashes removed.
                return BitConverter.ToString(Md5Algorithm.ComputeHash(fileStream)).Replace("-", string.Empty);
               
            }
        }
		
		/// <summary>
		/// A missing file is a no-op. A failure shows a message and gives false.
		/// </summary>
		public bool DeleteFile(string FilePath)
        {
            // Any exception from the existence check or the delete lands in the catch, so callers
            // only see true or false.
            try
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
                return true;
            }
            catch (Exception)
            {
                MessageboxMaster.Show("删除文件出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！");
                return false;
            }
        }


        /// <summary>
        /// Works on SoftPath + "Temp", e.g. "C:\App\" gives "C:\App\Temp", so SoftPath must end
        /// with a separator. It deletes the folder recursively if present, then recreates it only
        /// when iscreatedir is true, leaving either an empty folder or none.
        /// </summary>
        public void InitialDirectory(bool iscreatedir)
        {
            if (Directory.Exists(ConfigureKeys.SoftPath + @"Temp"))
            {

                DirectoryInfo d = new DirectoryInfo(ConfigureKeys.SoftPath + @"Temp");
                d.Delete(true);

                if(iscreatedir)
                    Directory.CreateDirectory(ConfigureKeys.SoftPath + @"Temp");

            }
            else
            {
                if (iscreatedir)
                    Directory.CreateDirectory(ConfigureKeys.SoftPath + @"Temp");

            }
        }

        /// <summary>
        /// Must run before DownloadFile: it empties Temp, then sets the URL, local path, expected
        /// hash and target DLL name for the region. Besides the instance fields, it changes the
        /// shared ConfigureKeys.WadClientPatchFileName, which the completion handler reads.
        /// </summary>
        public void GetDownloadUrl_Md5_FileSavePath()
        {
          
            InitialDirectory(true);

            
            // The region checks are separate ifs on exact codes, so at most one branch matches; an
            // unknown code leaves every value unchanged.
            if (ConfigureKeys.AppCardBtnRegion == "ja_JP")
            {
                UpdateUrl = ConfigureKeys.JPWadPatchUrl;
                FileSavePath = ConfigureKeys.SoftPath + @"Temp\Sound_ja_JP_Patch.patchja";
                RemoteFileDownloadMd5 = ConfigureKeys.JPWadPatchMd5;
                ConfigureKeys.WadClientPatchFileName = "Sound_ja_JP_Patch.dll";
            }
            if (ConfigureKeys.AppCardBtnRegion == "ko_KR")
            {
                UpdateUrl = ConfigureKeys.KRWadPatchUrl;
                FileSavePath = ConfigureKeys.SoftPath + @"Temp\Sound_ko_KR_Patch.patchko";
                RemoteFileDownloadMd5 = ConfigureKeys.KRWadPatchMd5;
                ConfigureKeys.WadClientPatchFileName = "Sound_ko_KR_Patch.dll";
            }
            if (ConfigureKeys.AppCardBtnRegion == "ru_RU")
            {
                UpdateUrl = ConfigureKeys.RUWadPatchUrl;
                FileSavePath = ConfigureKeys.SoftPath + @"Temp\Sound_ru_RU_Patch.patchru";
                RemoteFileDownloadMd5 = ConfigureKeys.RUWadPatchMd5;
                ConfigureKeys.WadClientPatchFileName = "Sound_ru_RU_Patch.dll";
            }
            if (ConfigureKeys.AppCardBtnRegion == "fr_FR")
            {
                UpdateUrl = ConfigureKeys.FRWadPatchUrl;
                FileSavePath = ConfigureKeys.SoftPath + @"Temp\Sound_fr_FR_Patch.patchfr";
                RemoteFileDownloadMd5 = ConfigureKeys.FRWadPatchMd5;
                ConfigureKeys.WadClientPatchFileName = "Sound_fr_FR_Patch.dll";
            }
            if (ConfigureKeys.AppCardBtnRegion == "el_GR")
            {
                UpdateUrl = ConfigureKeys.GRWadPatchUrl;
                FileSavePath = ConfigureKeys.SoftPath + @"Temp\Sound_el_GR_Patch.patchel";
                RemoteFileDownloadMd5 = ConfigureKeys.GRWadPatchMd5;
                ConfigureKeys.WadClientPatchFileName = "Sound_el_GR_Patch.dll";
            }
           
        }

        /// <summary>
        /// A patch is downloaded here; a missing or outdated module is downloaded by hand from the
        /// card's module address.
        /// </summary>
        private void Btn_UpdateDownload_Click(object sender, RoutedEventArgs e)
        {
            // The in-app patch path returns early so it never falls through to the page-opening
            // branches below.
            if (ConfigureKeys.EnableInstallStatusPublic == "UpdatePatch")
            {
                // Order matters: the setup fills the fields that the layout switch and
                // DownloadFile then use.
                GetDownloadUrl_Md5_FileSavePath();
                UpdatePatchDownloadUI_Content();
                // Btn_UpdateDownload_SP is hidden by the layout switch just before this, so the
                // button cannot start a second download while this one runs.
                DownloadFile(UpdateUrl, FileSavePath);
                return;
            }
            // The other states only open the region's download address with Process.Start, which
            // on .NET Framework hands a URL to the shell's default handler; an unknown region does
            // nothing.
            if (ConfigureKeys.AppCardBtnRegion == "ja_JP")
            {
                Process.Start(ConfigureKeys.JPWadDownloadUrl);
            }
            if (ConfigureKeys.AppCardBtnRegion == "ko_KR")
            {
                Process.Start(ConfigureKeys.KRWadDownloadUrl);
            }
            if (ConfigureKeys.AppCardBtnRegion == "ru_RU")
            {
                Process.Start(ConfigureKeys.RUWadDownloadUrl);
            }
            if (ConfigureKeys.AppCardBtnRegion == "fr_FR")
            {
                Process.Start(ConfigureKeys.FRWadDownloadUrl);
            }
            if (ConfigureKeys.AppCardBtnRegion == "el_GR")
            {
                Process.Start(ConfigureKeys.GRWadDownloadUrl);
            }
        }

        /// <summary>
        /// Picks the layout from the install status when the dialog loads; any other status keeps
        /// the layout defined in the XAML.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(ConfigureKeys.EnableInstallStatusPublic == "UnDownload")
            {
                Download_Content();
            }
            if (ConfigureKeys.EnableInstallStatusPublic == "Update")
            {
                Update_Content();
            }
            if (ConfigureKeys.EnableInstallStatusPublic == "UpdatePatch")
            {
                UpdatePatch_Content();
            }
        }

        /// <summary>
        /// Layout for a module that has not been imported: the prompt text and update button are
        /// shown, and all download progress parts are hidden.
        /// </summary>
        public void Download_Content()
        {
            TB_UpdateDownload_TB.Text = "您尚未导入语音模块！";
            TB_UpdateDownload_TB.Margin = new Thickness(23, 0, -4, 0);
            TB_UpdateDownload_TB.Foreground = new SolidColorBrush((Color)(System.Windows.Media.ColorConverter.ConvertFromString("#5458AF")));
            TB_UpdateDownload_TB.Visibility = System.Windows.Visibility.Visible;
            Btn_UpdateDownload.Content = "下载语音模块";
            Btn_UpdateDownload.ToolTip = "点击进入下载语音模块";
            Btn_UpdateDownload_SP.Visibility = System.Windows.Visibility.Visible;
            TB_Tips.Visibility = System.Windows.Visibility.Visible;
            Btn_OK.Visibility = System.Windows.Visibility.Visible;
            UpdateProgressBar.Visibility = System.Windows.Visibility.Hidden;
            StatuspBar.Visibility = System.Windows.Visibility.Hidden;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateSpeed.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo1.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo2.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo3.Visibility = System.Windows.Visibility.Hidden;
            Btn_ResultOK.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Same layout as Download_Content with text asking for a newer module; the button still
        /// leads to the browser branch of the click handler.
        /// </summary>
        public void Update_Content()
        {
            TB_UpdateDownload_TB.Text = "发现新版本，请更新语音模块！";
            TB_UpdateDownload_TB.Margin = new Thickness(23, 0, -4, 0);
            TB_UpdateDownload_TB.Foreground = new SolidColorBrush((Color)(System.Windows.Media.ColorConverter.ConvertFromString("#5458AF")));
            TB_UpdateDownload_TB.Visibility = System.Windows.Visibility.Visible;
            Btn_UpdateDownload.Content = "前往下载更新";
            Btn_UpdateDownload.ToolTip = "点击进入下载最新版语音模块";
            Btn_UpdateDownload_SP.Visibility = System.Windows.Visibility.Visible;
            TB_Tips.Visibility = System.Windows.Visibility.Visible;
            Btn_OK.Visibility = System.Windows.Visibility.Visible;
            UpdateProgressBar.Visibility = System.Windows.Visibility.Hidden;
            StatuspBar.Visibility = System.Windows.Visibility.Hidden;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateSpeed.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo1.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo2.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo3.Visibility = System.Windows.Visibility.Hidden;
            Btn_ResultOK.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Same layout with patch wording; in this state the click handler downloads inside the
        /// dialog instead of opening a page.
        /// </summary>
        public void UpdatePatch_Content()
        {
            TB_UpdateDownload_TB.Text = "发现新补丁，请更新补丁文件！";
            TB_UpdateDownload_TB.Margin = new Thickness(23, 0, -4, 0);
            TB_UpdateDownload_TB.Foreground = new SolidColorBrush((Color)(System.Windows.Media.ColorConverter.ConvertFromString("#5458AF")));
            TB_UpdateDownload_TB.Visibility = System.Windows.Visibility.Visible;
            Btn_UpdateDownload.Content = "前往下载补丁";
            Btn_UpdateDownload.ToolTip = "点击进入下载最新补丁文件";
            Btn_UpdateDownload_SP.Visibility = System.Windows.Visibility.Visible;
            TB_Tips.Visibility = System.Windows.Visibility.Visible;
            Btn_OK.Visibility = System.Windows.Visibility.Visible;
            UpdateProgressBar.Visibility = System.Windows.Visibility.Hidden;
            StatuspBar.Visibility = System.Windows.Visibility.Hidden;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateSpeed.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo1.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo2.Visibility = System.Windows.Visibility.Hidden;
            TB_UpdateInfo3.Visibility = System.Windows.Visibility.Hidden;
            Btn_ResultOK.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Progress layout shown during the download: the button panel, tips and OK are hidden, and
        /// the bar, size, speed and three info lines are shown. The info text is taken from
        /// ConfigureKeys.
        /// </summary>
        public void UpdatePatchDownloadUI_Content()
        {
            TB_UpdateDownload_TB.Text = "正在更新补丁文件，请稍后....";
            TB_UpdateDownload_TB.Margin = new Thickness(23, 0, -4, 0);
            TB_UpdateDownload_TB.Foreground = new SolidColorBrush((Color)(System.Windows.Media.ColorConverter.ConvertFromString("#5458AF")));
            TB_UpdateDownload_TB.Visibility = System.Windows.Visibility.Visible;
            Btn_UpdateDownload_SP.Visibility = System.Windows.Visibility.Hidden;
            TB_Tips.Visibility = System.Windows.Visibility.Hidden;
            Btn_OK.Visibility = System.Windows.Visibility.Hidden;
            UpdateProgressBar.Visibility = System.Windows.Visibility.Visible;
            StatuspBar.Visibility = System.Windows.Visibility.Hidden;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateSpeed.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Visible;
            TB_SizeInfo.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo1.Text = ConfigureKeys.PatchUpdateInfo1;
            TB_UpdateInfo1.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo2.Text = ConfigureKeys.PatchUpdateInfo2;
            TB_UpdateInfo2.Visibility = System.Windows.Visibility.Visible;
            TB_UpdateInfo3.Text = ConfigureKeys.PatchUpdateInfo3;
            TB_UpdateInfo3.Visibility = System.Windows.Visibility.Visible;
            Btn_ResultOK.Visibility = System.Windows.Visibility.Hidden;
        }

    }
}

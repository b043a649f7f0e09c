/*
 * Lets the user pick or drop a voice module or patch archive, checks its MD5 against an expected
 * value, unpacks it into an ImportTemp folder, moves its dll into SoundRes and records install
 * status and version in Config.xml. Both entry points, the drop handler and the click handler,
 * switch the dialog to its busy layout and start ImportWadClient on a background thread. The
 * handlers and the worker share FileImportPath and the static ConfigureKeys.WadClientFileName,
 * which the extension picks and which names both the unpacked entry and the installed file.
 * Results of the checks inside the worker's try blocks are queued to the UI thread through the
 * Dispatcher as one of two result layouts.
 */
using Ionic.Zip;
using MaterialDesignThemes.Wpf;
using Refit;
using SoundInstaller.Constants;
using SoundInstaller.Infrastructure;
using SoundInstaller.ViewModels.SoundResDll;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;

namespace SoundInstaller.Views.Dialogs
{
    public partial class ImportDialog : UserControl
    {
        public ImportDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Replaced on every import. Only the most recent worker is referenced.
        /// </summary>
        private Thread _startThread;
        #region 拖拽 -> 开始Import事件
        private void Img_Import_Drop(object sender, DragEventArgs e)
        {
            // Only the first path is used when several files are dropped.
            // Data that holds no file, such as dragged text, gives an empty path and is rejected.
            FileImportPath = ((Array)(e.Data.GetData(DataFormats.FileDrop)))?.GetValue(0).ToString() ?? "";
            // Path.GetExtension keeps the leading dot, so "pack.timeweja" gives ".timeweja". A
            // path with no extension, including the empty path from a non-file drop, gives "" and
            // falls to the rejection branch.
            string extname = Path.GetExtension(FileImportPath);

            // The comparison is exact and case-sensitive, so ".TIMEWEJA" is rejected. This list
            // must stay in step with the file dialog filter and the branches in ImportWadClient.
            if (extname == ".timeweja" || extname == ".timeweko" || extname == ".timeweru" || extname == ".timewefr" || extname == ".timeweel" ||
                extname == ".patchja" || extname == ".patchko" || extname == ".patchru" || extname == ".patchfr" || extname == ".patchel")
            {
                
                // The UI switches to the busy state on the UI thread before the worker starts. The
                // worker later posts its result back through the Dispatcher.
                StartImportUI_Content();
                // A background thread does not keep the process alive if the window closes
                // mid-import.
                _startThread = new Thread(ImportWadClient) { IsBackground = true };
                _startThread.SetApartmentState(ApartmentState.STA);
                _startThread.Start();
            }
            else
            {
                // The return below skips FlushMemory.Flush, so the flush follows only an accepted
                // drop.
                MessageBoxM.MessageboxMaster.Show("您拖入的文件不是语音模块或者不是补丁文件！", "提示");
                return;
            }
            FlushMemory.Flush();
        }
        #endregion

        #region 单击选择导入文件按钮-> 开始Import
        /// <summary>
        /// Set on the UI thread before the worker starts, and read by the worker.
        /// </summary>
        string FileImportPath = "";
        /// <summary>
        /// The click path into the same import. ShowDialog blocks the UI thread until the user
        /// confirms or cancels.
        /// </summary>
        private void Img_Import_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            openFileDialog.Title = "请选择语音模块文件（或补丁文件）";
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // which matters because Config.xml is later loaded and saved by a relative path.
            openFileDialog.RestoreDirectory = true;
            // The dialog refuses names that do not exist, so GetFileMd5 finds the file unless it
            // is removed in between.
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = "语音模块文件(*.timeweja,*.timeweko,*.timeweru,*.timewefr,*.timeweel,*.patchja,*.patchko,*.patchru,*.patchfr,*.patchel)| *.timeweja;*.timeweko;*.timeweru;*.timewefr;*.timeweel;*.patchja;*.patchko;*.patchru;*.patchfr;*.patchel";
            // ShowDialog returns bool?, and comparing it with true treats both false (cancel) and
            // null as no selection; the flush below still runs in either case.
            if (openFileDialog.ShowDialog() == true)
            {
                // Unlike the drop handler, the extension is not checked here. A name outside the
                // list leaves remoteMd5 empty in the worker, so the hash cannot match and the
                // mismatch message is shown.
                FileImportPath = openFileDialog.FileName;
                StartImportUI_Content();
                _startThread = new Thread(ImportWadClient) { IsBackground = true };
                _startThread.SetApartmentState(ApartmentState.STA);
                _startThread.Start();
            }
            FlushMemory.Flush();
        }
        #endregion

        #region Import-UI 更改
        //UI-导入开始
        public void StartImportUI_Content()
        {
            // Must run on the UI thread, so both handlers call it before starting the worker.
            // Collapsing Img_Import also removes it from hit testing, which keeps a second drop or
            // click from replacing FileImportPath and _startThread while the worker still reads
            // them.
            Img_Import.Visibility = Visibility.Collapsed;
            Img_ImportBorder.Visibility = Visibility.Collapsed;
            TB_Import_Tips.Visibility = Visibility.Collapsed;
            Kind_Import_Complete.Visibility = Visibility.Collapsed;
            Btn_Complete.Visibility = Visibility.Collapsed;
            TB_ImportSResult.Visibility = Visibility.Collapsed;
            TB_ImportStatus_Tips.Text = "操作进行中，请勿关闭...";
            TB_ImportStatus_Tips.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5458AF"));
            TB_ImportStatus_Tips.Visibility = Visibility.Visible;
            PB_ImportBar.Visibility = Visibility.Visible;
        }

        //UI-导入完成-成功
        public void ImportSuccessUI_Content()
        {
            // Posted by the worker through Dispatcher.BeginInvoke. It hides the progress bar and
            // status text and shows the check icon, the result text and the completion button.
            Img_Import.Visibility = Visibility.Collapsed;
            Img_ImportBorder.Visibility = Visibility.Collapsed;
            TB_Import_Tips.Visibility = Visibility.Collapsed;
            TB_ImportStatus_Tips.Visibility = Visibility.Collapsed;
            PB_ImportBar.Visibility = Visibility.Collapsed;
            Kind_Import_Complete.Kind = MaterialDesignThemes.Wpf.PackIconKind.Check;
            Kind_Import_Complete.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5458AF"));
            Kind_Import_Complete.Visibility = Visibility.Visible;
            TB_ImportSResult.Text = "导入成功，可以前往应用语音！";
            TB_ImportSResult.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5458AF"));
            TB_ImportSResult.Visibility = Visibility.Visible;
            Btn_Complete.Visibility = Visibility.Visible;
        }

        //UI-导入完成-失败
        public void ImportFailedUI_Content(string Tips)
        {
            // Same layout as the success screen but with the close-circle icon, another colour and
            // the caller's text, so the failure paths in ImportWadClient differ only in the Tips
            // string they pass.
            Img_Import.Visibility = Visibility.Collapsed;
            Img_ImportBorder.Visibility = Visibility.Collapsed;
            TB_Import_Tips.Visibility = Visibility.Collapsed;
            PB_ImportBar.Visibility = Visibility.Collapsed;
            TB_ImportStatus_Tips.Visibility = Visibility.Collapsed;
            Kind_Import_Complete.Kind = MaterialDesignThemes.Wpf.PackIconKind.CloseCircle;
            Kind_Import_Complete.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CD2626"));
            Kind_Import_Complete.Visibility = Visibility.Visible;
            TB_ImportSResult.Text = Tips;
            TB_ImportSResult.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#CD2626"));
            TB_ImportSResult.Visibility = Visibility.Visible;
            Btn_Complete.Visibility = Visibility.Visible;
        }
        #endregion

        #region 导入函数
        /// <summary>
        /// Runs on the worker thread. Order: load the expected hashes, map the extension to a
        /// target name and hash, check the hash, empty ImportTemp and unpack, replace the installed
        /// files, read region and version from the installed dll, then update Config.xml.
        /// </summary>
        public void ImportWadClient()
        {
            // Stays empty when no extension branch matches. A computed hash is 32 characters (16
            // MD5 bytes, two hex digits each), so an empty expected value never passes. String
            // equality is case-sensitive and GetFileMd5 returns uppercase hex, so the expected
            // values must be uppercase to match.
            string remoteMd5 = "";
            ConfigXmlHelper configxml = new ConfigXmlHelper();
            // Called before the branches below read the hash fields of ConfigureKeys.
            configxml.GetRemoteVersionInfo();
            // Recomputed from FileImportPath; the branches use the same exact, case-sensitive
            // strings as the drop handler's check.
            string extname = Path.GetExtension(FileImportPath);
            #region 确定模块WadName 以及文件MD5
            // WadClientFileName is static and shared. It names both the entry expected in the
            // unpacked archive and the target file in SoundRes.
            if (extname == ".timeweja")
            {
                ConfigureKeys.WadClientFileName = "Sound_ja_JP_wadclient.dll";
                // Example: "voice.timeweja" sets the target to the ja_JP wadclient dll and expects
                // ConfigureKeys.JPWadMd5.
                remoteMd5 = ConfigureKeys.JPWadMd5;
            }
            if (extname == ".timeweko")
            {
                ConfigureKeys.WadClientFileName = "Sound_ko_KR_wadclient.dll";
                remoteMd5 = ConfigureKeys.KRWadMd5;
            }
            if (extname == ".timeweru")
            {
                ConfigureKeys.WadClientFileName = "Sound_ru_RU_wadclient.dll";
                remoteMd5 = ConfigureKeys.RUWadMd5;
            }
            if (extname == ".timewefr")
            {
                ConfigureKeys.WadClientFileName = "Sound_fr_FR_wadclient.dll";
                remoteMd5 = ConfigureKeys.FRWadMd5;
            }
            if (extname == ".timeweel")
            {
                ConfigureKeys.WadClientFileName = "Sound_el_GR_wadclient.dll";
                remoteMd5 = ConfigureKeys.GRWadMd5;
            }
            if (extname == ".patchja")
            {
                // Patch extensions pick the matching _Patch.dll name and the separate patch hash
                // field.
                ConfigureKeys.WadClientFileName = "Sound_ja_JP_Patch.dll";
                remoteMd5 = ConfigureKeys.JPWadPatchMd5;
            }
            if (extname == ".patchko")
            {
                ConfigureKeys.WadClientFileName = "Sound_ko_KR_Patch.dll";
                remoteMd5 = ConfigureKeys.KRWadPatchMd5;
            }
            if (extname == ".patchru")
            {
                ConfigureKeys.WadClientFileName = "Sound_ru_RU_Patch.dll";
                remoteMd5 = ConfigureKeys.RUWadPatchMd5;
            }
            if (extname == ".patchfr")
            {
                ConfigureKeys.WadClientFileName = "Sound_fr_FR_Patch.dll";
                remoteMd5 = ConfigureKeys.FRWadPatchMd5;
            }
            if (extname == ".patchel")
            {
                ConfigureKeys.WadClientFileName = "Sound_el_GR_Patch.dll";
                remoteMd5 = ConfigureKeys.GRWadPatchMd5;
            }
            #endregion
            // An I/O error on this worker thread, say a locked voice file that the move below then
            // finds in its way, ends in the failure screen rather than ending the process.
            try
            {
                //判断MD5值是否相等
                if (GetFileMd5(FileImportPath) == remoteMd5)
                {
                
                    // Empties ImportTemp before unpacking so files left by an earlier import cannot be
                    // moved in by mistake.
                    InitialDirectory(true);
                    // From here on, the code expects ImportTemp to hold, at its top level, an
                    // entry named WadClientFileName and one with ".talrenor" appended. If either
                    // is missing, File.Move or File.Copy throws and the outer catch shows the
                    // failure screen.
                    ZipUtils.Decompression(FileImportPath, ConfigureKeys.SoftPath + "ImportTemp\\", true);
                    //删除语音文件和对应的Timewe文件
                    DeleteFile(ConfigureKeys.SoftPath + "SoundRes\\" + ConfigureKeys.WadClientFileName);
                    // Both targets are removed first because File.Move and File.Copy without
                    // overwrite throw when the destination exists. DeleteFile only shows a message
                    // on error, so a file it could not delete makes the move or copy below throw.
                    DeleteFile(ConfigureKeys.SoftPath + "SoundRes\\" + ConfigureKeys.WadClientFileName + ".talrenor");
                    /*移动语音文件到SoundRes目录，并且拷贝对应的Timewe文件*/
                    //语音文件
                    File.Move(ConfigureKeys.SoftPath + "ImportTemp\\" + ConfigureKeys.WadClientFileName, ConfigureKeys.SoftPath + "SoundRes\\" + ConfigureKeys.WadClientFileName);
                    //Timewe文件
                    File.Copy(ConfigureKeys.SoftPath + "ImportTemp\\" + ConfigureKeys.WadClientFileName + ".talrenor", ConfigureKeys.SoftPath + "SoundRes\\" + ConfigureKeys.WadClientFileName + ".talrenor");
                    //确认文件是否存在
                    //写入Config.xml配置文件
                    if (File.Exists(ConfigureKeys.SoftPath + "SoundRes\\" + ConfigureKeys.WadClientFileName) & File.Exists(ConfigureKeys.SoftPath + "SoundRes\\" + ConfigureKeys.WadClientFileName + ".talrenor"))
                    {
                        // The dll is opened through a proxy in its own AppDomain so that
                        // AppDomain.Unload afterwards drops whatever was loaded from it. The region
                        // and version strings are copied into ConfigureKeys before the domain is
                        // unloaded.
                        AppDomain domain = AppDomain.CreateDomain("SoundInstaller");
                        // The type name string must stay equal to ProxyObject's full name, or this
                        // call throws and the outer catch shows the failure screen.
                        ProxyObject proxy = (ProxyObject)domain.CreateInstanceFromAndUnwrap("SoundInstaller.exe", "SoundInstaller.ViewModels.SoundResDll.ProxyObject");
                        // Reads the installed copy in SoundRes, not the one in ImportTemp.
                        proxy.GetDllInfoImport(ConfigureKeys.SoftPath + "SoundRes\\" + ConfigureKeys.WadClientFileName);
                        ConfigureKeys.WadRegionStr = proxy.wadRegionStr;
                        // Both values are read while the domain is still loaded, since a proxy
                        // cannot be used after its domain is unloaded.
                        ConfigureKeys.WadVersionStr = proxy.wadVersionStr;
                        AppDomain.Unload(domain);
                        //引用config.xml文件
                        XElement xmlConfig = XDocument.Load("Config.xml").Root;
                        // Element returns null when the child is missing. SetElementValue on it
                        // then throws inside the inner try, which gives the config-write failure
                        // message.
                        XElement FileStatus = xmlConfig.Element("FileStatus");
                        XElement Version = xmlConfig.Element("Version");
                        try
                        {
                            // The config entry is chosen by the name the dll reports, not by the file
                            // extension. If the reported name matches none of these branches, nothing
                            // is saved, yet the success screen is still shown.
                            if (ConfigureKeys.WadRegionStr == "Sound_ja_JP_wadclient.dll")
                            {
                                // SetElementValue creates the child when it is absent and replaces
                                // its value otherwise, so importing the same pack again overwrites
                                // the recorded version.
                                FileStatus.SetElementValue("EnableInstallStatusJP", "Install");
                                Version.SetElementValue("WadClientVerJP", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");

                            }
                            if (ConfigureKeys.WadRegionStr == "Sound_ko_KR_wadclient.dll")
                            {
                                FileStatus.SetElementValue("EnableInstallStatusKR", "Install");
                                Version.SetElementValue("WadClientVerKR", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            if (ConfigureKeys.WadRegionStr == "Sound_ru_RU_wadclient.dll")
                            {
                                FileStatus.SetElementValue("EnableInstallStatusRU", "Install");
                                Version.SetElementValue("WadClientVerRU", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            if (ConfigureKeys.WadRegionStr == "Sound_fr_FR_wadclient.dll")
                            {
                                FileStatus.SetElementValue("EnableInstallStatusFR", "Install");
                                Version.SetElementValue("WadClientVerFR", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            if (ConfigureKeys.WadRegionStr == "Sound_el_GR_wadclient.dll")
                            {
                                FileStatus.SetElementValue("EnableInstallStatusGR", "Install");
                                Version.SetElementValue("WadClientVerGR", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            // Patch branches record only a version; the install status is set only for
                            // full voice packs.
                            if (ConfigureKeys.WadRegionStr == "Sound_ja_JP_Patch.dll")
                            {
                                Version.SetElementValue("WadPatchVerJP", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            if (ConfigureKeys.WadRegionStr == "Sound_ko_KR_Patch.dll")
                            {
                                Version.SetElementValue("WadPatchVerKR", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            if (ConfigureKeys.WadRegionStr == "Sound_ru_RU_Patch.dll")
                            {
                                Version.SetElementValue("WadPatchVerRU", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            if (ConfigureKeys.WadRegionStr == "Sound_fr_FR_Patch.dll")
                            {
                                Version.SetElementValue("WadPatchVerFR", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            if (ConfigureKeys.WadRegionStr == "Sound_el_GR_Patch.dll")
                            {
                                Version.SetElementValue("WadPatchVerGR", ConfigureKeys.WadVersionStr);
                                xmlConfig.Save("Config.xml");
                            }
                            // The worker thread cannot touch controls directly, so UI updates are
                            // queued to the UI thread.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // BeginInvoke returns without waiting, so the worker goes on to
                                // delete ImportTemp before the UI updates. The temp folder is
                                // deleted only on this path; failure paths leave ImportTemp until
                                // the next import empties it.
                                ImportSuccessUI_Content();
                            }));
                            //删除临时文件夹
                            InitialDirectory(false);
                        }
                        catch (Exception)
                        {
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Reached when the config update or the temp-folder deletion after
                                // it throws; by then the files in SoundRes have already been
                                // replaced. If the deletion threw, the success screen was already
                                // queued, and this one is shown after it.
                                ImportFailedUI_Content("导入操作异常，写入配置文件失败，请重新导入！");
                            }));
                        }
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // Reached when either installed file is missing right after the move
                            // and copy.
                            ImportFailedUI_Content("导入失败，请以管理员身份运行重新试试！");
                        }));
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // On a hash mismatch nothing has been unpacked or deleted yet, so the
                        // installed files are untouched.
                        ImportFailedUI_Content("文件已损坏或者未下载完整，请重新下载！");
                    }));
                }
            }
            catch (Exception)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Covers errors from hashing, unpacking, deleting, moving, copying, the proxy
                    // and loading Config.xml.
                    ImportFailedUI_Content("导入失败，请以管理员身份运行重新试试！");
                }));
            }
            if (_startThread!=null)
            {
                _startThread.Abort();
            }
            FlushMemory.Flush();
        }
        #endregion

        #region Method
        //初始化文件夹
        public void InitialDirectory(bool iscreatedir)
        {
            //判断导入文件夹是否存在
            if (Directory.Exists(ConfigureKeys.SoftPath + "ImportTemp"))
            {
                // Delete(true) removes all subfolders and files; an open or read-only file makes
                // it throw, and ImportWadClient's try turns that into the failure screen.
                DirectoryInfo dinfo = new DirectoryInfo(ConfigureKeys.SoftPath + "ImportTemp");
                //删除ImportTemp文件夹及其下的所有文件夹与文件
                dinfo.Delete(true);
                //创建文件夹
                if (iscreatedir)
                {
                    Directory.CreateDirectory(ConfigureKeys.SoftPath + "ImportTemp");
                }
            }
            else
            {
                //创建文件夹
                if (iscreatedir)
                {
                    // With true the result is an empty ImportTemp whether or not it existed; with
                    // false the folder ends up gone, and a missing folder is left as is.
                    Directory.CreateDirectory(ConfigureKeys.SoftPath + "ImportTemp");
                }
            }
        }

        //文件MD5计算函数
        private static readonly MD5 Md5Algorithm = MD5.Create();
        /// <summary>
        /// Example: hash bytes 0A FF … become "0AFF…", with no dashes and in uppercase.
        /// FileShare.Read lets other readers open the file while it is hashed.
        /// </summary>
        public string GetFileMd5(string filePath)
        {
            using (FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // ComputeHash reads from the stream's position to its end; the stream is freshly
                // opened at position 0, so the whole file is hashed.
                return BitConverter.ToString(Md5Algorithm.ComputeHash(file)).Replace("-", string.Empty);
            }
        }

        //删除文件
        public void DeleteFile(string FilePath)
        {
            try
            {
                // File.Exists returns false for a missing file and also for an empty or invalid
                // path, so in those cases nothing is deleted and no message is shown.
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch (Exception)
            {
                // The error is shown and swallowed, and the method returns normally either way, so
                // callers cannot tell whether the file is gone.
                MessageBoxM.MessageboxMaster.Show("删除文件出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！", "提示");
            }
        }
        #endregion

        #region 内容初始化函数

        /// <summary>
        /// Puts the dialog back in its initial pick-or-drop state each time it is loaded.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Mirrors StartImportUI_Content with visibility reversed. The status text gets its
            // busy wording and colour back but stays collapsed until the next
            // StartImportUI_Content shows it.
            Img_ImportBorder.Visibility = Visibility.Collapsed;
            Kind_Import_Complete.Visibility = Visibility.Collapsed;
            Btn_Complete.Visibility = Visibility.Collapsed;
            TB_ImportStatus_Tips.Text = "操作进行中，请勿关闭...";
            TB_ImportStatus_Tips.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5458AF"));
            TB_ImportStatus_Tips.Visibility = Visibility.Collapsed;
            PB_ImportBar.Visibility = Visibility.Collapsed;
            TB_ImportSResult.Visibility = Visibility.Collapsed;
            Img_Import.Visibility = Visibility.Visible;
            TB_Import_Tips.Visibility = Visibility.Visible;
        }
        #endregion
        #region 拖拽UI响应事件
        /// <summary>
        /// The border image appears only while the pointer or a drag is over the drop area.
        /// </summary>
        private void Img_Import_MouseEnter(object sender, MouseEventArgs e)
        {
            Img_ImportBorder.Visibility = Visibility.Visible;
        }
        private void Img_Import_MouseLeave(object sender, MouseEventArgs e)
        {
            Img_ImportBorder.Visibility = Visibility.Collapsed;
        }

        private void Img_Import_DragEnter(object sender, DragEventArgs e)
        {
            Img_ImportBorder.Visibility = Visibility.Visible;
        }

        private void Img_Import_DragLeave(object sender, DragEventArgs e)
        {
            Img_ImportBorder.Visibility = Visibility.Collapsed;
        }
        #endregion

        
    }
}

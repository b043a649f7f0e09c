/*
 * A WPF dialog that asks the user to confirm a voice-pack install for the region held in
 * ConfigureKeys.AppCardBtnRegion, then carries it out. Btn_OK_Click picks a route by region. en_US
 * and the wad-client regions run a background STA worker. zh_CN restores the embedded archives and
 * the cfg directly on the UI thread. Each worker builds a temporary Game\Talrenor tree in a fixed
 * order. It writes the embedded archives, unpacks Datas6.zip, extracts the Chinese text, repacks
 * DATA and swaps it in as Datas6.zip. It then rewrites the cfg, records the region and deletes
 * Talrenor. The steps share the static ConfigureKeys paths and names, the FontFixRegion field and
 * that folder, and the worker marshals its final UI change through the dispatcher.
 */
using Ionic.Zip;
using MaterialDesignThemes.Wpf;
using SoundInstaller.Constants;
using SoundInstaller.MessageBoxM;
using SoundInstaller.Resources;
using SoundInstaller.ViewModels.SoundResDll;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace SoundInstaller.Views.Dialogs
{
    /// <summary>
    /// OptionDialog.xaml 的交互逻辑
    /// </summary>
    public partial class OptionDialog : UserControl
    {
        /// <summary>
        /// Verb shown in the confirmation prompt. UserControl_Loaded resets it to "安装" (install)
        /// and switches it to "还原为" (restore to) for zh_CN.
        /// </summary>
        public string BAK_CN = "安装";
        /// <summary>
        /// Name of the file that ExtractWadFile writes under Talrenor\DATA\Menu\. It must be set
        /// before ExtractWadFile runs.
        /// </summary>
        public string FontFixRegion = "";
        /// <summary>
        /// Holds the worker started by Btn_OK_Click; the worker routines read it again as their
        /// last step.
        /// </summary>
        Thread _startThread;
        /// <summary>
        /// Records the installed region after a successful install on every route.
        /// </summary>
        ConfigXmlHelper configXmlHelper = new ConfigXmlHelper();
        public OptionDialog()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// Checks that the game folder is valid, then dispatches by region. en_US and the
        /// wad-client regions run a worker thread, zh_CN runs inline, and the other regions first
        /// choose their dll and font file names.
        /// </summary>
        private void Btn_OK_Click(object sender, RoutedEventArgs e)
        {
            // GamePath is the game root with no trailing separator; the same executable check is
            // used by the settings dialog.
            if (!File.Exists(ConfigureKeys.GamePath + @"\Game\League of Legends.exe"))
            {
               MessageboxMaster.Show("您尚未设置游戏目录或者目录不正确！请先在左下角菜单》设置 里进行目录设置！","提示");
                return;
            }
            if (ConfigureKeys.AppCardBtnRegion == "en_US")
            {
                // A background thread keeps the dialog responsive during the long file work and
                // does not keep the process alive if the app closes.
                _startThread = new Thread(StartInstall_en_US)
                {
                    IsBackground = true
                };//创建一个线程
                // WPF needs STA on any thread that creates UI objects, and the worker calls
                // MessageboxMaster.Show when a step fails.
                _startThread.SetApartmentState(ApartmentState.STA);//设置线程为单线程状态
                _startThread.Start();//开启安装语音线程
                // Switches to the progress view on the UI thread right after the start; the worker
                // later switches to the result view through the dispatcher.
                SetUIStyle();
                FlushMemory.Flush();
                return;
            }
            // The zh_CN route only puts back the embedded Aatrox.zip and Datas6.zip and rewrites
            // the cfg. No Talrenor folder is built, so ReturnUIResult can be called directly on
            // this thread.
            if(ConfigureKeys.AppCardBtnRegion == "zh_CN")
            {
                SetUIStyle();
                // The || stops at the first failure, so the cfg is not rewritten if the archives
                // could not be written; each callee shows its own message.
                if (!InitialAatroxDatas6() || !WriteCfgFile())
                {
                    return;
                }
                
                try
                {
                    configXmlHelper.SetRegionInstalled();
                }
                catch (Exception)
                {

                    MessageboxMaster.Show("写配置文件出错，可能文件占用或者权限不够！试以管理员身份运行本助手！", "提示");
                    return;
                }
                ReturnUIResult();
                FlushMemory.Flush();

                return;
            }
            // These branches only set names; the shared existence check and thread start below
            // serve all of them. A region not listed keeps whatever names ConfigureKeys and
            // FontFixRegion already held.
            if (ConfigureKeys.AppCardBtnRegion == "ja_JP")
            {
                ConfigureKeys.WadClientFileName = "Sound_ja_JP_wadclient.dll";
                ConfigureKeys.WadClientPatchFileName = "Sound_ja_JP_Patch.dll";
                FontFixRegion = "fontconfig_ja_JP.txt";
            }
            if (ConfigureKeys.AppCardBtnRegion == "ko_KR")
            {
                ConfigureKeys.WadClientFileName = "Sound_ko_KR_wadclient.dll";
                ConfigureKeys.WadClientPatchFileName = "Sound_ko_KR_Patch.dll";
                FontFixRegion = "fontconfig_ko_KR.txt";
            }
            if (ConfigureKeys.AppCardBtnRegion == "ru_RU")
            {
                ConfigureKeys.WadClientFileName = "Sound_ru_RU_wadclient.dll";
                ConfigureKeys.WadClientPatchFileName = "Sound_ru_RU_Patch.dll";
                FontFixRegion = "fontconfig_ru_RU.txt";
            }
            if (ConfigureKeys.AppCardBtnRegion == "fr_FR")
            {
                ConfigureKeys.WadClientFileName = "Sound_fr_FR_wadclient.dll";
                ConfigureKeys.WadClientPatchFileName = "Sound_fr_FR_Patch.dll";
                FontFixRegion = "fontconfig_fr_FR.txt";
            }
            if (ConfigureKeys.AppCardBtnRegion == "el_GR")
            {
                ConfigureKeys.WadClientFileName = "Sound_el_GR_wadclient.dll";
                ConfigureKeys.WadClientPatchFileName = "Sound_el_GR_Patch.dll";
                FontFixRegion = "fontconfig_el_GR.txt";
            }
            
            // Both the dll and its ".talrenor" companion must exist; the companion is later copied
            // over Game\Aatrox.zip. SoftPath is joined with no separator, so it must end in a
            // backslash. GamePath is joined with "\Game", so it must not.
            if (File.Exists(ConfigureKeys.SoftPath+@"SoundRes\"+ ConfigureKeys.WadClientFileName) &File.Exists(ConfigureKeys.SoftPath + @"SoundRes\" + ConfigureKeys.WadClientFileName+".talrenor"))
            {
                
                // Same background STA worker setup as the en_US route, running the wad-client
                // sequence instead.
                _startThread = new Thread(StartInstallWadClient)
                {
                    IsBackground = true
                };//创建一个线程
                _startThread.SetApartmentState(ApartmentState.STA);//设置线程为单线程状态
                _startThread.Start();//开启安装语音线程
                SetUIStyle();
            }
            else
            {
                // Without the module nothing is started and the dialog stays in its confirmation
                // view.
                MessageboxMaster.Show("模块文件不存在！请导入模块", "提示");
            }
            // Reached after the thread start or the missing-module message; the en_US and zh_CN
            // routes call it themselves before returning.
            FlushMemory.Flush();
        }
        /// <summary>
        /// Maps the region code to the Chinese server name used in the prompt and in
        /// ExtractWadFile's error message. Example: ko_KR sets Region_CN to "韩服" and the prompt
        /// reads "确定安装韩服语音包吗？".
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(ConfigureKeys.AppCardBtnRegion == "ja_JP")
            {
                ConfigureKeys.Region_CN = "日服";
            }           
            if (ConfigureKeys.AppCardBtnRegion == "ko_KR")
            {
                ConfigureKeys.Region_CN = "韩服";
            }
            if (ConfigureKeys.AppCardBtnRegion == "ru_RU")
            {
                ConfigureKeys.Region_CN = "俄服";
            }
            if (ConfigureKeys.AppCardBtnRegion == "el_GR")
            {
                ConfigureKeys.Region_CN = "希腊服";
            }
            if (ConfigureKeys.AppCardBtnRegion == "fr_FR")
            {
                ConfigureKeys.Region_CN = "法服";
            }
            if(ConfigureKeys.AppCardBtnRegion =="en_US")
            {
                ConfigureKeys.Region_CN = "美服";
            }
            // Reset on every load because the field keeps "还原为" from an earlier zh_CN opening of
            // this same instance.
            BAK_CN = "安装";
            if (ConfigureKeys.AppCardBtnRegion == "zh_CN")
            {
                ConfigureKeys.Region_CN = "国服";
                BAK_CN = "还原为";
            }
            TB_Tips_Tip.Text = "确定"+BAK_CN+ConfigureKeys.Region_CN+"语音包吗？";
            // Puts the dialog back into its confirmation view: prompt and OK/Cancel shown,
            // progress, status, Complete button and installed icon hidden.
            TB_Tips_Tip.Visibility = Visibility.Visible;
            PB_InstallBar.Visibility=Visibility.Hidden;
            TB_Tips_Status.Visibility = Visibility.Hidden;
            SP_OkCancel.Visibility = Visibility.Visible;
            Btn_Complete.Visibility = Visibility.Hidden;
            Kind_Installed.Visibility = Visibility.Hidden;
            
        }
        /// <summary>
        /// Progress view shown while an install runs; hides the prompt and the OK/Cancel buttons so
        /// the install cannot be started twice from this view.
        /// </summary>
        public void SetUIStyle()
        {
            TB_Tips_Tip.Visibility = Visibility.Hidden;
            PB_InstallBar.Visibility = Visibility.Visible;
            TB_Tips_Status.Visibility = Visibility.Visible;
            SP_OkCancel.Visibility = Visibility.Hidden;
            Btn_Complete.Visibility = Visibility.Hidden;
            Kind_Installed.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Result view. It touches controls, so worker threads must queue it through the
        /// dispatcher; the prompt and OK/Cancel stay hidden from SetUIStyle.
        /// </summary>
        public void ReturnUIResult()
        {
            Btn_Complete.Visibility = Visibility.Visible;
            TB_Tips_Status.Visibility = Visibility.Hidden;
            PB_InstallBar.Visibility = Visibility.Hidden;
            Kind_Installed.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Order: fresh temp folder, embedded archives, unpack Datas6 into Talrenor, overlay the
        /// optional fix, write the Chinese text, repack DATA, replace Game\Datas6.zip.
        /// </summary>
        public void StartInstall_en_US()
        {//开始安装美服语音
            // Starting from an empty Talrenor keeps leftovers of an earlier run out of the
            // repacked archive.
            InitialDirectory();//创建LOL目录下的Timewe文件夹，删掉之前的
            if (!InitialAatroxDatas6())//还原新闻资讯的的资源文本为Datas6.zip输出到lol/game下，保证资讯文本不会英文化
            {
                return;
            }
            // The DATA tree inside Datas6.zip becomes the base that the fix files and extracted
            // text are laid over.
            ZipUtils.Decompression(ConfigureKeys.GamePath + @"\Game\Datas6.zip", ConfigureKeys.GamePath + @"\Game\Talrenor\", true);
            // ProxyObject is created inside a separate AppDomain and reached through a proxy, so
            // unloading the domain ends its use of the loaded dll.
            AppDomain domain = AppDomain.CreateDomain("SoundInstaller");
            ProxyObject po = (ProxyObject)domain.CreateInstanceFromAndUnwrap("SoundInstaller.exe", "SoundInstaller.ViewModels.SoundResDll.ProxyObject");
            // Sound_Fix.dll is optional; without it the route goes straight to text extraction.
            if(File.Exists(ConfigureKeys.SoftPath+@"SoundRes\Sound_Fix.dll"))//美服特殊 
            {
                // An I/O error here would otherwise end the process from this worker thread.
                try
                {
                    // ReleaseWad is given the dll and a zip path inside Talrenor, which the next
                    // line unpacks over the Datas6 content.
                    po.ReleaseWad(ConfigureKeys.SoftPath + @"SoundRes\Sound_Fix.dll", ConfigureKeys.GamePath + @"\Game\Talrenor\SoundTalrenorFix.zip");
                    ZipUtils.Decompression(ConfigureKeys.GamePath + @"\Game\Talrenor\SoundTalrenorFix.zip", ConfigureKeys.GamePath + @"\Game\Talrenor\", true);
                    // Only the extracted files are needed. The temporary zip is removed so it does not
                    // stay in Talrenor.
                    File.Delete(ConfigureKeys.GamePath + @"\Game\Talrenor\SoundTalrenorFix.zip");
                }
                catch (Exception)
                {
                    // The domain is unloaded on the failure path too before the worker returns.
                    AppDomain.Unload(domain);
                    MessageboxMaster.Show("应用语音出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！", "提示");
                    return;
                }
            }
            
            po = null;
            AppDomain.Unload(domain);
            // en_US always uses this fixed file name, replacing whatever FontFixRegion held
            // before.
            FontFixRegion = "fontconfig_en_US.txt";
            // ExtractWadFile reports its own errors and returns nothing, so the install goes on
            // even if the text was not extracted.
            ExtractWadFile();//语言
            if (!RePackSoundFixFile())//重打包为SoundFix.zip,并初始化
            {
                return;
            }
            // DeleteFile shows a message but does not throw. A Datas6.zip that survives makes
            // File.Move throw, which is caught below.
            DeleteFile(ConfigureKeys.GamePath + @"\Game\Datas6.zip");
            try
            {
                File.Move(ConfigureKeys.GamePath + @"\Game\Talrenor\SoundFix.zip", ConfigureKeys.GamePath + @"\Game\Datas6.zip");
            }
            catch (Exception)
            {
                MessageboxMaster.Show("应用语音出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！", "提示");
                return;
            }
            // The cfg is rewritten only after the new Datas6.zip is in place.
            if (!WriteCfgFile())
            {
                return;
            }
            try
            {
                configXmlHelper.SetRegionInstalled();
            }
            catch (Exception)
            {

                MessageboxMaster.Show("写配置文件出错，可能文件占用或者权限不够！试以管理员身份运行本助手！", "提示");
                return;
            }
            // Talrenor is removed only on success; early returns leave it for InitialDirectory to
            // clear on the next run.
            CleanTempDir();
            // ReturnUIResult is queued on the UI thread's dispatcher because this code runs on the
            // worker.
            TB_Tips_Status.Dispatcher.BeginInvoke(new Action(() =>
            {
                ReturnUIResult();
            }), null);
            if (_startThread != null)
            {
                _startThread.Abort();
            }
            FlushMemory.Flush();
        }
        /// <summary>
        /// Same sequence as the en_US routine. Here the region ".talrenor" replaces Aatrox.zip, and
        /// the optional patch archive is unpacked into Talrenor before repacking.
        /// </summary>
        public void StartInstallWadClient()
        {
            InitialDirectory();//创建LOL目录下的Timewe文件夹，删掉之前的
            if (!InitialAatroxDatas6())//还原新闻资讯的的资源文本为Datas6.zip输出到lol/game下，保证资讯文本不会英文化
            {
                return;
            }
            // Same base as the en_US route: the freshly written Datas6.zip is unpacked into
            // Talrenor.
            ZipUtils.Decompression(ConfigureKeys.GamePath + @"\Game\Datas6.zip", ConfigureKeys.GamePath + @"\Game\Talrenor\", true);
            // The text is extracted into Talrenor before the optional patch is unpacked into the
            // same tree.
            ExtractWadFile();//语言
            // Both the patch dll and its ".talrenor" must exist, but only the ".talrenor" archive
            // is unpacked; without them the step is skipped.
            if (File.Exists(ConfigureKeys.SoftPath + @"SoundRes\"+ConfigureKeys.WadClientPatchFileName)&File.Exists(ConfigureKeys.SoftPath + @"SoundRes\" + ConfigureKeys.WadClientPatchFileName+".talrenor"))
            {
                ZipUtils.Decompression(ConfigureKeys.SoftPath + @"SoundRes\" + ConfigureKeys.WadClientPatchFileName+".talrenor", ConfigureKeys.GamePath + @"\Game\Talrenor\", true);
            }
            if (!RePackSoundFixFile())//重打包为SoundFix.zip,并初始化
            {
                return;
            }
            // Aatrox.zip is replaced by a copy of the region's ".talrenor" file, and Datas6.zip by
            // the repacked SoundFix.zip.
            try
            {
                DeleteFile(ConfigureKeys.GamePath + @"\Game\Aatrox.zip");
                DeleteFile(ConfigureKeys.GamePath + @"\Game\Datas6.zip");
                // File.Copy without an overwrite flag throws if Aatrox.zip is still there, for
                // example when DeleteFile could not remove it.
                File.Copy(ConfigureKeys.SoftPath + @"SoundRes\" + ConfigureKeys.WadClientFileName +".talrenor",ConfigureKeys.GamePath + @"\Game\Aatrox.zip");
                File.Move(ConfigureKeys.GamePath + @"\Game\Talrenor\SoundFix.zip", ConfigureKeys.GamePath + @"\Game\Datas6.zip");
            }
            catch (Exception)
            {
                MessageboxMaster.Show("应用语音出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！", "提示");
                return;
            }
            if (!WriteCfgFile())
            {
                return;
            }
            try
            {
                configXmlHelper.SetRegionInstalled();
            }
            catch (Exception)
            {

                MessageboxMaster.Show("写配置文件出错，可能文件占用或者权限不够！试以管理员身份运行本助手！", "提示");
                return;
            }
            // Same tail as the en_US route: remove the temporary tree, then queue the result view
            // on the UI thread.
            CleanTempDir();
            TB_Tips_Status.Dispatcher.BeginInvoke(new Action(() =>
            {
                ReturnUIResult();
            }), null);
            if (_startThread!=null)
            {
                _startThread.Abort();
            }
            FlushMemory.Flush();

        }
        /// <summary>
        /// Both branches leave an empty Talrenor\DATA\Menu\ tree. Anything from a previous run is
        /// removed first.
        /// </summary>
        public void InitialDirectory()//创建LOL目录下的Timewe文件夹
        {
            // Delete(true) removes the folder recursively, so no file from an earlier run
            // survives.
            if(Directory.Exists(ConfigureKeys.GamePath + @"\Game\Talrenor\"))
            {
                DirectoryInfo di = new DirectoryInfo(ConfigureKeys.GamePath + @"\Game\Talrenor\");
                di.Delete(true);
                Directory.CreateDirectory(ConfigureKeys.GamePath + @"\Game\Talrenor\DATA\Menu\");
            }
            else
            {
                Directory.CreateDirectory(ConfigureKeys.GamePath + @"\Game\Talrenor\DATA\Menu\");
            }
        }
        /// <summary>
        /// FileMode.CreateNew throws if the file still exists. That is why each write is preceded
        /// by DeleteFile; a throw, such as from a file that could not be deleted, is reported and
        /// gives false.
        /// </summary>
        public bool InitialAatroxDatas6()
        {//输出AatroxDatas6文件到lol/game下
            try
            {
                DeleteFile(ConfigureKeys.GamePath + @"\Game\Aatrox.zip");
                // The embedded archive bytes are written whole into the game folder, so the worker
                // routines always start from the same base.
                byte[] filesBytes = ResourceSound.Aatrox;
                FileStream outF = new FileStream(ConfigureKeys.GamePath + @"\Game\Aatrox.zip", FileMode.CreateNew);//创建并读写
                outF.Write(filesBytes, 0, filesBytes.Length);
                outF.Close();
                // Datas6.zip is written second. If Aatrox.zip failed, the catch is reached before
                // this runs.
                DeleteFile(ConfigureKeys.GamePath + @"\Game\Datas6.zip");
                byte[] filesBytes1 = ResourceSound.Datas6;
                FileStream outF1 = new FileStream(ConfigureKeys.GamePath + @"\Game\Datas6.zip", FileMode.CreateNew);//创建并读写
                outF1.Write(filesBytes1, 0, filesBytes1.Length);
                outF1.Close();
            }
            catch (Exception)
            {
                MessageboxMaster.Show("应用语音出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！", "提示");
                return false;
            }
            return true;
        }
        /// <summary>
        /// XXHash64 of "data/menu/fontconfig_zh_cn.txt", the Chinese text's entry in the wad.
        /// </summary>
        const ulong ChineseTextHash = 0x2D845C67A39BD6FE;
        /// <summary>
        /// Reads every entry of the Chinese localized wad decompressed and writes the Chinese text
        /// entry to the FontFixRegion file. A duplicate hash makes Dictionary.Add throw, which
        /// ends up in the catch.
        /// </summary>
        public void ExtractWadFile()
        {//获取lol汉化文本
           
                try
                {
                    // The source is the installed game's Chinese localized wad; a missing file
                    // throws and lands in the catch.
                    using (Fantome.Libraries.League.IO.WAD.WADFile wad = new Fantome.Libraries.League.IO.WAD.WADFile(ConfigureKeys.GamePath + @"\Game\DATA\FINAL\Localized\Global.zh_CN.wad.client"))
                    {
                        Dictionary<ulong, byte[]> entryDictionary = new Dictionary<ulong, byte[]>();
                        foreach (Fantome.Libraries.League.IO.WAD.WADEntry entry in wad.Entries)
                        {
                            entryDictionary.Add(entry.XXHash, entry.GetContent(true));
                        }
                        // Only the entry whose key equals ChineseTextHash is written. Since
                        // dictionary keys are unique, at most one file is written.
                        Parallel.ForEach(entryDictionary, entry =>
                        {
                            if (entry.Key == ChineseTextHash)
                            {
                                // With FontFixRegion empty the target is the Menu folder itself,
                                // so WriteAllBytes throws; Parallel.ForEach wraps that in an
                                // AggregateException, which the catch below takes.
                                File.WriteAllBytes(ConfigureKeys.GamePath + @"\Game\Talrenor\DATA\Menu\" + FontFixRegion, entry.Value);
                            }
                        });
                    }

                }
                catch (Exception)
                {
                   
                    // Only a warning: the caller continues, and the game may then show the
                    // region's own language text.
                    MessageboxMaster.Show("获取汉化游戏里文本失败！继续操作游戏里可能显示"+ConfigureKeys.Region_CN+"语言文字", "提示");
                }
        }
        /// <summary>
        /// Replaces the whole file. For ja_JP it becomes "[General]" and
        /// "LanguageLocaleRegion=ja_JP" on two lines. GameCfgPath is appended directly to GamePath,
        /// so it must start with a separator. A failure is reported and gives false.
        /// </summary>
        public bool WriteCfgFile()
        {//每次都重写cfg
            try
            {
                File.WriteAllText(ConfigureKeys.GamePath + ConfigureKeys.GameCfgPath, "[General]" + Environment.NewLine + "LanguageLocaleRegion=" + ConfigureKeys.AppCardBtnRegion);
                return true;
            }
            catch (Exception)
            {
                MessageboxMaster.Show("写Cfg配置文件出错，可能文件占用或者权限不够！试以管理员身份运行本助手！", "提示");
                return false;
            }
        }
        /// <summary>
        /// A failure is only shown, never rethrown, so callers go on. A later CreateNew, Copy or
        /// Move on the same path then fails and is reported there.
        /// </summary>
        public void DeleteFile(string FilePath)
        {//删除文件方法
            try
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch (Exception)
            {
                MessageboxMaster.Show("删除文件出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！", "提示");
            }
            
        }
        /// <summary>
        /// Only the Talrenor\DATA folder goes into SoundFix.zip. Any older SoundFix.zip is removed
        /// first. A failure is reported and gives false.
        /// </summary>
        public bool RePackSoundFixFile()
        {//重新打包修改过的文件夹
            try
            {
                // The single directory DATA is the list passed in, so the zip holds the DATA tree
                // that Datas6.zip had.
                List<string> dirList = new List<string>();
                dirList.Add(ConfigureKeys.GamePath + @"\Game\Talrenor\DATA");                           
                DeleteFile(ConfigureKeys.GamePath + @"\Game\Talrenor\SoundFix.zip");
                // A false return from CompressMulti falls through to the same message as an
                // exception.
                if (ZipUtils.CompressMulti(dirList, ConfigureKeys.GamePath + @"\Game\Talrenor\SoundFix.zip",true))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            MessageboxMaster.Show("重新打包文件出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！", "提示");
            return false;
        }
        /// <summary>
        /// Removes all of Talrenor, including extracted and repacked files. If the folder is
        /// missing, the resulting exception is reported like any other failure.
        /// </summary>
        public void CleanTempDir()//清理产生的临时文件,TimeWe文件夹
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(ConfigureKeys.GamePath + @"\Game\Talrenor\");

                // Recursive delete of the whole temporary tree, including the extracted text.
                di.Delete(true);
            }
            catch (Exception)
            {
                MessageboxMaster.Show("清理临时文件及文件夹出错！请检查是否有文件夹或者文件打开，并关闭！", "提示");
            }

        }
        /// <summary>
        /// Opens or creates the file and seeks to its end, so each call appends one line after any
        /// existing content.
        /// </summary>
        public void WriteMessageToCfg(string path, string msg)//写日志用的
        {
            using (FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))//创建并读写

            using (StreamWriter sw = new StreamWriter(fs))//使用流StreamWriter写入日志
            {
                sw.BaseStream.Seek(0, SeekOrigin.End);
                sw.WriteLine("{0}", msg, DateTime.Now);
                sw.Flush();
                return;
            }
        }
        /// <summary>
        /// 设置或取消文件的只读属性
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="SetReadOnly"></param>
        public static void SetFileReadAccess(string FileName, bool SetReadOnly)
        {
            //参数指明了文件的路径，及只读属性是否启用       
            FileInfo Fi = new FileInfo(FileName);
            // The setter changes the file's read-only attribute on disk and throws if the file
            // cannot be found.
            Fi.IsReadOnly = SetReadOnly;
        }
        /// <summary>
        /// 判断文件是否只读
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static bool IsFileReadOnly(string FileName)
        {
            FileInfo Fi = new FileInfo(FileName);
            return Fi.IsReadOnly;
        }
    }
}

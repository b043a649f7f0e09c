/*
 * Backs the app-store panel with one relay command per button, all created in the constructor and
 * bound by the view. Region card commands write a locale code into the shared
 * ConfigureKeys.AppCardBtnRegion and then open a dialog through OpenDialog. OpenDialog reuses one
 * cached instance per dialog type and shows it in the DialogHost named "RootDialog". Test-sound
 * commands play embedded audio, and delete commands remove a region's four files under SoftPath's
 * SoundRes folder after a Yes/No prompt, then re-check the disk. Share commands open
 * social-service URLs in the browser, and OnLoaded must run before any dialog command because
 * OpenDialog uses the stored view.
 */
using MaterialDesignThemes.Wpf;
using Unity;
using SoundInstaller.Constants;
using SoundInstaller.Infrastructure;
using SoundInstaller.Infrastructure.Commands;
using SoundInstaller.MessageBoxM;
using SoundInstaller.Resources;
using SoundInstaller.Views;
using SoundInstaller.Views.AppStore;
using SoundInstaller.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace SoundInstaller.ViewModels.AppStore
{
    public class AppStoreComponentViewModel : ViewModelBase
    {
        /// <summary>
        /// One dialog instance per dialog type, created on first open and reused afterwards. A
        /// dialog object therefore keeps its state between openings for the lifetime of this view
        /// model.
        /// </summary>
        private readonly Dictionary<Type, object> _dialogDictionary = new Dictionary<Type, object>();

        #region binding command

        public ICommand Btn_GFBoxCommand { get; set; }

        public ICommand Btn_KownMoreGFBoxCommand { get; set; }

        /// <summary>
        /// The app-card commands differ only in the locale code they publish; the US and BAK cards
        /// also skip the install-status check.
        /// </summary>
        public ICommand Btn_AppCard_JPCommand { get; set; }

        public ICommand Btn_AppCard_KRCommand { get; set; }

        public ICommand Btn_AppCard_RUCommand { get; set; }

        public ICommand Btn_AppCard_FRCommand { get; set; }

        public ICommand Btn_AppCard_GRCommand { get; set; }

        public ICommand Btn_AppCard_USCommand { get; set; }

        public ICommand Btn_AppCard_BAKCommand { get; set; }

        /// <summary>
        /// Each test-sound command plays one embedded clip for its locale.
        /// </summary>
        public ICommand Btn_TestSoundJPCommand { get; set; }

        public ICommand Btn_TestSoundKRCommand { get; set; }

        public ICommand Btn_TestSoundRUCommand { get; set; }

        public ICommand Btn_TestSoundFRCommand { get; set; }

        public ICommand Btn_TestSoundGRCommand { get; set; }

        public ICommand Btn_TestSoundUSCommand { get; set; }

        /// <summary>
        /// Delete commands exist only for JP, KR, RU, FR and GR, the five regions that
        /// ConfigureKeys keeps download URLs and MD5s for.
        /// </summary>
        public ICommand Btn_DeleteJPCommand { get; set; }

        public ICommand Btn_DeleteKRCommand { get; set; }

        public ICommand Btn_DeleteRUCommand { get; set; }

        public ICommand Btn_DeleteFRCommand { get; set; }

        public ICommand Btn_DeleteGRCommand { get; set; }

        public ICommand Btn_ShareToWeiboCommand { get; set; }

        public ICommand Btn_ShareToQzoneCommand { get; set; }

        public ICommand Btn_ShareToQQCommand { get; set; }

        public ICommand Btn_GiftCommand { get; set; }

        public ICommand Btn_ShareToTieBaCommand { get; set; }

        #endregion

        #region method

        /// <summary>
        /// Builds every command up front. The lambdas read ConfigureKeys when a button is clicked,
        /// not when they are created, so each click sees the latest values of those statics.
        /// </summary>
        public AppStoreComponentViewModel(IUnityContainer container)
            : base(container)
        {
            // The GFBox button and its "know more" link open the same page. Process.Start(string)
            // hands the URL to the shell, which on .NET Framework opens it in the default browser.
            Btn_GFBoxCommand = new RelayCommand(() =>
            {
                Process.Start(Hyperlinks.GFBoxSite);
            });
            Btn_KownMoreGFBoxCommand = new RelayCommand(() =>
            {
                Process.Start(Hyperlinks.GFBoxSite);
            });
            Btn_AppCard_JPCommand = new RelayCommand(() => 
            {
                // The locale is published before the dialog opens, so anything reading
                // AppCardBtnRegion while the dialog is shown sees "ja_JP".
                ConfigureKeys.AppCardBtnRegion = "ja_JP";
                // The match is exact and case-sensitive: the empty default or any other text sends
                // the user to DownTipsDialog instead of OptionDialog.
                if (ConfigureKeys.EnableInstallStatusPublic == "Install")
                {
                    OpenDialog<OptionDialog>();
                }
                else
                {
                    OpenDialog<DownTipsDialog>();
                }
                // OpenDialog is async void and returns at its first await, so this re-assignment
                // runs while the dialog is still showing, not after it closes.
                ConfigureKeys.AppCardBtnRegion = "ja_JP";
            });
            Btn_AppCard_KRCommand = new RelayCommand(() => 
            {
                // Same flow as the JP card, with "ko_KR".
                ConfigureKeys.AppCardBtnRegion = "ko_KR";
                if (ConfigureKeys.EnableInstallStatusPublic == "Install")
                {
                    OpenDialog<OptionDialog>();
                }
                else
                {
                    OpenDialog<DownTipsDialog>();
                }
                ConfigureKeys.AppCardBtnRegion = "ko_KR";
            });
            Btn_AppCard_RUCommand = new RelayCommand(() => 
            {
                // Same flow as the JP card, with "ru_RU".
                ConfigureKeys.AppCardBtnRegion = "ru_RU";
                if (ConfigureKeys.EnableInstallStatusPublic == "Install")
                {
                    OpenDialog<OptionDialog>();
                }
                else
                {
                    OpenDialog<DownTipsDialog>();
                }
                ConfigureKeys.AppCardBtnRegion = "ru_RU";
            });
            Btn_AppCard_FRCommand = new RelayCommand(() => 
            {
                // Same flow as the JP card, with "fr_FR".
                ConfigureKeys.AppCardBtnRegion = "fr_FR";
                if (ConfigureKeys.EnableInstallStatusPublic == "Install")
                {
                    OpenDialog<OptionDialog>();
                }
                else
                {
                    OpenDialog<DownTipsDialog>();
                }
                ConfigureKeys.AppCardBtnRegion = "fr_FR";
            });
            Btn_AppCard_GRCommand = new RelayCommand(() => {
               
                // Same flow as the JP card, with "el_GR".
                ConfigureKeys.AppCardBtnRegion = "el_GR";
                if (ConfigureKeys.EnableInstallStatusPublic == "Install")
                {
                    OpenDialog<OptionDialog>();
                }
                else
                {
                    OpenDialog<DownTipsDialog>();
                }
                ConfigureKeys.AppCardBtnRegion = "el_GR";

            });
            // The US card always opens OptionDialog, whatever EnableInstallStatusPublic holds.
            Btn_AppCard_USCommand = new RelayCommand(() => {

                ConfigureKeys.AppCardBtnRegion = "en_US";
                OpenDialog<OptionDialog>();
                ConfigureKeys.AppCardBtnRegion = "en_US";

            });
            // The BAK card publishes "zh_CN" and, like the US card, skips the install-status
            // check.
            Btn_AppCard_BAKCommand = new RelayCommand(() =>
            {
                ConfigureKeys.AppCardBtnRegion = "zh_CN";
                OpenDialog<OptionDialog>();
                ConfigureKeys.AppCardBtnRegion = "zh_CN";
            });



            Btn_TestSoundJPCommand = new RelayCommand(() => {
                // The resource bytes are wrapped in a MemoryStream that SoundPlayer loads as WAV
                // data. Play returns immediately and plays on another thread, so the click handler
                // does not block the UI.
                SoundPlayer sp = new SoundPlayer(new MemoryStream(ResourceSound.test_ja_JP));
                sp.Play();
            });
            Btn_TestSoundKRCommand = new RelayCommand(() => {
                SoundPlayer sp = new SoundPlayer(new MemoryStream(ResourceSound.test_ko_KR));
                sp.Play();
            });
            Btn_TestSoundRUCommand = new RelayCommand(() => {
                SoundPlayer sp = new SoundPlayer(new MemoryStream(ResourceSound.test_ru_RU));
                sp.Play();
            });
            Btn_TestSoundFRCommand = new RelayCommand(() => {
                SoundPlayer sp = new SoundPlayer(new MemoryStream(ResourceSound.test_fr_FR));
                sp.Play();
            });
            Btn_TestSoundGRCommand = new RelayCommand(() => {
                SoundPlayer sp = new SoundPlayer(new MemoryStream(ResourceSound.test_el_GR));
                sp.Play();
            });
            Btn_TestSoundUSCommand = new RelayCommand(() => {
                SoundPlayer sp = new SoundPlayer(new MemoryStream(ResourceSound.test_en_US));
                sp.Play();
            });

            // This delete flow repeats per language. The wadclient DLL alone decides whether a
            // module counts as installed, so leftover Patch or .talrenor files without it are
            // reported as nothing to delete.
            Btn_DeleteJPCommand = new RelayCommand(() =>
            {
                // SoftPath is the application base directory and ends in a separator, so appending
                // the SoundRes-relative name gives a path under the install folder.
                if (File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_wadclient.dll"))
                {
                    // Nothing is deleted unless the prompt returns Yes; any other answer leaves
                    // the files in place and shows no further message.
                    var result = MessageboxMaster.Show("     您确定要删除日服语音模块吗？", "提示", MessageboxMaster.MyMessageBoxButtons.YesNo, MessageboxMaster.MyMessageBoxButton.Blue);
                    if (result == MessageboxMaster.DialogResults.Yes)
                    {
                        // DeleteFile skips missing files and shows its own error box on failure,
                        // so all four deletes are attempted even if one of them fails.
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_wadclient.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_Patch.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_Patch.dll.talrenor");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_wadclient.dll.talrenor");
                        // Success is judged by checking the disk again, because DeleteFile returns
                        // nothing. The non-short-circuit & evaluates all four File.Exists calls
                        // but gives the same result as && would. Example: if only the Patch DLL is
                        // still locked, its operand is false and the failure message follows
                        // DeleteFile's own error box.
                        if (!File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_wadclient.dll")& !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_Patch.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_Patch.dll.talrenor") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ja_JP_wadclient.dll.talrenor"))
                        {
                            MessageboxMaster.Show("删除成功！", "提示");
                        }
                        else
                        {
                            MessageboxMaster.Show("删除失败！请重试（检查是否权限不够或文件占用，尝试管理员身份运行）", "提示");
                        }
                    }
                }
                else
                {
                    MessageboxMaster.Show("当前未导入日服语音模块，无需删除！", "提示");
                }

            });

            Btn_DeleteKRCommand = new RelayCommand(() =>
            {
                // Same flow as the JP delete, for the ko_KR files.
                if (File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_wadclient.dll"))
                {
                    var result = MessageboxMaster.Show("     您确定要删除韩服语音模块吗？", "提示", MessageboxMaster.MyMessageBoxButtons.YesNo, MessageboxMaster.MyMessageBoxButton.Blue);
                    if (result == MessageboxMaster.DialogResults.Yes)
                    {
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_wadclient.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_Patch.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_Patch.dll.talrenor");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_wadclient.dll.talrenor");
                        if (!File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_wadclient.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_Patch.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_Patch.dll.talrenor") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ko_KR_wadclient.dll.talrenor"))
                        {
                            MessageboxMaster.Show("删除成功！", "提示");
                        }
                        else
                        {
                            MessageboxMaster.Show("删除失败！请重试（检查是否权限不够或文件占用，尝试管理员身份运行）", "提示");
                        }
                    }
                }
                else
                {
                    MessageboxMaster.Show("当前未导入韩服语音模块，无需删除！", "提示");
                }
            });

            Btn_DeleteRUCommand = new RelayCommand(() =>
            {
                // Same flow for the ru_RU files. The files are re-checked in a different order,
                // which does not change the outcome.
                if (File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_wadclient.dll"))
                {
                    var result = MessageboxMaster.Show("     您确定要删除俄服语音模块吗？", "提示", MessageboxMaster.MyMessageBoxButtons.YesNo, MessageboxMaster.MyMessageBoxButton.Blue);
                    if (result == MessageboxMaster.DialogResults.Yes)
                    {
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_wadclient.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_Patch.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_Patch.dll.talrenor");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_wadclient.dll.talrenor");
                        if (!File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_wadclient.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_Patch.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_wadclient.dll.talrenor") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_ru_RU_Patch.dll.talrenor"))
                        {
                            MessageboxMaster.Show("删除成功！", "提示");
                        }
                        else
                        {
                            MessageboxMaster.Show("删除失败！请重试（检查是否权限不够或文件占用，尝试管理员身份运行）", "提示");
                        }
                    }
                }
                else
                {
                    MessageboxMaster.Show("当前未导入俄服语音模块，无需删除！", "提示");
                }
            });

            Btn_DeleteFRCommand = new RelayCommand(() =>
            {
                // Same flow for the fr_FR files. The four files are deleted and checked in a
                // different order, but the result does not depend on that order.
                if (File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_wadclient.dll"))
                {
                    var result = MessageboxMaster.Show("     您确定要删除法语语音模块吗？", "提示", MessageboxMaster.MyMessageBoxButtons.YesNo, MessageboxMaster.MyMessageBoxButton.Blue);
                    if (result == MessageboxMaster.DialogResults.Yes)
                    {
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_wadclient.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_Patch.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_wadclient.dll.talrenor");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_Patch.dll.talrenor");
                        if (!File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_wadclient.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_Patch.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_wadclient.dll.talrenor") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_fr_FR_Patch.dll.talrenor"))
                        {
                            MessageboxMaster.Show("删除成功！", "提示");
                        }
                        else
                        {
                            MessageboxMaster.Show("删除失败！请重试（检查是否权限不够或文件占用，尝试管理员身份运行）", "提示");
                        }
                    }
                }
                else
                {
                    MessageboxMaster.Show("当前未导入法语语音模块，无需删除！", "提示");
                }
            });
            Btn_DeleteGRCommand = new RelayCommand(() =>
            {
                // Same flow for the el_GR files, in the same order as the FR delete.
                if (File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_wadclient.dll"))
                {
                    var result = MessageboxMaster.Show("     您确定要删除希腊语音模块吗？", "提示", MessageboxMaster.MyMessageBoxButtons.YesNo, MessageboxMaster.MyMessageBoxButton.Blue);
                    if (result == MessageboxMaster.DialogResults.Yes)
                    {
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_wadclient.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_Patch.dll");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_wadclient.dll.talrenor");
                        DeleteFile(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_Patch.dll.talrenor");
                        if (!File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_wadclient.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_Patch.dll") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_wadclient.dll.talrenor") & !File.Exists(ConfigureKeys.SoftPath + @"SoundRes\Sound_el_GR_Patch.dll.talrenor"))
                        {
                            MessageboxMaster.Show("删除成功！", "提示");
                        }
                        else
                        {
                            MessageboxMaster.Show("删除失败！请重试（检查是否权限不够或文件占用，尝试管理员身份运行）", "提示");
                        }
                    }
                }
                else
                {
                    MessageboxMaster.Show("当前未导入希腊语语音模块，无需删除！", "提示");
                }

            });

            // These texts are concatenated into the share query strings as they are, without URL
            // encoding.
            string title = "LOL多国语音包一键切换（日服、韩服、法语、希腊、俄服等） - 晨风LOL语音助手";
            string summary = "LOL的语音可以随意切换啦，日服、韩服、法语、希腊、俄服等一键更换！晨风LOL语音助手，全网最方便的LOL语音切换工具";
            string desc = "晨风LOL语音助手真的很好用，更新也采用补丁的方式，避免了大更新带来的麻烦，真的很推荐！";
            // url serves both as the shared page and, in the Weibo link, as sourceUrl. The share
            // lambdas below capture all five of these locals.
            string url = Hyperlinks.WebSite;
            string picurl = "https://img.soundhelper.example/share/sound-share.jpg";

            // The gift dialog goes through the same cache, so it also needs OnLoaded to have run
            // first.
            Btn_GiftCommand = new RelayCommand(() => OpenDialog<GiftDialog>());
            Btn_ShareToWeiboCommand = new RelayCommand(() =>
            {
                // Each share command builds the target service's share address by concatenating
                // query parameters and opens it in the default browser through the shell. This
                // code itself sends nothing.
                Process.Start("http://v.t.sina.com.cn/share/share.php?url=" + url + " &title=" + title + "&summary=" + summary + "&sharesource=weibo&content=utf-8&sourceUrl=" + url + "&pic=" + picurl);
            });
            Btn_ShareToQzoneCommand = new RelayCommand(() =>
            {
                Process.Start("http://sns.qzone.qq.com/cgi-bin/qzshare/cgi_qzshare_onekey?url=" + url + "&sharesource=qzone&title=" + title + "&summary=" + summary + "&pics=" + picurl + "&desc=" + desc);
            });
            Btn_ShareToQQCommand = new RelayCommand(() =>
            {
                // The QQ link passes summary and desc but no title.
                Process.Start("http://connect.qq.com/widget/shareqq/index.html?url=" + url + "&summary=" + summary + " &sharesource=qzone&pics=" + picurl + "&desc=" + desc);
            });
            Btn_ShareToTieBaCommand = new RelayCommand(() =>
            {
                // The Tieba link passes title and desc but no summary.
                Process.Start("http://tieba.baidu.com/f/commit/share/openShareApi?url=" + url + "&title=" + title + "&desc=" + desc + "&pic=" + picurl);
            });

        }

        /// <summary>
        /// Set by OnLoaded and dereferenced by OpenDialog, so it must be assigned before any dialog
        /// command runs.
        /// </summary>
        private AppStoreComponent _view;

        /// <summary>
        /// Deletes a file if it is present and turns any exception into a message box instead of
        /// letting it propagate. Callers learn the outcome only by checking the disk again.
        /// </summary>
        public void DeleteFile(string FilePath)
        {
            try
            {
                // Missing files are skipped without a message, so deleting a module part that is
                // already gone is not treated as an error.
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
        /// Keeps the loaded view for OpenDialog. The as-cast leaves _view null when the view is not
        /// an AppStoreComponent.
        /// </summary>
        public override void OnLoaded(object view)
        {
            base.OnLoaded(view);
            _view = view as AppStoreComponent;
        }


            /// <summary>
            /// Shows a dialog of type T in the DialogHost identified as "RootDialog", creating T
            /// with its parameterless constructor only on first use. Because it is async void, it
            /// returns to the caller at the await while the dialog is open. Any exception after
            /// that point is raised on the synchronization context rather than to the caller.
            /// </summary>
            private async void OpenDialog<T>() where T : new()
        {
            var type = typeof(T);

            // Example: the first JP card click creates an OptionDialog, and a later US click finds
            // that type cached and shows the same instance.
            if (!_dialogDictionary.ContainsKey(type))
            {
                _dialogDictionary[type] = new T();
            }

            // Sets the Popup.IsOpen attached property on the view to false before the dialog is
            // shown.
            _view.SetValue(Popup.IsOpenProperty, false);
            // The await completes only when the dialog closes; the dialog object stays in the
            // cache for the next opening.
            await DialogHost.Show(_dialogDictionary[type], "RootDialog");

        }

        #endregion


    }
}

/*
 * Drives the hover, load and click behavior of a card-based view that offers one voice pack per
 * region (JP, KR, RU, FR, GR, US) plus a restore card. Hovering a card's action button asks the
 * shared ConfigXmlHelper to refresh, then reads the static ConfigureKeys fields to choose that
 * button's icon and tooltip. For five of the regions it also copies the card's status into
 * ConfigureKeys.EnableInstallStatusPublic. Hovering the card body shows its test-sound button and
 * colors its icons, and leaving reverses this. On load a timer calls FlushMemory.Flush every two
 * seconds, and the share and search handlers open fixed web addresses built from the text fields.
 */
using MaterialDesignThemes.Wpf;
using SoundInstaller.Constants;
using SoundInstaller.ViewModels.SoundResDll;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoundInstaller.Views.AppStore
{
    public partial class AppStoreComponent : UserControl
    {
        /// <summary>
        /// Single helper shared by every button hover handler. Each hover calls
        /// SetEnableInstallStatus and then GetConfigXmlFileInfo on it before reading any
        /// ConfigureKeys field.
        /// </summary>
        private ConfigXmlHelper configXmlHelper = new ConfigXmlHelper();


        /// <summary>
        /// Share texts used by all four share handlers. Each handler concatenates them into its
        /// query string as they stand, so an edit here changes every share link at once.
        /// </summary>
        private string title = "星河LOL换肤盒子--LOL全皮肤一键更换！";
        private string summary = "星河LOL换肤盒子可以更换所有英雄的所有皮肤，包括各种限定皮肤和绝版皮肤！全皮肤全特效，外加各种UI、表情、地图、小兵、鼠标等等";
        private string desc = "星河LOL换肤盒子真心很稳！希望能越做越好！";
        private string url = "http://www.skinbox.example/gfbox.html";
        private string picurl = "https://img.skinbox.example/share.jpg";

        public AppStoreComponent()
        {
            // Builds the XAML-declared elements, so the named controls used in every handler exist
            // only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// 日服鼠标悬停Card时
        /// </summary>
        private void Btn_AppCard_JP_MouseEnter(object sender, MouseEventArgs e)
        {
            // The two calls run before any ConfigureKeys field is read, so the checks below see
            // the values these calls leave behind.
            configXmlHelper.SetEnableInstallStatus();
            configXmlHelper.GetConfigXmlFileInfo();

            TB_SupportVerJP.Text = "  支持：" + ConfigureKeys.SupportVer;

            // The four status checks are separate ifs, not else-if. The statuses are distinct
            // strings, so at most one matches. A status that matches none of them, including null,
            // leaves the icon and tooltip as the last hover or the XAML set them.
            if (ConfigureKeys.EnableInstallStatusJP == "UnDownload")
            {
                Kind_AppCard_JP.Kind = PackIconKind.Download;
                Btn_AppCard_JP.ToolTip = "请先下载日服语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusJP == "Update")
            {
                Kind_AppCard_JP.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_JP.ToolTip = "有新版本，请先更新日服语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusJP == "Install")
            {
                Kind_AppCard_JP.Kind = PackIconKind.Install;
                Btn_AppCard_JP.ToolTip = "点击安装日服语音包！";
            }
            if (ConfigureKeys.EnableInstallStatusJP == "UpdatePatch")
            {
                Kind_AppCard_JP.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_JP.ToolTip = "点击更新补丁文件！";
            }
            // Placed after the status checks so it overrides the Install case when this region is
            // the installed one. Example: with RegionInstalled "ja_JP" and status "Install", the
            // Install icon is set first and then replaced by Undo with the reinstall tooltip.
            if (ConfigureKeys.RegionInstalled == "ja_JP" && ConfigureKeys.EnableInstallStatusJP == "Install")
            {
                Kind_AppCard_JP.Kind = PackIconKind.Undo;
                Btn_AppCard_JP.ToolTip = "已安装，点击将重新安装！";
            }

            // Copies this card's status into the shared field, so any reader of
            // EnableInstallStatusPublic sees the status of the most recently hovered regional
            // card. The US and restore handlers do not write it, so hovering them keeps the
            // previous value.
            ConfigureKeys.EnableInstallStatusPublic = ConfigureKeys.EnableInstallStatusJP;
        }
        /// <summary>
        /// 日服Card区域鼠标进入事件。
        /// </summary>
        private void Card_JP_MouseEnter(object sender, MouseEventArgs e)
        {
            // Reveals the test-sound button and highlights the delete and heart icons while the
            // pointer is over the card. Card_JP_MouseLeave restores the gray, hidden state.
            Btn_TestSoundJP.Visibility = Visibility.Visible;
            Kind_DeleteJP.Foreground = Brushes.Red;
            Btn_HeartJP.Foreground = Brushes.PaleVioletRed;
        }
        /// <summary>
        /// 鼠标离开Card时
        /// </summary>
        private void Card_JP_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hidden rather than Collapsed keeps the button's layout space, so the card does not
            // reflow as the pointer enters and leaves.
            Btn_TestSoundJP.Visibility = Visibility.Hidden;
            Kind_DeleteJP.Foreground = Brushes.Gray;
            Btn_HeartJP.Foreground = Brushes.Gray;
        }




        /// <summary>
        /// 韩服鼠标悬停Card时
        /// </summary>
        private void Btn_AppCard_KR_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same refresh-then-read order as the Japanese card, so the status checks below use
            // the refreshed values.
            configXmlHelper.SetEnableInstallStatus();
            configXmlHelper.GetConfigXmlFileInfo();

            // Unlike the other cards, this handler also writes the raw RegionInstalled value into
            // TB_SupportVerGFBox.
            TB_SupportVerGFBox.Text = ConfigureKeys.RegionInstalled;
            TB_SupportVerKR.Text = "  支持：" + ConfigureKeys.SupportVer;
            if (ConfigureKeys.EnableInstallStatusKR == "UnDownload")
            {
                Kind_AppCard_KR.Kind = PackIconKind.Download;
                Btn_AppCard_KR.ToolTip = "请先下载韩服语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusKR == "Update")
            {
                Kind_AppCard_KR.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_KR.ToolTip = "有新版本，请先更新韩服语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusKR == "Install")
            {
                Kind_AppCard_KR.Kind = PackIconKind.Install;
                Btn_AppCard_KR.ToolTip = "点击安装韩服语音包！";
            }
            if (ConfigureKeys.EnableInstallStatusKR == "UpdatePatch")
            {
                Kind_AppCard_KR.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_KR.ToolTip = "点击更新补丁文件！";
            }
            // Overrides the Install icon when ko_KR is the installed region, as in the Japanese
            // handler.
            if (ConfigureKeys.RegionInstalled == "ko_KR" && ConfigureKeys.EnableInstallStatusKR == "Install")
            {
                Kind_AppCard_KR.Kind = PackIconKind.Undo;
                Btn_AppCard_KR.ToolTip = "已安装，点击将重新安装！";
            }

            // Hovering the Korean button makes its status the shared one until another regional
            // card is hovered.
            ConfigureKeys.EnableInstallStatusPublic = ConfigureKeys.EnableInstallStatusKR;
        }
        /// <summary>
        /// 韩服Card区域鼠标进入事件。
        /// </summary>
        private void Card_KR_MouseEnter(object sender, MouseEventArgs e)
        {
            Btn_TestSoundKR.Visibility = Visibility.Visible;
            Kind_DeleteKR.Foreground = Brushes.Red;
            Btn_HeartKR.Foreground = Brushes.PaleVioletRed;
        }
        /// <summary>
        /// 鼠标离开Card时
        /// </summary>
        private void Card_KR_MouseLeave(object sender, MouseEventArgs e)
        {
            Btn_TestSoundKR.Visibility = Visibility.Hidden;
            Kind_DeleteKR.Foreground = Brushes.Gray;
            Btn_HeartKR.Foreground = Brushes.Gray;
        }






        /// <summary>
        /// 俄服鼠标悬停Card时
        /// </summary>
        private void Btn_AppCard_RU_MouseEnter(object sender, MouseEventArgs e)
        {
            // Same refresh-then-read order as the other regional cards.
            configXmlHelper.SetEnableInstallStatus();
            configXmlHelper.GetConfigXmlFileInfo();

            TB_SupportVerRU.Text = "  支持：" + ConfigureKeys.SupportVer;
            if (ConfigureKeys.EnableInstallStatusRU == "UnDownload")
            {
                Kind_AppCard_RU.Kind = PackIconKind.Download;
                Btn_AppCard_RU.ToolTip = "请先下载俄服语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusRU == "Update")
            {
                Kind_AppCard_RU.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_RU.ToolTip = "有新版本，请先更新俄服语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusRU == "Install")
            {
                Kind_AppCard_RU.Kind = PackIconKind.Install;
                Btn_AppCard_RU.ToolTip = "点击安装俄服语音包！";
            }
            if (ConfigureKeys.EnableInstallStatusRU == "UpdatePatch")
            {
                Kind_AppCard_RU.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_RU.ToolTip = "点击更新补丁文件！";
            }
            // Runs last, so a status of "Install" with ru_RU installed ends with the Undo icon and
            // the reinstall tooltip.
            if (ConfigureKeys.RegionInstalled == "ru_RU" && ConfigureKeys.EnableInstallStatusRU == "Install")
            {
                Kind_AppCard_RU.Kind = PackIconKind.Undo;
                Btn_AppCard_RU.ToolTip = "已安装，点击将重新安装！";
            }

            // Shares the Russian status in the same way as the other regional cards.
            ConfigureKeys.EnableInstallStatusPublic = ConfigureKeys.EnableInstallStatusRU;
        }
        /// <summary>
        /// 俄服Card区域鼠标进入事件。
        /// </summary>
        private void Card_RU_MouseEnter(object sender, MouseEventArgs e)
        {
            Btn_TestSoundRU.Visibility = Visibility.Visible;
            Kind_DeleteRU.Foreground = Brushes.Red;
            Btn_HeartRU.Foreground = Brushes.PaleVioletRed;
        }
        /// <summary>
        /// 鼠标离开Card时
        /// </summary>
        private void Card_RU_MouseLeave(object sender, MouseEventArgs e)
        {
            Btn_TestSoundRU.Visibility = Visibility.Hidden;
            Kind_DeleteRU.Foreground = Brushes.Gray;
            Btn_HeartRU.Foreground = Brushes.Gray;
        }





        /// <summary>
        /// 法服鼠标悬停Card时
        /// </summary>
        private void Btn_AppCard_FR_MouseEnter(object sender, MouseEventArgs e)
        {
            // Refreshes before reading, like the other regional handlers.
            configXmlHelper.SetEnableInstallStatus();
            configXmlHelper.GetConfigXmlFileInfo();

            TB_SupportVerFR.Text = "  支持：" + ConfigureKeys.SupportVer;
            if (ConfigureKeys.EnableInstallStatusFR == "UnDownload")
            {
                Kind_AppCard_FR.Kind = PackIconKind.Download;
                Btn_AppCard_FR.ToolTip = "请先下载法语语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusFR == "Update")
            {
                Kind_AppCard_FR.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_FR.ToolTip = "有新版本，请先更新法语语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusFR == "Install")
            {
                Kind_AppCard_FR.Kind = PackIconKind.Install;
                Btn_AppCard_FR.ToolTip = "点击安装法语语音包！";
            }
            if (ConfigureKeys.EnableInstallStatusFR == "UpdatePatch")
            {
                Kind_AppCard_FR.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_FR.ToolTip = "点击更新补丁文件！";
            }
            // Overrides the Install icon when fr_FR is the installed region.
            if (ConfigureKeys.RegionInstalled == "fr_FR" && ConfigureKeys.EnableInstallStatusFR == "Install")
            {
                Kind_AppCard_FR.Kind = PackIconKind.Undo;
                Btn_AppCard_FR.ToolTip = "已安装，点击将重新安装！";
            }

            ConfigureKeys.EnableInstallStatusPublic = ConfigureKeys.EnableInstallStatusFR;
        }
        /// <summary>
        /// 法服Card区域鼠标进入事件。
        /// </summary>
        private void Card_FR_MouseEnter(object sender, MouseEventArgs e)
        {
            Btn_TestSoundFR.Visibility = Visibility.Visible;
            Kind_DeleteFR.Foreground = Brushes.Red;
            Btn_HeartFR.Foreground = Brushes.PaleVioletRed;
        }
        /// <summary>
        /// 鼠标离开Card时
        /// </summary>
        private void Card_FR_MouseLeave(object sender, MouseEventArgs e)
        {
            Btn_TestSoundFR.Visibility = Visibility.Hidden;
            Kind_DeleteFR.Foreground = Brushes.Gray;
            Btn_HeartFR.Foreground = Brushes.Gray;
        }





        /// <summary>
        /// 希服鼠标悬停Card时
        /// </summary>
        private void Btn_AppCard_GR_MouseEnter(object sender, MouseEventArgs e)
        {
            // Refreshes before reading, like the other regional handlers.
            configXmlHelper.SetEnableInstallStatus();
            configXmlHelper.GetConfigXmlFileInfo();

            TB_SupportVerGR.Text = "  支持：" + ConfigureKeys.SupportVer;

            if (ConfigureKeys.EnableInstallStatusGR == "UnDownload")
            {
                Kind_AppCard_GR.Kind = PackIconKind.Download;
                Btn_AppCard_GR.ToolTip = "请先下载希腊服语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusGR == "Update")
            {
                Kind_AppCard_GR.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_GR.ToolTip = "有新版本，请更新希腊语音模块！";
            }
            if (ConfigureKeys.EnableInstallStatusGR == "Install")
            {
                Kind_AppCard_GR.Kind = PackIconKind.Install;
                Btn_AppCard_GR.ToolTip = "点击安装希腊语音包！";
            }
            if (ConfigureKeys.EnableInstallStatusGR == "UpdatePatch")
            {
                Kind_AppCard_GR.Kind = PackIconKind.UpdateCloudOutline;
                Btn_AppCard_GR.ToolTip = "点击更新补丁文件！";
            }


            // Kept after the four status checks so it overrides the Install case when el_GR is the
            // installed region.
            if (ConfigureKeys.RegionInstalled == "el_GR" && ConfigureKeys.EnableInstallStatusGR == "Install")
            {
                Kind_AppCard_GR.Kind = PackIconKind.Undo;
                Btn_AppCard_GR.ToolTip = "已安装，点击将重新安装！";
            }

            // Shares the Greek status in the same way as the other regional cards.
            ConfigureKeys.EnableInstallStatusPublic = ConfigureKeys.EnableInstallStatusGR;
        }
        /// <summary>
        /// 希服Card区域鼠标进入事件。
        /// </summary>
        private void Card_GR_MouseEnter(object sender, MouseEventArgs e)
        {
            Btn_TestSoundGR.Visibility = Visibility.Visible;
            Kind_DeleteGR.Foreground = Brushes.Red;
            Btn_HeartGR.Foreground = Brushes.PaleVioletRed;
        }
        /// <summary>
        /// 鼠标离开Card时
        /// </summary>
        private void Card_GR_MouseLeave(object sender, MouseEventArgs e)
        {
            Btn_TestSoundGR.Visibility = Visibility.Hidden;
            Kind_DeleteGR.Foreground = Brushes.Gray;
            Btn_HeartGR.Foreground = Brushes.Gray;
        }





        /// <summary>
        /// 美服鼠标悬停Card时
        /// </summary>
        private void Btn_AppCard_US_MouseEnter(object sender, MouseEventArgs e)
        {
            configXmlHelper.SetEnableInstallStatus();
            configXmlHelper.GetConfigXmlFileInfo();

            TB_SupportVerUS.Text = "  支持：" + ConfigureKeys.SupportVer;
            // The US card has no download or update state. Only whether en_US is the installed
            // region decides between Undo and Install, and EnableInstallStatusPublic is left
            // untouched.
            if (ConfigureKeys.RegionInstalled == "en_US")
            {
                Kind_AppCard_US.Kind = PackIconKind.Undo;
                Btn_AppCard_US.ToolTip = "已安装，点击将重新安装！";
            } else
            {
                Kind_AppCard_US.Kind = PackIconKind.Install;
                Btn_AppCard_US.ToolTip = "立即安装美服语音包";
            }

        }
        /// <summary>
        /// 美服Card区域鼠标进入事件。
        /// </summary>
        private void Card_US_MouseEnter(object sender, MouseEventArgs e)
        {
            // This card has no delete icon, so only the test-sound button and the heart change.
            Btn_TestSoundUS.Visibility = Visibility.Visible;
            Btn_HeartUS.Foreground = Brushes.PaleVioletRed;
        }
        /// <summary>
        /// 鼠标离开Card时
        /// </summary>
        private void Card_US_MouseLeave(object sender, MouseEventArgs e)
        {
            Btn_TestSoundUS.Visibility = Visibility.Hidden;
            Btn_HeartUS.Foreground = Brushes.Gray;
        }
        /// <summary>
        /// 还原国服鼠标悬停Card时
        /// </summary>
        private void Btn_AppCard_BAK_MouseEnter(object sender, MouseEventArgs e)
        {
            configXmlHelper.SetEnableInstallStatus();
            configXmlHelper.GetConfigXmlFileInfo();

            // The restore card checks only for zh_CN. Any other region, including an empty or null
            // value, gets the Recovery icon.
            if (ConfigureKeys.RegionInstalled == "zh_CN")
            {
                Kind_AppCard_BAK.Kind = PackIconKind.Undo;
                Btn_AppCard_BAK.ToolTip = "已还原为国服，点击将重新操作！";
            }
            else
            {
                Kind_AppCard_BAK.Kind = PackIconKind.Recovery;
                Btn_AppCard_BAK.ToolTip = "立即还原为国服";
            }

            // The restore card's heart is highlighted from this button hover, not from a card
            // enter handler.
            Btn_HeartBAK.Foreground = Brushes.PaleVioletRed;
        }



        /// <summary>
        /// UserControl完成加载时
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Test-sound buttons start hidden and appear only while their card is hovered, through
            // the card enter and leave handlers.
            Btn_TestSoundJP.Visibility = Visibility.Hidden;
            Btn_TestSoundKR.Visibility = Visibility.Hidden;
            Btn_TestSoundRU.Visibility = Visibility.Hidden;
            Btn_TestSoundFR.Visibility = Visibility.Hidden;
            Btn_TestSoundGR.Visibility = Visibility.Hidden;
            Btn_TestSoundUS.Visibility = Visibility.Hidden;

            // A WinForms timer raises Tick through the thread's message loop, which the WPF
            // dispatcher pumps, so Flush runs on the UI thread. Each Loaded event creates and
            // starts another such timer.
            System.Windows.Forms.Timer flushTimer = new System.Windows.Forms.Timer();
            flushTimer.Tick += new System.EventHandler(this.FlushTimer_Tick);
            // Setting Enabled to true already starts the timer, and Start does the same. Interval
            // is set before the first tick, so ticks come every 2000 ms.
            flushTimer.Enabled = true;
            flushTimer.Interval = 2000;
            flushTimer.Start();
        }

        /// <summary>
        /// Tick handler for the timer started in UserControl_Loaded. It runs on the UI thread, so
        /// input waits while Flush runs.
        /// </summary>
        private void FlushTimer_Tick(Object sender, EventArgs e)
        {
            FlushMemory.Flush();
        }

        /// <summary>
        /// 分享到QQ
        /// </summary>
        private void Img_ShareToQQ_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Builds the share address by plain concatenation of the text fields and passes the
            // whole string to Process.Start. The same fields feed the other three share handlers
            // under different parameter names and orders.
            Process.Start("http://connect.qq.com/widget/shareqq/index.html?url=" + url + "&summary=" + summary + " &sharesource=qzone&pics=" + picurl + "&desc=" + desc);
        }
        /// <summary>
        /// 分享到QQ空间
        /// </summary>
        private void Img_ShareToQzone_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // This is the only share target that receives title, summary, pics and desc together.
            Process.Start("http://sns.qzone.qq.com/cgi-bin/qzshare/cgi_qzshare_onekey?url=" + url + "&sharesource=qzone&title=" + title + "&summary=" + summary + "&pics=" + picurl + "&desc=" + desc);
        }
        /// <summary>
        /// 分享到贴吧
        /// </summary>
        private void Img_ShareToTieba_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The Tieba address uses pic rather than pics and sends no summary.
            Process.Start("http://tieba.baidu.com/f/commit/share/openShareApi?url=" + url + "&title=" + title + "&desc=" + desc + "&pic=" + picurl);
        }
        /// <summary>
        /// 分享到微博
        /// </summary>
        private void Img_ShareToWeibo_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The url field appears twice, as url and as sourceUrl, and content is fixed to utf-8.
            Process.Start("http://v.t.sina.com.cn/share/share.php?url=" + url + " &title=" + title + "&summary=" + summary + "&sharesource=weibo&content=utf-8&sourceUrl=" + url + "&pic=" + picurl);
        }


        /// <summary>
        /// 按下了回车键
        /// </summary>
        private void SearchBar_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key acts. The text typed in the search bar is not read, so every
            // search opens the same fixed query.
            if (e.Key == Key.Return)
            {
                Process.Start("http://www.baidu.com/s?ie=UTF-8&wd=%E6%98%9F%E6%B2%B3LOL");
            }
        }
    }
}

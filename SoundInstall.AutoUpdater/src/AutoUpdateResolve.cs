/*
 * Holds the state of one update check and the file helpers around it. GetRemoteVersionInfo pings
 * the update host, loads the remote XML and fills the public fields (download URL, expected MD5,
 * latest version, three text lines) that UpdateDialog then reads. GetFileMd5 and DeleteFile act on
 * the downloaded archive. Fields are written only when a fetch succeeds, so otherwise they keep
 * their defaults or earlier values. DeleteFile and GetRemoteVersionInfo report failures through
 * message boxes instead of throwing.
 */
using SoundInstaller.MessageBoxM;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Windows;
using System.Xml;

namespace SoundInstall.AutoUpdater
{
    /// <summary>
    /// 自动更新解析
    /// </summary>
    public class AutoUpdateResolve
    {
        /// <summary>
        /// One shared hash instance serves every GetFileMd5 call on every instance of this class.
        /// </summary>
        private static readonly MD5 Md5Algorithm = MD5.Create();

        /// <summary>
        /// 下载地址
        /// </summary>
        public string UpdateUrl = "";
        /// <summary>
        /// Stays null until a fetch succeeds; UpdateDialog compares it against the installed
        /// version.
        /// </summary>
        public Version AppLatesVer;

        /// <summary>
        /// 文件保存路径
        /// </summary>
        public string FileSavePath = "Update.zip";

        /// <summary>
        /// 网络文件Xml路径
        /// </summary>
        public string RemoteXml = "http://www.soundupdate.example/SoundInstallerVersion.xml";

        /// <summary>
        /// 获取远程文件下载md5
        /// </summary>
        public String RemoteFileDownloadMd5 = "";

        /// <summary>
        /// 文件解压地址
        /// </summary>
        public string UnZipPath = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// 获取本地文件的文件MD值
        /// </summary>
        public string GetFileMd5(string filePath)
        {
            // 计算文件的MD5值
            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // Yields 32 uppercase hex characters with the dashes removed, so
                // RemoteFileDownloadMd5 must use the same uppercase form for UpdateDialog's plain
                // string comparison to match.
                return BitConverter.ToString(Md5Algorithm.ComputeHash(fileStream)).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        public void DeleteFile(string FilePath)
        {
            // A missing file is a silent no-op. A locked or protected file shows a message and
            // returns normally, so callers cannot tell that the delete failed.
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
        /// 初始化目录
        /// </summary>
        public void InitialDirectory(bool iscreatedir)
        {
            // Temp is resolved against the process working directory. An existing Temp is deleted
            // recursively with all its contents, and it is recreated empty only when iscreatedir
            // is true.
            if (Directory.Exists("Temp"))
            {
                DirectoryInfo di = new DirectoryInfo("Temp");
                di.Delete(true);
                if (iscreatedir)
                {
                    Directory.CreateDirectory("Temp");
                }
            }
            else if (iscreatedir)
            {
                Directory.CreateDirectory("Temp");
            }
        }

        /// <summary>
        /// 检测网络状态
        /// </summary>
        public bool CheckServerState(string host)
        {
            // Any exception from Ping, such as an unresolvable host, is treated the same as a ping
            // that gets no reply.
            try
            {
                var ping = new Ping();
                var result = ping.Send(host);
                if (result.Status == IPStatus.Success)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        public string AppUpdateInfo1 = "";
        public string AppUpdateInfo2 = "";
        public string AppUpdateInfo3 = "";
        /// <summary>
        /// 获取远程版本信息
        /// </summary>
        public void GetRemoteVersionInfo()
        {
            // When the host does not answer, nothing is read, no message is shown, and every field
            // keeps its current value.
            if (CheckServerState("www.soundupdate.example"))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // A missing element makes SelectSingleNode return null, so the InnerText
                    // access throws. An unparsable version string throws in the Version
                    // constructor. Both cases land in the catch below, possibly after some fields
                    // have already been updated.
                    xmlDoc.Load(RemoteXml);
                    UpdateUrl = xmlDoc.SelectSingleNode("/RootCfgR/AppUpdateUrl").InnerText;
                    RemoteFileDownloadMd5 = xmlDoc.SelectSingleNode("/RootCfgR/AppUpdateMd5").InnerText;
                    AppLatesVer = new Version(xmlDoc.SelectSingleNode("/RootCfgR/AppLatesVer").InnerText);
                    AppUpdateInfo1 = xmlDoc.SelectSingleNode("/RootCfgR/AppUpdateInfo1").InnerText;
                    AppUpdateInfo2 = xmlDoc.SelectSingleNode("/RootCfgR/AppUpdateInfo2").InnerText;
                    AppUpdateInfo3 = xmlDoc.SelectSingleNode("/RootCfgR/AppUpdateInfo3").InnerText;
                }
                catch (Exception)
                {
                    MessageboxMaster.Show("获取版本信息失败，请检查网络连接！", "提示");
                    // Shutdown returns to the caller, so code after GetRemoteVersionInfo still
                    // runs with whatever fields were set.
                    Application.Current.Shutdown();
                }
            }
        }
    }
}

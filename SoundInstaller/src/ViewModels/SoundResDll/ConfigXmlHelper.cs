/*
 * Reads and writes the local Config.xml in the working directory and fills the static
 * ConfigureKeys values that the rest of the program compares. The single-value setters each load
 * the file again, change one element under FileStatus or Version, and save. If anything fails,
 * they show a numbered message instead of throwing. GetRemoteVersionInfo pings the server and then
 * copies a remote version document into ConfigureKeys, and GetConfigXmlFileInfo loads the locally
 * saved versions and statuses. SetEnableInstallStatus calls both, in that order, and then writes
 * one status string per region for five regions. The two Get...Ver methods read versions out of
 * region DLLs through a proxy in a separate AppDomain.
 */
using SoundInstaller.Constants;
using SoundInstaller.MessageBoxM;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Linq;

namespace SoundInstaller.ViewModels.SoundResDll
{
    /// <summary>
    /// Holds no state of its own; every result goes to the static ConfigureKeys, so calls made on
    /// different instances share their results.
    /// </summary>
    class ConfigXmlHelper
    {
        /// <summary>
        /// Writes the given string unchecked into FileStatus/IsManualDownload. SetElementValue
        /// creates the element if it is absent, and a null value would remove it instead.
        /// </summary>
        public void SetIsManualDownload(string ismanualdownload)
        {
            try
            {
                // Relative path, so it resolves against the current working directory, like every
                // Config.xml access in this class.
                XDocument xDoc = XDocument.Load("Config.xml");
                XElement xRoot = xDoc.Root;
                // If the root has no FileStatus element, this is null and the next line throws
                // into the catch.
                XElement xFileStatus = xRoot.Element("FileStatus");

                xFileStatus.SetElementValue("IsManualDownload", ismanualdownload);
                //保存XML文件
                xRoot.Save("Config.xml");
            }
            catch (Exception)
            {
                MessageboxMaster.Show("写入配置文件失败[10]请重试！（请尝试以管理员身份运行本软件）", "提示");
            }
        }

        /// <summary>
        /// Only the five region codes tested below are recognised, by exact case-sensitive match,
        /// and any other code saves the file unchanged. For example, region ko_KR with 1.0.3 sets
        /// Version/WadPatchVerKR to 1.0.3.
        /// </summary>
        public void SetWadPatchVer(string region,string patchversion)
        {
            try
            {
                XDocument xDoc = XDocument.Load("Config.xml");
                XElement xRoot = xDoc.Root;
                // Version is a different parent element from the FileStatus element that the other
                // setters use.
                XElement xVersion = xRoot.Element("Version");

                if(region== "ja_JP")
                {
                    xVersion.SetElementValue("WadPatchVerJP", patchversion);
                }
                if (region == "ko_KR")
                {
                    xVersion.SetElementValue("WadPatchVerKR", patchversion);
                }
                if (region == "ru_RU")
                {
                    xVersion.SetElementValue("WadPatchVerRU", patchversion);
                }
                if (region == "fr_FR")
                {
                    xVersion.SetElementValue("WadPatchVerFR", patchversion);
                }
                if (region == "el_GR")
                {
                    xVersion.SetElementValue("WadPatchVerGR", patchversion);
                }

                //保存XML文件
                xRoot.Save("Config.xml");
            }
            catch (Exception)
            {
                MessageboxMaster.Show("写入配置文件失败[9]请重试！（请尝试以管理员身份运行本软件）", "提示");
            }
        }

        /// <summary>
        /// Copies ConfigureKeys.SupportVer, which in this class only GetRemoteVersionInfo sets,
        /// into FileStatus/SupportVer. The Version is stored as its string form.
        /// </summary>
        public void SetSupportVer()
        {
            try
            {
                XDocument xDoc = XDocument.Load("Config.xml");
                XElement xRoot = xDoc.Root;
                XElement xFileStatus = xRoot.Element("FileStatus");
                xFileStatus.SetElementValue("SupportVer", ConfigureKeys.SupportVer);
                //保存XML文件
                xRoot.Save("Config.xml");
            }
            catch (Exception)
            {
                MessageboxMaster.Show("写入配置upportVer失败[8]请重试！（请尝试以管理员身份运行本软件）", "提示");
            }
        }

        /// <summary>
        /// Stores ConfigureKeys.AppCardBtnRegion as FileStatus/RegionInstalled, which
        /// GetConfigXmlFileInfo later reads back into ConfigureKeys.RegionInstalled, a different
        /// key.
        /// </summary>
        public void SetRegionInstalled()
        {
            try
            {
                XDocument xDoc = XDocument.Load("Config.xml");
                XElement xRoot = xDoc.Root;
                XElement xFileStatus = xRoot.Element("FileStatus");
                xFileStatus.SetElementValue("RegionInstalled", ConfigureKeys.AppCardBtnRegion);
                //保存XML文件
                xRoot.Save("Config.xml");
            }
            catch (Exception)
            {
                MessageboxMaster.Show("写入游戏目录失败[7]请重试！（请尝试以管理员身份运行本软件）","提示");
            }
        }

        /// <summary>
        /// Stores ConfigureKeys.GamePath under FileStatus, and GetConfigXmlFileInfo reads the same
        /// element back into the same key.
        /// </summary>
        public void SetGamePath()
        {
            try
            {
                XDocument xDoc = XDocument.Load("Config.xml");
                XElement xRoot = xDoc.Root;
                XElement xFileStatus = xRoot.Element("FileStatus");
                xFileStatus.SetElementValue("GamePath", ConfigureKeys.GamePath);
                //保存XML文件
                xRoot.Save("Config.xml");
            }
            catch (Exception)
            {
                MessageboxMaster.Show("写入游戏目录失败[6]请重试！（请尝试以管理员身份运行本软件）", "提示");
            }
        }

        /// <summary>
        /// Sends one ping with the default timeout. Any exception, such as a host name that cannot
        /// be resolved, becomes false, so false covers both an unreachable host and an unresolvable
        /// one.
        /// </summary>
        public bool CheckServerState(string host)
        {
            bool statue = false;
            try
            {
                Ping ping = new Ping();
                // Only IPStatus.Success counts; a timeout or an unreachable destination also gives
                // false.
                statue = ping.Send(host).Status == IPStatus.Success ? true : false;

            }
            catch
            {
                statue = false;
            }

            return statue;
        }

        /// <summary>
        /// Returns true only when the ping succeeds and every listed node exists and parses. Values
        /// are assigned one at a time, so a failure partway through keeps earlier assignments. For
        /// example, a missing KRWadMd5 node leaves the four versions, the download URLs and
        /// JPWadMd5 already updated, while later keys keep their old values.
        /// </summary>
        public bool GetRemoteVersionInfo()
        {
            if (CheckServerState("www.vendor.example"))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // Downloads and parses the remote document synchronously on the calling
                    // thread, so a slow server blocks the caller.
                    xmlDoc.Load("http://www.vendor.example/SoundInstallerVersion.xml");

                    // Version needs two to four numeric parts, such as 1.4 or 1.4.2.0. Text such
                    // as 1 or 1.4-beta throws and ends in the catch with message [5].
                    // SelectSingleNode returns null for a missing node, so InnerText throws in
                    // that case too.
                    ConfigureKeys.AppLatesVer = new Version(xmlDoc.SelectSingleNode("/RootCfgR/AppLatesVer").InnerText);
                    ConfigureKeys.SupportVer = new Version(xmlDoc.SelectSingleNode("/RootCfgR/SupportVer").InnerText);
                    ConfigureKeys.WadClientMiniVer = new Version(xmlDoc.SelectSingleNode("/RootCfgR/WadClientMiniVer").InnerText);
                    ConfigureKeys.WadPatchVer = new Version(xmlDoc.SelectSingleNode("/RootCfgR/WadPatchVer").InnerText);

                    // URLs and checksums are copied as plain strings with no checks; empty text is
                    // accepted.
                    ConfigureKeys.JPWadDownloadUrl = xmlDoc.SelectSingleNode("/RootCfgR/JPWadDownloadUrl").InnerText;
                    ConfigureKeys.KRWadDownloadUrl = xmlDoc.SelectSingleNode("/RootCfgR/KRWadDownloadUrl").InnerText;
                    ConfigureKeys.RUWadDownloadUrl = xmlDoc.SelectSingleNode("/RootCfgR/RUWadDownloadUrl").InnerText;
                    ConfigureKeys.FRWadDownloadUrl = xmlDoc.SelectSingleNode("/RootCfgR/FRWadDownloadUrl").InnerText;
                    ConfigureKeys.GRWadDownloadUrl = xmlDoc.SelectSingleNode("/RootCfgR/GRWadDownloadUrl").InnerText;
                    ConfigureKeys.JPWadMd5 = xmlDoc.SelectSingleNode("/RootCfgR/JPWadMd5").InnerText;
                    ConfigureKeys.KRWadMd5 = xmlDoc.SelectSingleNode("/RootCfgR/KRWadMd5").InnerText;
                    ConfigureKeys.RUWadMd5 = xmlDoc.SelectSingleNode("/RootCfgR/RUWadMd5").InnerText;
                    ConfigureKeys.FRWadMd5 = xmlDoc.SelectSingleNode("/RootCfgR/FRWadMd5").InnerText;
                    ConfigureKeys.GRWadMd5 = xmlDoc.SelectSingleNode("/RootCfgR/GRWadMd5").InnerText;

                    ConfigureKeys.JPWadPatchUrl = xmlDoc.SelectSingleNode("/RootCfgR/JPWadPatchUrl").InnerText;
                    ConfigureKeys.KRWadPatchUrl = xmlDoc.SelectSingleNode("/RootCfgR/KRWadPatchUrl").InnerText;
                    ConfigureKeys.RUWadPatchUrl = xmlDoc.SelectSingleNode("/RootCfgR/RUWadPatchUrl").InnerText;
                    ConfigureKeys.FRWadPatchUrl = xmlDoc.SelectSingleNode("/RootCfgR/FRWadPatchUrl").InnerText;
                    ConfigureKeys.GRWadPatchUrl = xmlDoc.SelectSingleNode("/RootCfgR/GRWadPatchUrl").InnerText;
                    ConfigureKeys.JPWadPatchMd5 = xmlDoc.SelectSingleNode("/RootCfgR/JPWadPatchMd5").InnerText;
                    ConfigureKeys.KRWadPatchMd5 = xmlDoc.SelectSingleNode("/RootCfgR/KRWadPatchMd5").InnerText;
                    ConfigureKeys.RUWadPatchMd5 = xmlDoc.SelectSingleNode("/RootCfgR/RUWadPatchMd5").InnerText;
                    ConfigureKeys.FRWadPatchMd5 = xmlDoc.SelectSingleNode("/RootCfgR/FRWadPatchMd5").InnerText;
                    ConfigureKeys.GRWadPatchMd5 = xmlDoc.SelectSingleNode("/RootCfgR/GRWadPatchMd5").InnerText;

                    ConfigureKeys.PatchUpdateInfo1 = xmlDoc.SelectSingleNode("/RootCfgR/PatchUpdateInfo1").InnerText;
                    ConfigureKeys.PatchUpdateInfo2 = xmlDoc.SelectSingleNode("/RootCfgR/PatchUpdateInfo2").InnerText;
                    ConfigureKeys.PatchUpdateInfo3 = xmlDoc.SelectSingleNode("/RootCfgR/PatchUpdateInfo3").InnerText;
                    return true;
                }
                catch (Exception)
                {
                    // [5] means the ping succeeded, but the document failed to load or one node
                    // was missing or unparsable.
                    MessageboxMaster.Show("获取版本信息失败[5]，请检查网络连接！","提示");
                    return false;
                }
            }
            else
            {
                // [4] means the ping failed, so no ConfigureKeys value was touched.
                MessageboxMaster.Show("获取版本信息失败[4]，请检查网络连接！","提示");
                return false;
            }
        }

        /// <summary>
        /// Reads the version of each region's wadclient DLL and writes it to Version/WadClientVer
        /// plus the region suffix. Only regions where the DLL and its companion file are both
        /// present are updated; the others keep their saved value.
        /// </summary>
        public void GetSoundWadClientVer()
        {
            //读取配置文件保存本地安装器版本信息
            try
            {
                XDocument xDoc = XDocument.Load("Config.xml");
                XElement xRoot = xDoc.Root;
                XElement xVersion = xRoot.Element("Version");

                //载入dll跨域
                AppDomain domain = AppDomain.CreateDomain("SoundInstaller");
                // The proxy lives in the new domain and is used across the boundary, so whatever
                // it loads stays in that domain and goes away when the domain is unloaded below.
                ProxyObject proxy = (ProxyObject)domain.CreateInstanceFromAndUnwrap("SoundInstaller.exe", "SoundInstaller.ViewModels.SoundResDll.ProxyObject");
                // The path is built by plain concatenation, so ConfigureKeys.SoftPath must end
                // with a separator. For example, C:\App\ gives
                // C:\App\SoundRes\Sound_ja_JP_wadclient.dll.
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ja_JP_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ja_JP_wadclient.dll.talrenor"))
                {
                    // Only the file name is passed to GetDllInfo, and wadVersionStr is read right
                    // after each call, before the next region's call.
                    proxy.GetDllInfo("Sound_ja_JP_wadclient.dll");
                    xVersion.SetElementValue("WadClientVerJP", proxy.wadVersionStr);
                }
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ko_KR_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ko_KR_wadclient.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_ko_KR_wadclient.dll");
                    xVersion.SetElementValue("WadClientVerKR", proxy.wadVersionStr);
                }
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ru_RU_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ru_RU_wadclient.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_ru_RU_wadclient.dll");
                    xVersion.SetElementValue("WadClientVerRU", proxy.wadVersionStr);
                }
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_fr_FR_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_fr_FR_wadclient.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_fr_FR_wadclient.dll");
                    xVersion.SetElementValue("WadClientVerFR", proxy.wadVersionStr);
                }
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_el_GR_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_el_GR_wadclient.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_el_GR_wadclient.dll");
                    xVersion.SetElementValue("WadClientVerGR", proxy.wadVersionStr);
                }
                // The reference is dropped before unloading, because calls on a proxy whose domain
                // is unloaded would throw.
                proxy = null;
                AppDomain.Unload(domain);
                //保存XML文件
                xRoot.Save("Config.xml");
            }
            catch (Exception)
            {
                // An error in any region, in creating the domain or in saving lands here, and then
                // nothing is saved.
                MessageboxMaster.Show("写入配置文件失败[3]请重试！（请以管理员身份运行本软件）", "提示");
            }
        }

        /// <summary>
        /// Follows the same steps as GetSoundWadClientVer but reads the Patch DLLs. It writes
        /// Version/WadPatchVer plus the region suffix, the same elements that SetWadPatchVer
        /// writes.
        /// </summary>
        public void GetSoundPatchVer()
        {
            //读取配置文件保存本地安装器版本信息
            try
            {
                XDocument xDoc = XDocument.Load("Config.xml");
                XElement xRoot = xDoc.Root;
                XElement xVersion = xRoot.Element("Version");

                //载入dll跨域
                AppDomain domain = AppDomain.CreateDomain("SoundInstaller");
                ProxyObject proxy = (ProxyObject)domain.CreateInstanceFromAndUnwrap("SoundInstaller.exe", "SoundInstaller.ViewModels.SoundResDll.ProxyObject");
                // A region whose patch DLL or companion is missing keeps its saved patch version,
                // which SetEnableInstallStatus later compares with the remote one.
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ja_JP_Patch.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ja_JP_Patch.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_ja_JP_Patch.dll");
                    xVersion.SetElementValue("WadPatchVerJP", proxy.wadVersionStr);
                }
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ko_KR_Patch.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ko_KR_Patch.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_ko_KR_Patch.dll");
                    xVersion.SetElementValue("WadPatchVerKR", proxy.wadVersionStr);
                }
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ru_RU_Patch.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ru_RU_Patch.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_ru_RU_Patch.dll");
                    xVersion.SetElementValue("WadPatchVerRU", proxy.wadVersionStr);
                }
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_fr_FR_Patch.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_fr_FR_Patch.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_fr_FR_Patch.dll");
                    xVersion.SetElementValue("WadPatchVerFR", proxy.wadVersionStr);
                }
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_el_GR_Patch.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_el_GR_Patch.dll.talrenor"))
                {
                    proxy.GetDllInfo("Sound_el_GR_Patch.dll");
                    xVersion.SetElementValue("WadPatchVerGR", proxy.wadVersionStr);
                }
                proxy = null;
                AppDomain.Unload(domain);
                //保存XML文件
                xRoot.Save("Config.xml");
            }
            catch (Exception)
            {
                // [2] marks a failure in the patch read, while the wadclient read reports [3].
                MessageboxMaster.Show("写入配置文件失败[2]请重试！（请以管理员身份运行本软件）", "提示");
            }
        }

        /// <summary>
        /// Decides the status of each region from local files, remote versions and saved versions.
        /// The order matters: the remote info fills WadClientMiniVer and WadPatchVer, then
        /// GetConfigXmlFileInfo loads the saved per-region versions, and only then are they
        /// compared.
        /// </summary>
        public void SetEnableInstallStatus()
        {
            // Loaded before the remote check and outside the try, so a missing or malformed
            // Config.xml throws to the caller instead of showing message [1].
            XDocument xDoc = XDocument.Load("Config.xml");
            XElement xRoot = xDoc.Root;
            XElement xVersion = xRoot.Element("Version");
            XElement xFileStatus = xRoot.Element("FileStatus");

            // Without the remote versions the statuses stay as they were saved.
            if (!GetRemoteVersionInfo())
            {
                return;
            }

            // Also outside the try, so a missing element or unparsable version here throws to the
            // caller. It reloads Config.xml on its own; xDoc above is the copy that receives the
            // new statuses and is saved.
            GetConfigXmlFileInfo();

            //写入EnableInstallStatus
            try
            {
                // Without both files the status is UnDownload. With both, a local client version
                // below the remote minimum gives Update; otherwise the status is Install, raised
                // to UpdatePatch when the remote patch is newer than the saved one. For example,
                // minimum 2.0, local 2.1, remote patch 1.3 and saved patch 1.2 give UpdatePatch,
                // while local 1.9 gives Update whatever the patch versions are.
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ja_JP_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ja_JP_wadclient.dll.talrenor"))
                {
                    // Install is written first and may be replaced in the same element by
                    // UpdatePatch just below; only the last value is saved.
                    if (ConfigureKeys.WadClientMiniVer <= ConfigureKeys.WadClientVerJP)
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusJP", "Install");
                        if (ConfigureKeys.WadPatchVer > ConfigureKeys.WadPatchVerJP)
                        {
                            xFileStatus.SetElementValue("EnableInstallStatusJP", "UpdatePatch");
                        }
                    }
                    else
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusJP", "Update");
                    }

                }
                else
                {
                    xFileStatus.SetElementValue("EnableInstallStatusJP", "UnDownload");
                }

                // The KR, RU, FR and GR blocks repeat the JP rules with their own files and
                // version keys.
                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ko_KR_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ko_KR_wadclient.dll.talrenor"))
                {
                    if (ConfigureKeys.WadClientMiniVer <= ConfigureKeys.WadClientVerKR)
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusKR", "Install");
                        if (ConfigureKeys.WadPatchVer > ConfigureKeys.WadPatchVerKR)
                        {
                            xFileStatus.SetElementValue("EnableInstallStatusKR", "UpdatePatch");
                        }
                    }
                    else
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusKR", "Update");
                    }
                }
                else
                {
                    xFileStatus.SetElementValue("EnableInstallStatusKR", "UnDownload");
                }

                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ru_RU_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_ru_RU_wadclient.dll.talrenor"))
                {
                    if (ConfigureKeys.WadClientMiniVer <= ConfigureKeys.WadClientVerRU)
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusRU", "Install");
                        if (ConfigureKeys.WadPatchVer > ConfigureKeys.WadPatchVerRU)
                        {
                            xFileStatus.SetElementValue("EnableInstallStatusRU", "UpdatePatch");
                        }
                    }
                    else
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusRU", "Update");
                    }
                }
                else
                {
                    xFileStatus.SetElementValue("EnableInstallStatusRU", "UnDownload");
                }

                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_fr_FR_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_fr_FR_wadclient.dll.talrenor"))
                {
                    if (ConfigureKeys.WadClientMiniVer <= ConfigureKeys.WadClientVerFR)
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusFR", "Install");
                        if (ConfigureKeys.WadPatchVer > ConfigureKeys.WadPatchVerFR)
                        {
                            xFileStatus.SetElementValue("EnableInstallStatusFR", "UpdatePatch");
                        }
                    }
                    else
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusFR", "Update");
                    }
                }
                else
                {
                    xFileStatus.SetElementValue("EnableInstallStatusFR", "UnDownload");
                }

                if (System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_el_GR_wadclient.dll") & System.IO.File.Exists(ConfigureKeys.SoftPath + "SoundRes" + @"\" + "Sound_el_GR_wadclient.dll.talrenor"))
                {
                    if (ConfigureKeys.WadClientMiniVer <= ConfigureKeys.WadClientVerGR)
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusGR", "Install");
                        if (ConfigureKeys.WadPatchVer > ConfigureKeys.WadPatchVerGR)
                        {
                            xFileStatus.SetElementValue("EnableInstallStatusGR", "UpdatePatch");
                        }
                    }
                    else
                    {
                        xFileStatus.SetElementValue("EnableInstallStatusGR", "Update");
                    }
                }
                else
                {
                    xFileStatus.SetElementValue("EnableInstallStatusGR", "UnDownload");
                }
                //保存XML文件
                xRoot.Save("Config.xml");
            }
            catch (Exception)
            {
                // [1] covers failures while deciding or saving. The loading steps before the try
                // either report on their own or throw.
                MessageboxMaster.Show("写入配置文件失败[1]请重试！（请检查网络连接并以管理员身份运行本软件）", "提示");
            }
        }

        //外部调用各区共用
        #region //外部调用各区共用            
        /// <summary>
        /// 获取配置文件信息
        /// </summary>
        public void GetConfigXmlFileInfo()
        {
            // Copies saved statuses, versions, region, game path and the manual-download flag into
            // ConfigureKeys with no catch. A missing element gives null and a
            // NullReferenceException, and version text that Version cannot parse, such as an empty
            // WadClientVerJP, throws. Assignments run in order, so a failure leaves earlier keys
            // already updated.
            XDocument xDoc = XDocument.Load("Config.xml");
            XElement xRoot = xDoc.Root;
            XElement xVersion = xRoot.Element("Version");
            XElement xFileStatus = xRoot.Element("FileStatus");

            XElement xJPEnableInstallStatus = xFileStatus.Element("EnableInstallStatusJP");
            XElement xKREnableInstallStatus = xFileStatus.Element("EnableInstallStatusKR");
            XElement xRUEnableInstallStatus = xFileStatus.Element("EnableInstallStatusRU");
            XElement xFREnableInstallStatus = xFileStatus.Element("EnableInstallStatusFR");
            XElement xGREnableInstallStatus = xFileStatus.Element("EnableInstallStatusGR");

            XElement xJPSoundVer = xVersion.Element("WadClientVerJP");
            XElement xKRSoundVer = xVersion.Element("WadClientVerKR");
            XElement xRUSoundVer = xVersion.Element("WadClientVerRU");
            XElement xFRSoundVer = xVersion.Element("WadClientVerFR");
            XElement xGRSoundVer = xVersion.Element("WadClientVerGR");

            XElement xJPWadPatchVer = xVersion.Element("WadPatchVerJP");
            XElement xKRWadPatchVer = xVersion.Element("WadPatchVerKR");
            XElement xRUWadPatchVer = xVersion.Element("WadPatchVerRU");
            XElement xFRWadPatchVer = xVersion.Element("WadPatchVerFR");
            XElement xGRWadPatchVer = xVersion.Element("WadPatchVerGR");

            XElement xRegionInstalled = xFileStatus.Element("RegionInstalled");
            XElement xGamePath = xFileStatus.Element("GamePath");
            XElement xIsManualDownload = xFileStatus.Element("IsManualDownload");

            // Status strings are copied as they are; SetEnableInstallStatus is what writes them.
            ConfigureKeys.EnableInstallStatusJP = xJPEnableInstallStatus.Value;
            ConfigureKeys.EnableInstallStatusKR = xKREnableInstallStatus.Value;
            ConfigureKeys.EnableInstallStatusRU = xRUEnableInstallStatus.Value;
            ConfigureKeys.EnableInstallStatusFR = xFREnableInstallStatus.Value;
            ConfigureKeys.EnableInstallStatusGR = xGREnableInstallStatus.Value;

            // Each version element must hold at least major.minor, so a fresh config needs values
            // such as 0.0 rather than an empty element.
            ConfigureKeys.WadClientVerJP = new Version(xJPSoundVer.Value);
            ConfigureKeys.WadClientVerKR = new Version(xKRSoundVer.Value);
            ConfigureKeys.WadClientVerRU = new Version(xRUSoundVer.Value);
            ConfigureKeys.WadClientVerFR = new Version(xFRSoundVer.Value);
            ConfigureKeys.WadClientVerGR = new Version(xGRSoundVer.Value);

            ConfigureKeys.WadPatchVerJP = new Version(xJPWadPatchVer.Value);
            ConfigureKeys.WadPatchVerKR = new Version(xKRWadPatchVer.Value);
            ConfigureKeys.WadPatchVerRU = new Version(xRUWadPatchVer.Value);
            ConfigureKeys.WadPatchVerFR = new Version(xFRWadPatchVer.Value);
            ConfigureKeys.WadPatchVerGR = new Version(xGRWadPatchVer.Value);

            // These three stay strings, whatever SetRegionInstalled, SetGamePath and
            // SetIsManualDownload stored.
            ConfigureKeys.RegionInstalled = xRegionInstalled.Value;
            ConfigureKeys.GamePath = xGamePath.Value;
            ConfigureKeys.IsManualDownload= xIsManualDownload.Value;
        }
        #endregion
    }
}

/*
 * Holds the application's shared state as mutable public static fields, which any code in the
 * process can read or write without locking. Per-region values come in parallel sets for JP, KR,
 * RU, FR and GR: client and patch versions, download and patch URLs, MD5 strings and install
 * status. A change for one region therefore usually needs the matching field in each set. Strings
 * start empty and Version fields start null until other code assigns them, so anything comparing
 * these values must handle those defaults.
 */
using System;
using System.Reflection;

namespace SoundInstaller.Constants
{
    public static class ConfigureKeys
    {
         public static Version WadClientVerJP;
         public static Version WadClientVerKR;
         public static Version WadClientVerRU;
         public static Version WadClientVerFR;
         public static Version WadClientVerGR;

         public static Version WadPatchVerJP;
         public static Version WadPatchVerKR;
         public static Version WadPatchVerRU;
         public static Version WadPatchVerFR;
         public static Version WadPatchVerGR;

         /// <summary>
         /// Unlike the other strings here, this one starts null, not empty.
         /// </summary>
         public static string IsManualDownload;
         public static string AutoUpdater = "Updater.exe";
         public static string AutoUpdaterconfig = "Updater.exe.config";
         public static string AutoUpdater_temp = "Updater_temp.exe";
         public static string AutoUpdater_tempconfig = "Updater_temp.exe.config";

         public static Version AppLatesVer;
         public static Version SupportVer;
         public static Version WadClientMiniVer;
         public static Version WadPatchVer;

        /// <summary>
        /// Starts with a backslash so it can be appended to a directory path that has no trailing
        /// separator.
        /// </summary>
        public static string GameCfgPath = @"\Game\DATA\CFG\Locale.cfg";
        /// <summary>
        /// Computed once when the type is initialized. The base directory ends with a separator, so
        /// callers append relative paths such as SoundRes entries directly.
        /// </summary>
        public static string SoftPath = AppDomain.CurrentDomain.BaseDirectory;
        public static Version AppVersion = Assembly.GetExecutingAssembly().GetName().Version;

        public static string Region_CN = "";

        public static string WadVersionStr = "";
        public static string WadRegionStr = "";

        public static string WadClientFileName = "";
        public static string WadClientPatchFileName = "";


        /// <summary>
        /// The store view model compares this to exactly "Install" to choose between the option
        /// dialog and the download-tip dialog.
        /// </summary>
        public static string EnableInstallStatusPublic = "";

        public static string AppCardBtnRegion = "";

        public static string FileMd5 = "";

        public static string EnableInstallStatusJP = "";
        public static string EnableInstallStatusKR = "";
        public static string EnableInstallStatusRU = "";
        public static string EnableInstallStatusFR = "";
        public static string EnableInstallStatusGR = "";
        public static string RegionInstalled = "";

        public static string GamePath = "D:\\Test\\英雄联盟";

        public static string JPWadDownloadUrl = "";
        public static string KRWadDownloadUrl = "";
        public static string RUWadDownloadUrl = "";
        public static string FRWadDownloadUrl = "";
        public static string GRWadDownloadUrl = "";

        public static string JPWadMd5 = "";
        public static string KRWadMd5 = "";
        public static string RUWadMd5 = "";
        public static string FRWadMd5 = "";
        public static string GRWadMd5 = "";

        public static string JPWadPatchUrl = "";
        public static string KRWadPatchUrl = "";
        public static string RUWadPatchUrl = "";
        public static string FRWadPatchUrl = "";
        public static string GRWadPatchUrl = "";

        public static string JPWadPatchMd5 = "";
        public static string KRWadPatchMd5 = "";
        public static string RUWadPatchMd5 = "";
        public static string FRWadPatchMd5 = "";
        public static string GRWadPatchMd5 = "";

        public static string PatchUpdateInfo1 ="";
        public static string PatchUpdateInfo2 = "";
        public static string PatchUpdateInfo3 = "";
    }
}

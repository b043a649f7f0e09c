/*
 * Integration tests for the installer's config helper, module proxy and zip utilities, run on real
 * files. The static constructor moves into SoftPath and keeps the shipped Config.xml text. Each
 * test's constructor writes that text back and recreates an empty SoundRes, so every test starts
 * from the same state. Because the tests share these files, the working folder and static
 * ConfigureKeys values, xUnit's parallel runs are turned off. Module tests load
 * SoundInstaller.exe's ProxyObject in a separate AppDomain and unload it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Ionic.Zip;
using SoundInstaller.Constants;
using SoundInstaller.ViewModels.SoundResDll;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoundInstaller.Tests
{
    /// <summary>
    /// Runs in the program's own folder layout: Config.xml in the working folder, modules in
    /// SoundRes beside SoundInstaller.exe. SoundRes is named as the code names it, SoftPath +
    /// "SoundRes" (under Mono the base folder has no trailing separator).
    /// </summary>
    public class InstallerTests
    {
        /// <summary>
        /// Read once, before any test edits Config.xml.
        /// </summary>
        private static readonly string ShippedConfig;
        private readonly string soundRes = ConfigureKeys.SoftPath + "SoundRes";
        private readonly ConfigXmlHelper config = new ConfigXmlHelper();

        static InstallerTests()
        {
            // This must come first: Config.xml and SoundInstaller.exe are opened by relative paths
            // that resolve against the working folder.
            Environment.CurrentDirectory = ConfigureKeys.SoftPath;
            ShippedConfig = File.ReadAllText("Config.xml");
        }

        public InstallerTests()
        {
            // xUnit builds a new instance for each test, so this undoes any SetConfig edits an
            // earlier test made.
            File.WriteAllText("Config.xml", ShippedConfig);
            if (Directory.Exists(soundRes))
            {
                // The delete is recursive, so modules and marker files a previous test left behind
                // are removed.
                Directory.Delete(soundRes, true);
            }
            Directory.CreateDirectory(soundRes);
        }

        /// <summary>
        /// Looks up the named element inside a section under the root; a missing section throws
        /// NullReferenceException.
        /// </summary>
        private static XElement Config(string section, string name)
        {
            return XDocument.Load("Config.xml").Root.Element(section).Element(name);
        }

        private static void SetConfig(string section, string name, string value)
        {
            XDocument doc = XDocument.Load("Config.xml");
            // SetElementValue creates the element when it is missing.
            doc.Root.Element(section).SetElementValue(name, value);
            doc.Save("Config.xml");
        }

        private void AddModule(string fileName)
        {
            // Every module is a copy of the same assembly whatever name it gets, and File.Copy
            // throws if the name already exists.
            File.Copy(Path.Combine(ConfigureKeys.SoftPath, "Sound_wadclient.dll"), Path.Combine(soundRes, fileName));
        }

        private static ProxyObject CreateProxy(out AppDomain domain)
        {
            // A separate domain can be unloaded, which releases the module assembly it loaded, so
            // the next test can delete SoundRes.
            domain = AppDomain.CreateDomain("SoundInstaller");
            return (ProxyObject)domain.CreateInstanceFromAndUnwrap("SoundInstaller.exe", "SoundInstaller.ViewModels.SoundResDll.ProxyObject");
        }

        [Fact]
        public void SetEnableInstallStatus_FollowsModuleFilesAndVersions()
        {
            // The remote file asks for module 1.0.0.0 and patch 1.0.0.0.
            foreach (string region in new[] { "ja_JP", "ko_KR", "ru_RU" })
            {
                // Empty files give each region both the module and its .talrenor file.
                File.WriteAllText(Path.Combine(soundRes, "Sound_" + region + "_wadclient.dll"), "");
                File.WriteAllText(Path.Combine(soundRes, "Sound_" + region + "_wadclient.dll.talrenor"), "");
            }
            // JP gets both versions, KR only the client version, and RU neither, so RU keeps the
            // shipped values.
            SetConfig("Version", "WadClientVerJP", "1.0.0.0");
            SetConfig("Version", "WadPatchVerJP", "1.0.0.0");
            SetConfig("Version", "WadClientVerKR", "1.0.0.0");
            // French has no module files at all.
            File.WriteAllText(Path.Combine(soundRes, "Sound_fr_FR_wadclient.dll"), "");

            config.SetEnableInstallStatus();

            // Traced from the inputs: JP matches both versions, giving Install; KR matches the
            // client but not the patch, giving UpdatePatch; RU matches neither, giving Update.
            Assert.Equal("Install", Config("FileStatus", "EnableInstallStatusJP").Value);
            Assert.Equal("UpdatePatch", Config("FileStatus", "EnableInstallStatusKR").Value);
            Assert.Equal("Update", Config("FileStatus", "EnableInstallStatusRU").Value);
            // FR has the .dll but no .talrenor file, and UnDownload is expected for it.
            Assert.Equal("UnDownload", Config("FileStatus", "EnableInstallStatusFR").Value);
        }

        [Fact]
        public void GetDllInfoImport_ReadsTheModulesVersionAndName()
        {
            AddModule("Sound_ja_JP_wadclient.dll");

            ProxyObject proxy = CreateProxy(out AppDomain domain);
            proxy.GetDllInfoImport(Path.Combine(soundRes, "Sound_ja_JP_wadclient.dll"));
            // Copied into locals before Unload, since the proxy's domain is gone afterwards.
            string version = proxy.wadVersionStr, region = proxy.wadRegionStr;
            AppDomain.Unload(domain);

            // Both come from the copied assembly: its own version, and its own file name, which is
            // why the copy's name reads back.
            Assert.Equal("1.0.0.0", version);
            Assert.Equal("Sound_ja_JP_wadclient.dll", region);
        }

        [Fact]
        public void ReleaseWad_WritesOneFlatZip_ThatZipUtilsRoundTrips()
        {
            AddModule("Sound_Fix.dll");
            // A random work folder in the temp path, created before use.
            string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string released = Path.Combine(work, "SoundTalrenorFix.zip");
            Directory.CreateDirectory(work);

            // As StartInstall_en_US passes it: a full path, which ReleaseWad's Path.Combine keeps.
            ProxyObject proxy = CreateProxy(out AppDomain domain);
            proxy.ReleaseWad(ConfigureKeys.SoftPath + @"SoundRes\Sound_Fix.dll", released);
            AppDomain.Unload(domain);

            List<string> names;
            using (ZipFile zip = ZipFile.Read(released))
            {
                // Sorted, so the check does not depend on the order in which the entries were
                // stored.
                names = zip.Entries.Select(entry => entry.FileName).OrderBy(name => name).ToList();
            }
            // Exactly two file entries under DATA/Sounds, with no nested zip left among them.
            Assert.Equal(new[] { "DATA/Sounds/Fix.txt", "DATA/Sounds/Voice.txt" }, names);

            string talrenor = Path.Combine(work, "Talrenor");
            // Round trip: unpack into Talrenor, repack its DATA folder, unpack that into Game and
            // compare Voice.txt. The repacked archive must keep DATA at its top level for the
            // compared path to exist.
            Assert.True(ZipUtils.Decompression(released, talrenor, true));
            string repacked = Path.Combine(work, "SoundFix.zip");
            Assert.True(ZipUtils.CompressMulti(new List<string> { Path.Combine(talrenor, "DATA") }, repacked, true));
            string unpacked = Path.Combine(work, "Game");
            Assert.True(ZipUtils.Decompression(repacked, unpacked, true));
            Assert.Equal(File.ReadAllText(Path.Combine(talrenor, "DATA", "Sounds", "Voice.txt")),
                File.ReadAllText(Path.Combine(unpacked, "DATA", "Sounds", "Voice.txt")));
        }

        [Fact]
        public void Decompression_WithNoTarget_UnpacksBesideTheArchive()
        {
            // GetRandomFileName gives a folder name with a dot in it.
            string work = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // With an empty target, the expected folder is Sound, the archive name up to its first
            // dot, beside the archive; neither .v2 nor the dot in the work folder's name may shape
            // it.
            string zipPath = Path.Combine(work, "Sound.v2.zip");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("Voice.txt", "voice");
                zip.Save(zipPath);
            }

            Assert.True(ZipUtils.Decompression(zipPath, "", true));
            Assert.Equal("voice", File.ReadAllText(Path.Combine(work, "Sound", "Voice.txt")));
        }

        [Fact]
        public void SetGamePath_IsReadBackByGetConfigXmlFileInfo()
        {
            // A non-ASCII path checks that the value survives being written to Config.xml and read
            // back.
            ConfigureKeys.GamePath = @"D:\Games\英雄联盟";
            config.SetGamePath();
            // Cleared, so the assertion passes only if GetConfigXmlFileInfo reloads the value from
            // Config.xml.
            ConfigureKeys.GamePath = "";

            config.GetConfigXmlFileInfo();

            Assert.Equal(@"D:\Games\英雄联盟", ConfigureKeys.GamePath);
        }

        [Fact]
        public void SetWadPatchVer_RecordsTheRegionsPatchVersion()
        {
            // Only RU's patch version should change; the JP check confirms that other regions keep
            // the shipped 0.0.0.0.
            config.SetWadPatchVer("ru_RU", "1.2.3.4");

            Assert.Equal("1.2.3.4", Config("Version", "WadPatchVerRU").Value);
            Assert.Equal("0.0.0.0", Config("Version", "WadPatchVerJP").Value);
        }
    }
}

/*
 * Tests the updater's server check, MD5 helper and zip extraction on files in the temp folder; the
 * first server check needs its host to be reachable from the test machine.
 */
using System.IO;
using Ionic.Zip;
using SoundInstall.AutoUpdater;
using Xunit;

namespace SoundInstaller.Tests
{
    public class UpdaterTests
    {
        private readonly AutoUpdateResolve resolve = new AutoUpdateResolve();

        [Fact]
        public void CheckServerState_IsTrueOnlyForAHostThatAnswers()
        {
            // The .invalid name can never resolve, so the second check is false on any machine.
            Assert.True(resolve.CheckServerState("www.soundupdate.example"));
            Assert.False(resolve.CheckServerState("no-such-host.invalid"));
        }

        [Fact]
        public void GetFileMd5_GivesTheUppercaseDigest()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");
            // Expects the MD5 of the three bytes abc in uppercase hex; WriteAllText writes no
            // byte-order mark, so the file holds exactly those bytes.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", resolve.GetFileMd5(file));
        }

        [Fact]
        public void Decompression_UnpacksOverExistingFiles()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string zipPath = Path.Combine(dir, "Update.zip");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("SoundInstaller.txt", "new");
                zip.Save(zipPath);
            }
            string target = Path.Combine(dir, "SoundInstaller.txt");
            // The existing file checks that extraction overwrites it rather than skipping it or
            // failing.
            File.WriteAllText(target, "old");

            Assert.True(ZipUtils.Decompression(zipPath, dir, true));
            Assert.Equal("new", File.ReadAllText(target));
        }

        [Fact]
        public void Decompression_IsFalseForAFileThatIsNoZip()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "not a zip");
            // Plain text is not a zip, and Decompression must report false instead of throwing.
            Assert.False(ZipUtils.Decompression(file, Path.GetTempPath(), true));
        }
    }
}

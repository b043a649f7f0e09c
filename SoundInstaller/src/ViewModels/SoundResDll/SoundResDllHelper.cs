/*
 * Loads sound module assemblies and works through the type Sound_wadclient.Sound_Class by
 * reflection. One path reads the module's version and region into string fields. The other takes
 * the module's embedded resource, reads it as a zip archive and writes a new zip with nested
 * archives flattened. ProxyObject derives from MarshalByRefObject, so an instance living in
 * another application domain can be called through a proxy. Each call loads the assembly with
 * Assembly.LoadFrom.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Reflection;
using System;
using System.IO;
using SoundInstaller.MessageBoxM;
using SoundInstaller.Constants;

namespace SoundInstaller.ViewModels.SoundResDll
{
    internal class SoundResDllHelper
    {
        public SoundResDllHelper()
        {

        }
    }
    internal class ProxyObject : MarshalByRefObject
    {
        public string wadVersionStr = "";
        public string wadRegionStr = "";
        /// <summary>
        /// Static copy buffer shared by every instance and every level of recursion.
        /// </summary>
        static byte[] _buffer = new byte[4096];
        /// <summary>
        /// Takes a full path and does no existence check. Results go through "{0}", so a null
        /// return becomes an empty string.
        /// </summary>
        public void GetDllInfoImport(string dllfilepath)
        {
            Type type = Assembly.LoadFrom(dllfilepath).GetType("Sound_wadclient.Sound_Class");
            object typeInstance = Activator.CreateInstance(type);
            var wadVersion = type.GetMethod("SoundWadVersion").Invoke(typeInstance, new object[0]);
            wadVersionStr = string.Format("{0}", wadVersion);
            var wadRegion = type.GetMethod("SoundWadRegion").Invoke(typeInstance, new object[0]);
            wadRegionStr = string.Format("{0}", wadRegion);
        }
        public void GetDllInfo(string DllFileName)
        {
            // SoftPath is concatenated with "SoundRes\\" before Path.Combine, e.g. SoftPath
            // "C:\App\" and "cn.dll" give "C:\App\SoundRes\cn.dll". A missing file shows a message
            // and leaves both fields unchanged.
            string currentfilepath = Path.Combine(ConfigureKeys.SoftPath + "SoundRes\\", DllFileName);
            if (!File.Exists(currentfilepath))
            {
                MessageboxMaster.Show("未找到" + ConfigureKeys.Region_CN + "语音模块！", "提示");
                return;
            }
            Type type = Assembly.LoadFrom(currentfilepath).GetType("Sound_wadclient.Sound_Class");
            object typeInstance = Activator.CreateInstance(type);
            var wadVersion = type.GetMethod("SoundWadVersion").Invoke(typeInstance, new object[0]);
            wadVersionStr = string.Format("{0}", wadVersion);
            var wadRegion = type.GetMethod("SoundWadRegion").Invoke(typeInstance, new object[0]);
            wadRegionStr = string.Format("{0}", wadRegion);
        }
        public void ReleaseWad(string DllFileName, string zipreleasepath)
        {
            string currentfilepath = Path.Combine(ConfigureKeys.SoftPath + "SoundRes\\", DllFileName);
            if (!File.Exists(currentfilepath))
            {
                MessageboxMaster.Show("未找到" + ConfigureKeys.Region_CN + "语音模块！");
                return;
            }
            Assembly assemblyFrom = Assembly.LoadFrom(currentfilepath);
            // The resource is copied into a byte array so the archive reader below works over a
            // seekable MemoryStream.
            Stream sourceStream = assemblyFrom.GetManifestResourceStream("Sound_wadclient.Resource.resources");
            byte[] array = new byte[sourceStream.Length];
            sourceStream.Read(array, 0, (int)sourceStream.Length);
            sourceStream.Close();
            if (File.Exists(zipreleasepath))
            {
                File.Delete(zipreleasepath);
            }
            FileStream fileStream = File.Create(zipreleasepath);
            ZipOutputStream zipOutputStream = new ZipOutputStream(fileStream);
            // Closing zipOutputStream also closes fileStream; the later fileStream.Close repeats a
            // close, which Stream allows.
            zipOutputStream.IsStreamOwner = true;
            try
            {
                RecursiveExtractRebuild(new MemoryStream(array), zipOutputStream);
            }
            finally
            {
                sourceStream.Close();
                zipOutputStream.Close();
                fileStream.Close();
            }
        }

        /// <summary>
        /// Copies each file entry into zipOut under its own name. Entries ending in .zip are read
        /// as archives, through a seekable copy, and their contents added in place of the entry.
        /// Folder entries are not copied.
        /// </summary>
        private static void RecursiveExtractRebuild(Stream zipStream, ZipOutputStream zipOut)
        {
            ZipFile zipFile = new ZipFile(zipStream);
            // Leaves the passed stream open when the ZipFile is released.
            zipFile.IsStreamOwner = false;
            foreach (ZipEntry zipEntry in zipFile)
            {
                if (zipEntry.IsFile)
                {
                    string zipEntryName = zipEntry.Name;
                    Stream inputStream = zipFile.GetInputStream(zipEntry);
                    if (zipEntryName.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                    {
                        MemoryStream nestedZip = new MemoryStream();
                        StreamUtils.Copy(inputStream, nestedZip, _buffer);
                        // Example: a resource holding "a.zip" that contains "x.wem" gives an
                        // output entry "x.wem", not "a.zip". Entry names are kept as stored inside
                        // each archive.
                        RecursiveExtractRebuild(nestedZip, zipOut);
                    }
                    else
                    {
                        ZipEntry nextEntry = new ZipEntry(zipEntryName);
                        // Date and size come from the source entry, so the written entry declares
                        // its length before the data is copied.
                        nextEntry.DateTime = zipEntry.DateTime;
                        nextEntry.Size = zipEntry.Size;
                        zipOut.PutNextEntry(nextEntry);
                        StreamUtils.Copy(inputStream, zipOut, _buffer);
                        zipOut.CloseEntry();
                    }
                }
            }
        }
    }
}

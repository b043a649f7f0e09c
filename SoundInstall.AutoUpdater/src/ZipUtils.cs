/*
 * Wraps DotNetZip for two kinds of job. The stream methods pack one stream into an in-memory
 * archive and read back the first entry of one. The path methods pack files and folders into an
 * archive on disk and extract an archive into a folder. Failures inside the zip work are caught:
 * the stream methods then return an empty stream and the path methods return false. CompressMulti
 * and Decompression both use the system default code page for entry names, so names written by one
 * read back the same in the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace SoundInstall.AutoUpdater
{
    /// <summary>
    /// 压缩解压工具
    /// </summary>
    public static class ZipUtils
    {
        /// <summary>
        /// 创建一个zip包
        /// </summary>
        /// <param name="sourceStream">源文件数据流</param>
        /// <param name="entryName">文件在压缩包中的名字</param>
        public static Stream ZipCompress(Stream sourceStream, string entryName = "zip")
        {
            var zipStream = new MemoryStream();
            if (sourceStream != null)
            {
                // Starts at 0 so the finally block can still restore a valid position if reading
                // Position throws.
                long position = 0;
                try
                {
                    position = sourceStream.Position;
                    // The whole stream is compressed from its start, whatever position the caller
                    // left it at.
                    sourceStream.Position = 0;
                    using (var zip = new ZipFile())
                    {
                        zip.AddEntry(entryName, sourceStream);
                        zip.Save(zipStream);
                        // Rewound so the caller can read the archive from its first byte.
                        zipStream.Position = 0;
                    }
                }
                catch
                {
                    // A failure leaves an empty stream rather than a partial archive, so the
                    // result is never null.
                    zipStream.SetLength(0);
                }
                finally
                {
                    try
                    {
                        // Restoring can throw on a stream that cannot seek; that error is
                        // swallowed so it does not hide the result.
                        sourceStream.Position = position;
                    }
                    catch
                    {
                    }
                }
            }
            return zipStream;
        }

        /// <summary>
        /// 解压zip包
        /// </summary>
        /// <param name="data">zip包数据</param>
        public static Stream ZipDecompress(byte[] data)
        {
            Stream unzipStream = new MemoryStream();
            if (data != null)
            {
                try
                {
                    using (var zip = ZipFile.Read(new MemoryStream(data)))
                    {
                        // Only the first entry is extracted; an empty archive gives an empty
                        // stream.
                        if (zip.Entries.Count > 0)
                        {
                            zip.Entries.First().Extract(unzipStream);
                            unzipStream.Position = 0;
                        }
                    }
                }
                catch
                {
                    unzipStream.SetLength(0);
                }
            }
            return unzipStream;
        }


        /// <summary>
        /// 压缩多个文件或文件夹
        /// </summary>
        /// <param name="list">要压缩的文件或文件夹列表，绝对路径</param>
        /// <param name="strZipName">压缩包名字</param>
        /// <param name="IsDirStruct">true：文件夹以其最后一级名字作为压缩包中的第一级；
        ///                           false：文件夹内容直接放在压缩包根目录</param>
        public static bool CompressMulti(List<string> list, string strZipName, bool IsDirStruct)
        {
            try
            {
                using (ZipFile zip = new ZipFile(System.Text.Encoding.Default))
                {
                    foreach (string tmp in list)
                    {
                        string shortName = Path.GetFileName(tmp);
                        if (Directory.Exists(tmp))//判断是不是文件夹
                        {
                            if (IsDirStruct)
                            {
                                // The folder's contents go under a folder of its own name, e.g.
                                // "C:\a\b" gives entries under "b/"; the other branch puts them at
                                // the archive root.
                                zip.AddDirectory(tmp, shortName);
                            }
                            else
                            {
                                zip.AddDirectory(tmp);
                            }
                        }
                        // A path that is neither a file nor a folder is skipped without error.
                        if (File.Exists(tmp))//判断是不是文件
                        {
                            // With no directory argument, the entry name keeps the file's own
                            // directory path.
                            zip.AddFile(tmp);
                        }
                    }
                    zip.Save(strZipName);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="strZipPath">源文件路径</param>
        /// <param name="strUnZipPath">目标文件夹</param>
        public static bool Decompression(string strZipPath, string strUnZipPath, bool overWrite)
        {
            try
            {
                ReadOptions readOptions = new ReadOptions();
                //中文支持
                readOptions.Encoding = System.Text.Encoding.Default;
                //读取压缩包
                using (ZipFile zip = ZipFile.Read(strZipPath, readOptions))
                {
                    foreach (ZipEntry tmpEntry in zip)
                    {
                        if (String.IsNullOrEmpty(strUnZipPath))
                        {
                            // An empty target becomes a folder beside the archive, named by the
                            // text before the first dot, e.g. "D:\pack.v2.zip" gives "D:\pack".
                            // This runs only on the first entry, since the target is then set.
                            strUnZipPath = Path.Combine(Path.GetDirectoryName(strZipPath), Path.GetFileName(strZipPath).Split('.').First());
                        }
                        //是否覆盖现有文件
                        if (overWrite)
                        {
                            tmpEntry.Extract(strUnZipPath, ExtractExistingFileAction.OverwriteSilently);
                        }
                        else
                        {
                            // Files already present are left as they are, and no error is raised.
                            tmpEntry.Extract(strUnZipPath, ExtractExistingFileAction.DoNotOverwrite);
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                // Entries extracted before a failure stay on disk even though the result is false.
                return false;
            }
        }
    }
}

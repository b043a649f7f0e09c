/*
 * Helpers built on DotNetZip. They compress a stream into an in-memory single-entry zip, unpack
 * the first entry of in-memory zip data, pack a list of files and folders into a zip file, and
 * extract a zip file to a folder. The stream helpers signal failure with an empty stream; the file
 * helpers return false.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace SoundInstaller.ViewModels.SoundResDll
{
    public static class ZipUtils
    {
        #region 压缩缓存
        /// <summary>
        /// 压缩缓存
        /// </summary>
        /// <param name="sourceStream">需要压缩的流</param>
        /// <returns>返回已经压缩的流</returns>
        public static Stream ZipCompress(Stream sourceStream, string entryName = "zip")
        {
            // A null source gives an empty stream, and a failure also leaves the result empty.
            MemoryStream zipStream = new MemoryStream();

            if (sourceStream != null)
            {
                // Position is saved before rewinding so the finally block can put the caller's
                // stream back where it was.
                long position = 0;
                try
                {
                    //当前位置
                    position = sourceStream.Position;
                    //压缩前定位到开始位置
                    sourceStream.Position = 0;

                    using (var zf = new ZipFile())
                    {
                        zf.AddEntry(entryName, sourceStream);
                        zf.Save(zipStream);

                        // Rewound so the caller reads the archive from its start.
                        zipStream.Position = 0;
                    }
                }
                catch
                {
                    zipStream.SetLength(0);
                }
                finally
                {
                    //恢复流位置
                    try
                    {
                        // The restore may throw on a stream that does not allow seeking; that
                        // error is ignored.
                        sourceStream.Position = position;
                    }
                    catch
                    {
                    }
                }
            }
            return zipStream;
        }
        #endregion

        #region 解压缓存
        /// <summary>
        /// 解压缓存
        /// </summary>
        /// <param name="data">需要解压的数据</param>
        /// <returns>返回已经解压的流</returns>
        public static Stream ZipDecompress(byte[] data)
        {
            // Only the first entry is extracted. Zero entries, null data or unreadable data all
            // give an empty stream positioned at 0.
            Stream unzipStream = new MemoryStream();
            if (data != null)
            {
                try
                {
                    using (ZipFile zf = ZipFile.Read(new MemoryStream(data)))
                    {
                        if (zf.Entries.Count > 0)
                        {
                            zf.Entries.First().Extract(unzipStream);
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
        #endregion

        #region 压缩文件,支持多文件和文件夹
        /// <summary>
        /// 压缩文件,支持多文件和文件夹
        /// </summary>
        /// <param name="list">文件和文件夹的路径</param>
        /// <param name="strZipName">压缩包的文件名（路径+名字）</param>
        /// <param name="IsDirStruct">是否保存文件夹结构</param>
        /// <returns>返回压缩结果</returns>
        public static bool CompressMulti(System.Collections.Generic.List<string> list, string strZipName, bool IsDirStruct)
        {
            try
            {
                // Entry names are written with Encoding.Default, the system's ANSI code page.
                using (ZipFile zip = new ZipFile(System.Text.Encoding.Default))
                {
                    foreach (string item in list)
                    {
                        string fileName = System.IO.Path.GetFileName(item);
                        if (System.IO.Directory.Exists(item))
                        {
                            // With IsDirStruct, "D:\songs" is stored under a folder "songs";
                            // without it, the folder's contents go to the archive root.
                            if (IsDirStruct)
                                zip.AddDirectory(item, fileName);
                            else
                                zip.AddDirectory(item);
                        }
                        if (System.IO.File.Exists(item))
                        {
                            zip.AddFile(item);
                        }
                    }
                    zip.Save(strZipName);
                    return true;
                }
            }
            catch (Exception)
            {
                // Any exception during adding or saving returns false; a partial archive may
                // already be on disk.
                return false;
            }
        }
        #endregion
        #region 解压缩 (采用DotNetZip引用ionic)
        /// <summary>
        /// 解压缩 (采用DotNetZip引用ionic)
        /// </summary>
        /// <param name="strZipPath">要解压的文件路径 带文件名</param>
        /// <param name="strUnZipPath">解压文件的位置</param>
        /// <param name="overWrite">是否覆盖已有的文件</param>
        public static bool Decompression(string strZipPath, string strUnZipPath, bool overWrite)
        {
            var readOptions = new ReadOptions();
            // Names are read with the same Encoding.Default that CompressMulti writes with.
            readOptions.Encoding = System.Text.Encoding.Default;//解决编码问题

            try
            {
                using (var zip = ZipFile.Read(strZipPath, readOptions))
                {
                    foreach (ZipEntry zipEntry in zip)
                    {
                        // An empty target extracts into a folder beside the archive, named by the
                        // text before the first dot of its file name, e.g. "D:\pack.v2.zip" gives
                        // "D:\pack".
                        if (string.IsNullOrEmpty(strUnZipPath))
                            strUnZipPath = Path.Combine(Path.GetDirectoryName(strZipPath), Path.GetFileName(strZipPath).Split('.')[0]);
                        // DoNotOverwrite leaves existing files untouched and goes on to the next
                        // entry.
                        if (overWrite)
                            zipEntry.Extract(strUnZipPath, ExtractExistingFileAction.OverwriteSilently);
                        else
                            zipEntry.Extract(strUnZipPath, ExtractExistingFileAction.DoNotOverwrite);
                    }
                    return true;
                }
            }
            catch (System.Exception)
            {
                // A failure part-way returns false, and entries already extracted stay on disk.
                return false;
            }
        }

        #endregion

    }
}

/*
 * Helpers for the install steps. One locates the game folder from a running LeagueClient process
 * and stores it in public fields. Others kill processes by name, list all files under a folder
 * recursively, and move a folder tree into a target while keeping each replaced file as a ".bak"
 * beside it. Errors in the process helpers are shown in message boxes rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using SoundInstaller.Constants;
using SoundInstaller.MessageBoxM;

namespace SoundInstaller.ViewModels.SoundResDll
{
    public class ResolveMethodHelper
    {
        public string leagueClientPath = "";
        public string lolPath = "";
        /// <summary>
        /// If several LeagueClient processes run, the path of the last one wins. lolPath is the
        /// grandparent of the executable, e.g. "C:\Game\LeagueClient\LeagueClient.exe" gives
        /// "C:\Game". On any failure a message is shown and the fields keep whatever they held.
        /// </summary>
        public void GetLolPath()
        {
            try
            {
                if (Process.GetProcessesByName("LeagueClient").ToList().Count > 0)
                {
                    try
                    {
                        foreach (var process in Process.GetProcessesByName("LeagueClient"))
                        {
                            // Reading MainModule can throw for a process this one may not inspect;
                            // the inner catch turns that into message [12].
                            leagueClientPath = process.MainModule.FileName;
                        }

                        DirectoryInfo directory = Directory.GetParent(Directory.GetParent(leagueClientPath).FullName);

                        lolPath = directory.FullName;

                        if (lolPath.Length <= 0)
                        {
                            MessageboxMaster.Show("自动获取目录失败[11]请重试！（请尝试以管理员身份运行本软件）", "提示");
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        MessageboxMaster.Show("自动获取目录失败[12]请重试！（请尝试以管理员身份运行本软件）", "提示");
                        return;
                    }
                }
                else
                {
                    MessageboxMaster.Show("请先登录游戏客户端，然后再重新操作！");
                }
            }
            catch (Exception)
            {
                MessageboxMaster.Show("自动获取目录失败！请重试！（请尝试以管理员身份运行本软件）");
            }
        }
        /// <summary>
        /// The name is given without ".exe". Every matching process is killed in turn, but the
        /// first exception ends the loop, so the rest keep running.
        /// </summary>
        public void KillProcess(string processName)
        {

            try
            {
                Process[] killProcesses = Process.GetProcessesByName(processName);
                if (killProcesses.Length != 0)
                {
                    foreach (Process process in killProcesses)
                    {
                        //强制关闭进程  
                        process.Kill();
                        process.Dispose();
                    }
                }
            }
            catch (Exception)
            {
                MessageboxMaster.Show("结束进程操作失败，请以管理员身份重新运行本软件!", "提示");
            }
        }
        /// <summary>
        /// Collects files from the folder, from its direct subfolders, and recursively from
        /// everything deeper. Order: top-level files first, then for each subfolder its own files
        /// followed by its descendants. A missing folder throws, because nothing here catches.
        /// </summary>
        public List<FileInfo> GetAllFilesInDirectory(string strDirectory)
        {
            List<FileInfo> myFileInfos = new List<FileInfo>();
            DirectoryInfo myDirectoryInfo = new DirectoryInfo(strDirectory);
            DirectoryInfo[] myDirectoryInfoSub = myDirectoryInfo.GetDirectories();//获取目录下（不包含子目录）的文件和子文件夹
            FileInfo[] myFileInfo = myDirectoryInfo.GetFiles();
            if (myFileInfo.Length != 0)
            {
                myFileInfos.AddRange(myFileInfo);
            }

            foreach (DirectoryInfo myDir in myDirectoryInfoSub)
            {
                DirectoryInfo myDirectoryInfo2 = new DirectoryInfo(myDir.FullName);
                DirectoryInfo[] myDirectoryInfoSub2 = myDirectoryInfo2.GetDirectories();//获取目录下（不包含子目录）的文件和子文件夹
                FileInfo[] myFileInfo2 = myDirectoryInfo2.GetFiles();
                if (myFileInfo2.Length != 0)
                {
                    myFileInfos.AddRange(myFileInfo2);
                }
                foreach (DirectoryInfo myDir2 in myDirectoryInfoSub2)
                {
                    myFileInfos.AddRange(GetAllFilesInDirectory(myDir2.FullName));
                }
            }
            return myFileInfos;
        }

        /// <summary>
        /// 文件夹移动到目标文件夹
        /// </summary>
        private void MoveFolderTo(string directorySource, string directoryTarget)
        {
            if (!Directory.Exists(directoryTarget))
            {
                Directory.CreateDirectory(directoryTarget);
            }
            DirectoryInfo dir = new DirectoryInfo(directorySource);
            foreach (var file in dir.GetFiles())
            {
                if (File.Exists(Path.Combine(directoryTarget, file.Name)))
                {
                    if (File.Exists(Path.Combine(directoryTarget, file.Name + ".bak")))
                    {
                        File.Delete(Path.Combine(directoryTarget, file.Name + ".bak"));
                    }
                    File.Move(Path.Combine(directoryTarget, file.Name), Path.Combine(directoryTarget, file.Name + ".bak"));
                }
                file.MoveTo(Path.Combine(directoryTarget, file.Name));
            }
            foreach (var subDir in dir.GetDirectories())
            {
                // Recurses with matching subfolder paths, so the tree shape is kept in the target.
                MoveFolderTo(Path.Combine(directorySource, subDir.Name), Path.Combine(directoryTarget, subDir.Name));
            }
        }
    }
}

/*
 * Stand-in for the terminal's actions (IUFTActions): plain message boxes, a log written to the
 * console and to a file in the host's folder, and an application-data folder of its own.
 */
using System;
using System.IO;
using System.Windows;
using NorenPlugin;
using static NorenPlugin.ApiConstants;

namespace Host
{
    public partial class HostActions : IUFTActions
    {
        private readonly HostData data;

        public HostActions(HostData data)
        {
            this.data = data;
        }

        public void ShowMessageBox(object owner, string caption, string text, IconType icon)
        {
            MessageBox.Show(text, caption, MessageBoxButton.OK,
                icon == IconType.Error ? MessageBoxImage.Error : icon == IconType.Warning ? MessageBoxImage.Warning : MessageBoxImage.Information);
        }

        /// <summary>
        /// 1 for Yes or OK, 0 otherwise.
        /// </summary>
        public int ShowMessageBoxDailog(object owner, string caption, string text, MsgBoxButtons buttons)
        {
            MessageBoxResult res = MessageBox.Show(text, caption, buttons == MsgBoxButtons.YesNo ? MessageBoxButton.YesNo : buttons == MsgBoxButtons.OK ? MessageBoxButton.OK : MessageBoxButton.OKCancel);
            return res == MessageBoxResult.Yes || res == MessageBoxResult.OK ? 1 : 0;
        }

        public string GetApplicationAppDataPath()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "HostStandIn");
            Directory.CreateDirectory(path);
            return path;
        }

        public void AddLog(string msg, string category, LogMsgType type)
        {
            string line = DateTime.Now.ToString("HH:mm:ss") + " [" + type + "] " + category + ": " + msg;
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "host.log"), line + Environment.NewLine);
        }
    }
}

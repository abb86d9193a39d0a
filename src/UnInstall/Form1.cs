/*
 * Does all its work from the constructor. It asks any window titled P2 Heart Blood Pressure
 * Monitor to close, then starts msiexec from the system directory with the /package option and a
 * fixed product code. Finally it ends every running process whose name matches
 * Application.ProductName. The form has no border, is kept off the taskbar, and does not wait for
 * msiexec to finish.
 */
using System.Diagnostics;
using System.Windows.Forms;
using System;
using System.Runtime.InteropServices;

namespace Uninstall
{
    public class Form1 : Form
    {
        public const int WM_CLOSE = 0x10;

        private System.ComponentModel.IContainer components;

        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
        public static extern int PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        public Form1()
        {
            this.InitializeComponent();
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;

            // The work runs here inside the constructor, so it finishes before the form is ever
            // shown.
            DoUnInstall();
        }

        private void DoUnInstall()
        {
            //同一アプリ起動してる時は閉じさせる
            IntPtr hWnd = FindWindow(null, "P2 Heart Blood Pressure Monitor");
            // FindWindow returns IntPtr.Zero when no window has that title, so the close request
            // is sent only to an existing window.
            if (hWnd != IntPtr.Zero)
            {
                // PostMessage only queues WM_CLOSE and returns at once, so the target may still be
                // closing when msiexec starts.
                PostMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }

            using (Process p = new Process())
            {
                ProcessStartInfo psInfo = new ProcessStartInfo();
                psInfo.FileName = System.IO.Path.Combine(
                        System.Environment.SystemDirectory, "msiexec.exe");
                psInfo.Arguments = " /package {0819EAC5-A854-42DF-AF7D-E1687DD5BEEA}";
                psInfo.CreateNoWindow = true;

                p.StartInfo = psInfo;
                // Leaving the using block releases only the Process handle; the started msiexec
                // keeps running.
                p.Start();
            }
            killProcess(Application.ProductName);
        }

        private void killProcess(String ApplicationName)
        {
            int i;
            foreach (Process ps in Process.GetProcesses())
            {
                // Both names are lowercased, so the match ignores case.
                if (ps.ProcessName.ToLower() == ApplicationName.ToLower())
                {
                    for (i = 0; i < ps.Threads.Count; i++)
                    {
                        // スレッドの解放
                        ps.Threads[i]?.Dispose();
                    }
                    ps.Kill();
                }
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Form1";
        }
    }
}

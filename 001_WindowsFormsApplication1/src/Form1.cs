/*
 * Runs as a hidden launcher that compiles every .jspp and .jpp file found under a folder with
 * js++.exe, then reports the result. On load the form moves off-screen and starts its timer, and
 * the first tick does all the work. That tick collects matching files recursively from the folder
 * named by the first command-line argument and passes them as one quoted list to procCompile. An
 * optional second argument is put in front of the compiler arguments. The compiler's captured
 * output is shown in a message box, and then the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Linq;


namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // StartPosition is Manual, so this location holds and the window stays out of view.
            Location = new Point(-1000, -1000);
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the work run once, even though the timer would keep ticking
            // while the message box is open.
            timer1.Stop();
            try
            {
                string[] vArgs = Environment.GetCommandLineArgs();
                string vArgParam = "";

                string vLogText = "";
                if (vArgs.Length > 1)
                {
                    string vDirectory = vArgs[1];

                    if (vArgs.Length > 2)
                        vArgParam = vArgs[2] + " ";

                    string[] vPaths = Directory.GetFiles(vDirectory, "*", SearchOption.AllDirectories);
                    string vFiles = "";
                    foreach (string vPath in vPaths)
                    {
                        // Each match is appended as a space plus the quoted path, e.g. a.jspp and
                        // b.JPP give ` "a.jspp" "b.JPP"`; the extension check ignores case.
                        if (vPath.ToLower().EndsWith(".jspp") || vPath.ToLower().EndsWith(".jpp"))
                            vFiles += " \"" + vPath + "\"";
                    }

                    if (vFiles.Length > 0)
                        vLogText = procCompile(vArgParam, vFiles);

                    // An empty log means no files matched or the compiler printed nothing.
                    if (vLogText == "")
                        vLogText = "No files found!";

                    MessageBox.Show(vLogText, this.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text);
            }
            // Runs even after an exception, and also closes silently when no folder argument was
            // given.
            Close();
        }

        private int procCompileFolder(string vArgParam, string vDirectory)
        {
            int vCount = 0;
            string vFiles = "";
            foreach (string vPath in Directory.GetFiles(vDirectory))
            {
                // Unlike the tick handler, this checks only the top folder and matches extensions
                // case-sensitively, so the result is 0 or 1.
                if (vPath.EndsWith(".jspp") || vPath.EndsWith(".jpp"))
                    vFiles += " \"" + vPath + "\"";
            }
            if (vFiles.Length > 0)
            {
                vCount++;
                procCompile(vArgParam, vFiles);
            }
            return vCount;
        }

        private string procCompile(string vArgParam, string vArgFiles)
        {
            // Both stay empty if the parsing below throws, and an empty vDir later skips writing
            // output.log.
            string vDir = "";
            string vFileOut = "";

            try
            {
                // For ` "C:\p\src\a.jspp" "C:\p\src\b.jpp"` the first entry is `
                // "C:\p\src\a.jspp`; trimming gives the path, vFileOut becomes a.jspp and vDir
                // becomes C:\p.
                vDir = vArgFiles.Split(new string[] { "\" \"" }, StringSplitOptions.RemoveEmptyEntries)[0];
                vDir = vDir.TrimStart(" \"".ToCharArray());
                vDir = vDir.TrimEnd("\"".ToCharArray());
                vFileOut = Path.GetFileName(vDir);
                vDir = Path.GetDirectoryName(vDir);
                vDir = Directory.GetParent(vDir).FullName;//Backup 1 directory
            }
            catch { }
            // The compiler runs in the folder above the first file's folder, and output.log and a
            // single file's output are written there.

            Process vProcStart;
            // Only a single file gets an explicit -o output name.
            if (vArgFiles.Split(new string[] { "\" \"" }, StringSplitOptions.RemoveEmptyEntries).Count() > 1)//We have more than 1 file selected
            {
                vProcStart = new Process();
                vProcStart.StartInfo = new ProcessStartInfo()
                {
                    FileName = "js++.exe",
                    Arguments = vArgParam + vArgFiles.TrimStart(new char[] { ' ' }),
                    UseShellExecute = false,
                    WorkingDirectory = vDir,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
            }
            else
            {
                vProcStart = new Process();
                // The output name keeps the source extension, e.g. C:\p\a.jspp.js.
                vProcStart.StartInfo = new ProcessStartInfo()
                {
                    FileName = "js++.exe",
                    Arguments = vArgParam + vArgFiles.TrimStart(new char[] { ' ' }) + " -o \"" + Path.Combine(vDir, vFileOut) + ".js\"",
                    UseShellExecute = false,
                    WorkingDirectory = vDir,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
            }

            vProcStart.Start();
            string vOutput = "";
            // Reads until the compiler closes its output, rejoining lines with \r\n.
            while (!vProcStart.StandardOutput.EndOfStream)
            {
                vOutput += vProcStart.StandardOutput.ReadLine() + "\r\n";
            }
            vProcStart.Dispose();
            try
            {
                // Any failure while writing the log is ignored, and the output is still returned.
                if (vDir.Length > 0)
                    File.WriteAllText(vDir + "\\output.log", vOutput);
            }
            catch
            {
            }
            return vOutput;
        }
    }
}

/*
 * Runs hidden in the first launch, polling the shared memory block that later launches fill,
 * waiting until the quoted path list stops growing, then running js++.exe once with everything
 * collected. Each timer tick calls procReadCMD under the memory mutex; a changed list resets a
 * quiet-tick counter, and three quiet ticks end the wait. The compiler's output is captured, saved
 * as output.log beside the first file, shown in a message box, and the form closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Consecutive ticks on which the shared path list did not change; any change resets it to
        /// 0.
        /// </summary>
        private int intCount;
        /// <summary>
        /// Length of the list last seen. Later launches only append, so a different length means
        /// new paths; starting at 0 makes the first read always count, since the list holds at
        /// least a space.
        /// </summary>
        private int argsLen;

        private string mCMD = "";
        private string mArg = "";

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Far off screen keeps the window out of view while it only waits on the timer.
            Location = new Point(-1000, -1000);
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopped during the tick so a slow read or the blocking compiler run cannot overlap
            // another tick; it restarts only while still waiting.
            timer1.Stop();
            try
            {
                if (!procReadCMD(ref mCMD))
                {
                    intCount++;
                }
                else
                {
                    intCount = 0;
                }
                // With the 200 ms interval, the compiler starts after three unchanged reads, about
                // 600 ms after the last path arrived.
                if (intCount < 3)
                {
                    timer1.Start();
                }
                else
                {
                    var compiler = new System.Diagnostics.Process()
                    {
                        StartInfo = new System.Diagnostics.ProcessStartInfo()
                        {
                            FileName = "js++.exe",
                            Arguments = mArg + " " + mCMD.TrimStart(' '),
                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            CreateNoWindow = true
                        }
                    };

                    compiler.Start();
                    string strAll = "";
                    bool isCompile = false;
                    string strLine = "";
                    // Reads until the compiler closes its output, so the form blocks here until
                    // js++.exe ends.
                    while (!compiler.StandardOutput.EndOfStream)
                    {
                        strLine = compiler.StandardOutput.ReadLine()+ "\r\n";  
                        strAll += strLine;                      
                        // With --execute, everything up to and including the first line starting "
                        // OK " is dropped.
                        if (!isCompile && mArg.Contains("--execute") && strLine.StartsWith(" OK "))
                        {
                            strAll = "";
                            isCompile = true;
                        }
                    }
                    compiler.Dispose();
                    try
                    {
                        string strPath = "";
                        // From ' "C:\a\x.js" "C:\b\y.js"', splitting on the quote-space-quote gap
                        // and trimming gives C:\a\x.js, so output.log goes to C:\a. Any failure
                        // here is ignored so the message still shows.
                        strPath = mCMD.Split(new string[] { "\" \"" },StringSplitOptions.RemoveEmptyEntries)[0];
                        strPath = strPath.TrimStart(" \"".ToCharArray());
                        strPath = strPath.TrimEnd("\"".ToCharArray());
                        strPath = Path.GetDirectoryName(strPath);
                        if (strPath.Length > 0)
                        {
                            File.WriteAllText(strPath + "\\output.log", strAll);
                        }
                    }
                    catch { }

                    MessageBox.Show(strAll, "JS++");
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "JS++");
                Close();
            }
        }

        private bool procReadCMD(ref string strData)
        {
            MyClass info = null;
            bool rtn = false;
            Program.memMutex.WaitOne();
            try
            {
                using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting("MyMemoryMappedFile", MemoryMappedFileRights.ReadWrite))
                {
                    using (MemoryMappedViewStream stream = mmf.CreateViewStream(0, 0, MemoryMappedFileAccess.Read))
                    {
                        info = MyClass.ReadFrom(stream);
                    }

                    // The block is never cleared, so the whole list is taken each time; a null
                    // argument becomes empty so the command line can be built.
                    if (argsLen != info.Paths.Length)
                    {
                        argsLen = info.Paths.Length;                                        
                        strData = info.Paths;
                        mArg = info.Argument;
                        if (mArg == null)
                        {
                            mArg = "";
                        }
                        rtn = true;
                    }
                }
            }
            finally
            {
                // Released in finally so a read failure cannot leave later launches blocked on the
                // mutex.
                Program.memMutex.ReleaseMutex();
            }
            return rtn;
        }
    }
}

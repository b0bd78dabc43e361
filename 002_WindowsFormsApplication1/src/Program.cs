/*
 * Gathers several launches of the program, each usually given one file path, into a single compile
 * run. The launch that wins the named single-instance mutex creates a named 1 MB memory-mapped
 * block, writes its quoted path and optional argument, then hosts Form1 for as long as it runs.
 * Each later launch with a path opens the block, reads the record, appends its path, replaces the
 * argument if it has one, writes it back and exits. Every read and write of the block happens
 * under memMutex.
 */
using System;
using System.Windows.Forms;
using System.IO.MemoryMappedFiles;
using System.Threading;
using System.Text;
using System.IO;

namespace WindowsFormsApplication1
{
    /// <summary>
    /// Record shared through the block: Paths holds space-separated quoted file paths, Argument the
    /// extra compiler option.
    /// </summary>
    [Serializable]
    public class MyClass
    {
        public String Paths { get; set; }
        public String Argument { get; set; }

        /// <summary>
        /// Each field goes out as a presence flag then a length-prefixed UTF-8 string, so a null
        /// field reads back as null; ReadFrom must read the fields in this same order.
        /// </summary>
        public void WriteTo(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8);
            WriteValue(writer, Paths);
            WriteValue(writer, Argument);
            writer.Flush();
        }

        /// <summary>
        /// Reads from the stream's current position, which for a fresh view is the start of the
        /// block.
        /// </summary>
        public static MyClass ReadFrom(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream, Encoding.UTF8);
            MyClass info = new MyClass();
            info.Paths = ReadValue(reader);
            info.Argument = ReadValue(reader);
            return info;
        }

        private static void WriteValue(BinaryWriter writer, string value)
        {
            writer.Write(value != null);
            if (value != null)
            {
                writer.Write(value);
            }
        }

        private static string ReadValue(BinaryReader reader)
        {
            if (!reader.ReadBoolean())
            {
                return null;
            }
            return reader.ReadString();
        }
    }
    static class Program
    {
        /// <summary>
        /// Held by the first launch until it exits, so the 1 ms wait in Main fails for every launch
        /// made while the form runs.
        /// </summary>
        static Mutex SingleMutex;
        public static uint MessageId;
        /// <summary>
        /// Named mutex shared by all launches and Form1 to serialise access to the memory block.
        /// </summary>
        public static Mutex memMutex;

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool singleEx = false;
            string[] CmdArgs = Environment.GetCommandLineArgs();
            
            SingleMutex = new Mutex(false, "{B5157EBB-B0CA-40BC-9275-33772ADD4A80}");
            memMutex = new Mutex(false, "{B5157EBB-B0CA-40BC-9275-33772ADD4A80}MEM");
            
            // singleEx is never set true, so this reduces to trying the single-instance mutex for
            // 1 ms.
            if (singleEx || (!singleEx && SingleMutex.WaitOne(1, true)))
            {
                // 1 MB holds the encoded path list for more files than one compiler command line
                // can take; it must stay open for the life of the form, since later launches and
                // the form open it by name.
                using (MemoryMappedFile mmf = MemoryMappedFile.CreateNew("MyMemoryMappedFile", 1024 * 1024))
                {
                    // Held while the first record is written so the form's first poll cannot read
                    // a half-written block.
                    memMutex.WaitOne();
                    using (MemoryMappedViewStream stream = mmf.CreateViewStream())
                    {
                        MyClass mydata = new MyClass();
                        if (CmdArgs.Length > 1)
                        {
                            mydata.Paths = " \"" + CmdArgs[1] + "\"";
                            if (CmdArgs.Length > 2)
                            {
                                mydata.Argument = CmdArgs[2];
                            }
                        }
                        else
                        {
                            // A lone space keeps Paths non-null, so later launches can append to
                            // it and Form1 sees a non-zero length.
                            mydata.Paths = " ";
                        }
                        mydata.WriteTo(stream);
                        stream.Seek(0, SeekOrigin.Begin);
                    }
                    memMutex.ReleaseMutex();                    

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Form1());
                }
                memMutex.Close();
            }
            else
            {
                // A later launch with no path has nothing to add and exits without touching the
                // block.
                if (CmdArgs.Length > 1)
                {
                    MyClass info = null;
                    using (MemoryMappedFile mmf = MemoryMappedFile.OpenExisting("MyMemoryMappedFile", MemoryMappedFileRights.ReadWrite))
                    {
                        // Held from the read through the write so two later launches cannot both
                        // read the same list and lose one path.
                        memMutex.WaitOne();
                        try
                        {
                            using (MemoryMappedViewStream stream = mmf.CreateViewStream(0, 0, MemoryMappedFileAccess.Read))
                            {
                                info = MyClass.ReadFrom(stream);
                            }

                            using (MemoryMappedViewStream stream = mmf.CreateViewStream())
                            {
                                // ' "a.js"' becomes ' "a.js" "b.js"'; this growth is what Form1
                                // detects as new input. The newest launch's third argument
                                // replaces any earlier one.
                                info.Paths = info.Paths + " \"" + CmdArgs[1] + "\"";
                                if (CmdArgs.Length > 2)
                                {
                                    info.Argument = CmdArgs[2];
                                }
                                info.WriteTo(stream);
                                stream.Seek(0, SeekOrigin.Begin);
                            }
                        }
                        finally
                        {
                            memMutex.ReleaseMutex();
                        }
                    }
                    // Only this process's handle is closed; the block lives on in the first
                    // launch, which still holds it open.
                    memMutex.Close();
                }
            }
        }
    }
}

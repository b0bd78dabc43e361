/*
 * Runs each built program under mono against fresh temporary folders of script files and checks
 * the output.log it leaves. Folder builds the inputs, Run starts a program with arguments and
 * polls until the log is non-empty, and Root anchors every program path at the directory holding
 * the solution file.
 */
using System.Diagnostics;
using Xunit;

// Starts each built program under mono as the README does, with the js++.exe stand-in from
// stubs/ first on PATH, and reads the output.log that it writes.
public class ProgramTests
{
    static readonly string Root = FindRoot();

    static string FindRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Climbs parent directories from the test binary until one holds the solution file; if
        // none does, dir becomes null and the loop throws.
        while (!File.Exists(Path.Combine(dir.FullName, "WindowsFormsApplication1.slnx")))
            dir = dir.Parent!;
        return dir.FullName;
    }

    // Waits for the log, then ends the process, since its message box stays open.
    static string Run(string program, string workDir, string log, params string[] args)
    {
        var start = new ProcessStartInfo("mono") { WorkingDirectory = workDir };
        start.ArgumentList.Add(Path.Combine(Root, program, "bin", "Debug", "net48", "WindowsFormsApplication1.exe"));
        foreach (var arg in args)
            start.ArgumentList.Add(arg);
        // Putting stubs first makes its programs win the PATH lookup; the colon is the Unix
        // separator used by a mono run.
        start.Environment["PATH"] = Path.Combine(Root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH");
        start.Environment["MONO_IOMAP"] = "all";
        using var process = Process.Start(start)!;
        try
        {
            var deadline = DateTime.Now.AddSeconds(60);
            // An empty file counts as missing, so a log that is still being written keeps the wait
            // going; the wait fails early if the process exits or 60 seconds pass.
            while (!File.Exists(log) || new FileInfo(log).Length == 0)
            {
                Assert.False(process.HasExited, program + " ended without output.log");
                Assert.True(DateTime.Now < deadline, "no output.log from " + program);
                Thread.Sleep(200);
            }
            return File.ReadAllText(log);
        }
        finally
        {
            process.Kill();
        }
    }

    static string Folder(params string[] files)
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        foreach (var file in files)
        {
            string path = Path.Combine(dir, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path)!);
            // Each script prints its own relative path, so the log shows which inputs were run and
            // in what order.
            File.WriteAllText(path, "print(\"" + file + "\");\n");
        }
        return dir;
    }

    [Fact]
    public void FoldersSelectCompilesEveryMatchingFileInOneRunAndLogsAboveTheFolder()
    {
        string project = Folder("src/a.jspp", "src/sub/B.JPP", "src/c.txt");
        string folder = Path.Combine(project, "src");
        string work = Folder();
        // The working directory is a separate empty folder, so the last assert shows the log lands
        // beside src rather than in the working directory.
        string log = Run("001_WindowsFormsApplication1", work, Path.Combine(project, "output.log"), folder, "--execute");
        Assert.Contains("Compiling " + Path.Combine(folder, "a.jspp") + "\r\n", log);
        Assert.Contains("Compiling " + Path.Combine(folder, "sub", "B.JPP") + "\r\n", log);
        Assert.Contains(" OK  2 file(s) compiled\r\nprint(\"src/a.jspp\");\r\nprint(\"src/sub/B.JPP\");\r\n", log);
        // B.JPP shows that the extension match ignores case and reaches subfolders, while c.txt is
        // left out.
        Assert.DoesNotContain("c.txt", log);
        Assert.False(File.Exists(Path.Combine(work, "output.log")));
    }

    [Fact]
    public void FoldersSelectGivesSingleFileItsOutputAboveTheFolder()
    {
        string project = Folder("src/a.jspp");
        string work = Folder();
        string log = Run("001_WindowsFormsApplication1", work, Path.Combine(project, "output.log"), Path.Combine(project, "src"));
        Assert.Contains(" OK  1 file(s) compiled", log);
        Assert.Equal("print(\"src/a.jspp\");\n", File.ReadAllText(Path.Combine(project, "a.jspp.js")));
    }

    [Fact]
    public void MultifileSelectCompilesItsFileAndLogsBesideIt()
    {
        string folder = Folder("x.jspp");
        string file = Path.Combine(folder, "x.jspp");
        string log = Run("002_WindowsFormsApplication1", folder, Path.Combine(folder, "output.log"), file);
        Assert.Equal("Compiling " + file + "\r\n OK  1 file(s) compiled\r\n", log);
    }

    [Fact]
    public void MultifileSelectWithExecuteKeepsOnlyWhatFollowsOk()
    {
        string folder = Folder("x.jspp");
        string log = Run("002_WindowsFormsApplication1", folder, Path.Combine(folder, "output.log"), Path.Combine(folder, "x.jspp"), "--execute");
        // With --execute, the Compiling and OK lines are gone and only the script's printed output
        // remains.
        Assert.Equal("print(\"x.jspp\");\r\n", log);
    }
}

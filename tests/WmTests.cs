/*
 * Tests the Windows Mobile installer: its entry point with the licence window, and its
 * decompressor's overload that also updates a label. RunProgram calls the non-public Main through
 * reflection on the test thread, and a timer answers the licence window by clicking the named
 * button. It closes every other window, recording its name.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Install_WM_DALNOTRO;
using Xunit;

public class WmTests
{
    /// <summary>Runs the WM Program's Main, answering the licence with the named button; returns the windows that opened after it.</summary>
    static List<string> RunProgram(string licenceButton)
    {
        List<string> opened = new List<string>();
        // The timer ticks inside the message loop Main runs, so it can act on windows while Main
        // blocks.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // OpenForms is copied first because clicking or closing a form changes that collection
            // during the loop.
            foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
            {
                if (f is Form2)
                    Device.Button(f, licenceButton).PerformClick();
                else
                {
                    opened.Add(f.Name);
                    f.Close();
                }
            }
        };
        timer.Start();
        typeof(Form2).Assembly.GetType("Install_WM_DALNOTRO.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        timer.Stop();
        return opened;
    }

    [Fact]
    public void LicenceAcceptOpensTheInstallerAndRejectEndsIt()
    {
        // Rejecting the licence must open no further window.
        Assert.Empty(RunProgram("buttonReject"));
        Assert.Equal(new[] { "Form1" }, RunProgram("buttonAccept"));
    }

    [Fact]
    public void ExtractFilesWritesEntriesAndSkipsParentNamesAndUnwritableItems()
    {
        // Files are scanned from root, one level above dest, so an entry escaping dest with "..\x"
        // would be counted.
        string root = Path.Combine(Path.GetTempPath(), "dalnotro-test", "a");
        // dest/folder exists so the "folder" entry collides with a directory and cannot be
        // written.
        Directory.CreateDirectory(root + "/dest/folder");
        string package = Device.Package(Path.GetTempFileName(), ("bin\\GIS360Mobile.exe", Device.Bytes("exe")),
            ("..\\x", Device.Bytes("x")), ("folder", Device.Bytes("f")), ("maps\\data.txt.gz", Device.Gz("map data")));
        ProgressBar bar = new ProgressBar();
        Label label = new Label();
        // Four entries go in; 2 is expected back.
        Assert.Equal(2, new decompressor().extractfiles(package, root + "/dest", true, ref bar, ref label));
        Assert.Equal("exe", File.ReadAllText(root + "/dest/bin/GIS360Mobile.exe"));
        Assert.Equal("map data", File.ReadAllText(root + "/dest/maps/data.txt"));
        // Only the two valid files exist under root, so "..\x" was not written.
        Assert.Equal(2, Directory.GetFiles(root, "*", SearchOption.AllDirectories).Length);
        // The label keeps the last text the extraction set.
        Assert.Equal("Cleaning up before restart.", label.Text);
        Assert.True(File.Exists(package));
        File.Delete(package);
        Directory.Delete(Path.GetDirectoryName(root), true);
    }
}

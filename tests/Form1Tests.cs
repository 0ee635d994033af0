using System.IO;
using System.Windows.Forms;
using InstallDALNOTRO_CE;
using Xunit;

public class Form1Tests
{
    /// <summary>
    /// Shared check of a finished install: the plain entry is copied, the .gz entry is unpacked
    /// under its name without the suffix, and no package remains beside the exe.
    /// </summary>
    static void AssertInstalled(string folder)
    {
        Assert.Equal("exe", File.ReadAllText(folder + "/GIS360Mobile.exe"));
        Assert.Equal("map data", File.ReadAllText(folder + "/maps/data.txt"));
        Assert.False(File.Exists(folder + "/maps/data.txt.gz"));
        Assert.Empty(Directory.GetFiles(Device.ExeFolder, "*.bin"));
        // Both Start menu shortcuts must point at the folder passed in.
        Assert.Equal(ShortcutText(folder), File.ReadAllText(Device.Shortcut));
        Assert.Equal(ShortcutText(folder), File.ReadAllText(Device.ProgramsShortcut));
    }

    /// <summary>
    /// Builds the expected shortcut body: the quoted target with backslashes, prefixed by its
    /// length and '#'. For "/Program Files/GIS360Mobile" the target is "\Program
    /// Files\GIS360Mobile\GIS360Mobile.exe" in quotes, 46 characters, giving "46#" then the target.
    /// </summary>
    static string ShortcutText(string folder)
    {
        string target = "\"" + folder.Replace('/', '\\') + "\\GIS360Mobile.exe\"";
        return target.Length + "#" + target;
    }

    [Fact]
    public void ExistingInstallOffersOnlyUninstall()
    {
        // The GIS360main.dll written below marks the folder as an existing install; /NandFlash is
        // present so the NandFlash button would otherwise be a candidate.
        using (new Device("/Program Files/GIS360Mobile", "/NandFlash"))
        {
            File.WriteAllText("/Program Files/GIS360Mobile/GIS360main.dll", "dll");
            Device.BesideExe("wm_dalnotro_1.bin", Device.Program);
            Form1 form = Device.Form1();
            Assert.True(Device.Button(form, "button_uninstall").Visible);
            Assert.False(Device.Button(form, "button_InstallMain").Visible);
            Assert.False(Device.Button(form, "button_InstallNand").Visible);
        }
    }

    [Fact]
    public void NoPackageSaysBinaryMissingAndOffersNoInstall()
    {
        // No package is written beside the exe, so the form has nothing to install from.
        using (new Device("/Program Files", "/Storage Card"))
        {
            Form1 form = Device.Form1();
            Assert.Equal("Binary file missing!", form.Controls["label1"].Text);
            Assert.False(Device.Button(form, "button_InstallMain").Visible);
            Assert.False(Device.Button(form, "button_InstallCard").Visible);
            Assert.False(Device.Button(form, "button_uninstall").Visible);
        }
    }

    [Fact]
    public void HighestNumberedPackageIsUsed()
    {
        using (new Device("/Program Files"))
        {
            // The label must name _10, so numbers are compared as numbers (as text, "9" sorts
            // after "10"), and the non-numeric _x is not picked.
            foreach (string name in new[] { "wm_dalnotro_9.bin", "wm_dalnotro_10.bin", "wm_dalnotro_x.bin" })
                Device.BesideExe(name, Device.Program);
            Assert.Equal("Using wm_dalnotro_10.bin", Device.Form1().Controls["label1"].Text);
        }
    }

    [Fact]
    public void InstallToMainMemoryWritesFilesAndShortcuts()
    {
        // The device is named so its Messages can be read after the click.
        using (Device device = new Device("/Program Files"))
        {
            Device.BesideExe("wm_dalnotro_2.bin", Device.Program);
            Form1 form = Device.Form1();
            Device.Button(form, "button_InstallMain").PerformClick();
            AssertInstalled("/Program Files/GIS360Mobile");
            // Exactly one message box appears, and the form is disposed once the install ends.
            Assert.Equal(new[] { "Restarting the device BEFORE using DALNOTRO is recommended" }, device.Messages);
            Assert.True(form.IsDisposed);
        }
    }

    [Fact]
    public void InstallToCardWritesIntoTheCard()
    {
        using (new Device("/Program Files", "/Storage Card"))
        {
            Device.BesideExe("wm_dalnotro_2.bin", Device.Program);
            Form1 form = Device.Form1();
            // The card button's text names the card folder it will install to.
            Assert.Equal("Install to Storage Card", Device.Button(form, "button_InstallCard").Text);
            Device.Button(form, "button_InstallCard").PerformClick();
            AssertInstalled("/Storage Card/GIS360Mobile");
        }
    }

    /// <summary>
    /// \CF Card and \SD Card tie on free space, and \CF Card comes before \SD Card in Device's
    /// folder list, so the expected text names CF.
    /// </summary>
    [Fact]
    public void CardWithMostFreeSpaceWinsAndEarlierNameWinsATie()
    {
        // \Storage Card reports no free space (procfs); \CF Card and \SD Card share one file system.
        using (new Device("/Program Files", "/dev/shm/dalnotro-test/cf", "/dev/shm/dalnotro-test/sd"))
        {
            Device.symlink("/proc", "/Storage Card");
            Device.symlink("/dev/shm/dalnotro-test/cf", "/CF Card");
            Device.symlink("/dev/shm/dalnotro-test/sd", "/SD Card");
            Device.BesideExe("wm_dalnotro_2.bin", Device.Program);
            Assert.Equal("Install to CF Card", Device.Button(Device.Form1(), "button_InstallCard").Text);
        }
    }

    [Fact]
    public void InstallToNandFlashAddsShortcutAndAutoInstallEntry()
    {
        using (new Device("/Program Files", "/NandFlash/AutoInstall"))
        {
            // The middle line is an older DALNOTRO entry, which the install should replace.
            string[] old = { "a.exe,A,1", "\\NandFlash\\Old\\Dalnotro.exe,DALNOTRO,1", "b.exe,B,1" };
            File.WriteAllLines("/NandFlash/AutoInstall/Shutcut.ini", old);
            Device.BesideExe("wm_dalnotro_2.bin", Device.Program);
            Device.Button(Device.Form1(), "button_InstallNand").PerformClick();
            // On NandFlash the program folder is spelled GIS360mobile, unlike the other targets.
            AssertInstalled("/NandFlash/GIS360mobile");
            Assert.Equal(ShortcutText("/NandFlash/GIS360mobile"), File.ReadAllText("/NandFlash/GIS360Mobile.lnk"));
            // The old DALNOTRO line is dropped and the new one appended after the remaining lines.
            Assert.Equal(new[] { "a.exe,A,1", "b.exe,B,1", "\\NandFlash\\GIS360mobile\\GIS360mobile.exe,DALNOTRO,1" },
                File.ReadAllLines("/NandFlash/AutoInstall/Shutcut.ini"));
            // The .bak copy keeps the file exactly as it was before the install.
            Assert.Equal(old, File.ReadAllLines("/NandFlash/AutoInstall/Shutcut.ini.bak"));
        }
    }

    [Fact]
    public void FailedExtractionKeepsThePackageForARetry()
    {
        // A folder stands where the program file goes, so that entry cannot be written.
        using (Device device = new Device("/Program Files/GIS360Mobile/GIS360Mobile.exe", "/NandFlash"))
        {
            // The package is the one the first click fails on and the second click must still
            // find.
            Device.BesideExe("wm_dalnotro_2.bin", Device.Program);
            Form1 form = Device.Form1();
            Device.Button(form, "button_InstallMain").PerformClick();
            // The single message is the error; no restart advice is shown on failure.
            Assert.Equal(new[] { "Error.  Insufficient storage space?" }, device.Messages);
            Assert.Equal("Retry installation or Exit", form.Controls["label1"].Text);
            Assert.True(Device.Button(form, "button_InstallMain").Visible);
            Assert.True(Device.Button(form, "button_InstallNand").Visible);
            Assert.False(form.Controls["progressBar1"].Visible);
            // Removing the blocking folder lets the retry write the program file.
            Directory.Delete("/Program Files/GIS360Mobile/GIS360Mobile.exe");
            Device.Button(form, "button_InstallMain").PerformClick();
            AssertInstalled("/Program Files/GIS360Mobile");
            // Index 1, because Messages[0] is the error from the first attempt.
            Assert.Equal("Restarting the device BEFORE using DALNOTRO is recommended", device.Messages[1]);
        }
    }

    [Fact]
    public void UninstallRemovesTheInstallAndItsShortcuts()
    {
        using (Device device = new Device("/Program Files", "/NandFlash/AutoInstall"))
        {
            File.WriteAllLines("/NandFlash/AutoInstall/Shutcut.ini", new[] { "a.exe,A,1", "b.exe,B,1" });
            Device.BesideExe("wm_dalnotro_2.bin", Device.Program);
            Device.Button(Device.Form1(), "button_InstallNand").PerformClick();
            // The NandFlash install consumed the package, so a new one is written for the second
            // form.
            Device.BesideExe("wm_dalnotro_2.bin", Device.Program);
            Form1 form = Device.Form1();
            // This second form finds the NandFlash install and offers uninstall.
            Device.Button(form, "button_uninstall").PerformClick();
            Assert.False(Directory.Exists("/NandFlash/GIS360mobile"));
            Assert.False(File.Exists(Device.Shortcut));
            Assert.False(File.Exists(Device.ProgramsShortcut));
            Assert.False(File.Exists("/NandFlash/GIS360Mobile.lnk"));
            // Uninstall strips the DALNOTRO line and leaves the other entries in order.
            Assert.Equal(new[] { "a.exe,A,1", "b.exe,B,1" }, File.ReadAllLines("/NandFlash/AutoInstall/Shutcut.ini"));
            // Messages[0] is the restart advice from the install; index 1 comes from the
            // uninstall.
            Assert.Equal("Restarting the device BEFORE installing DALNOTRO is recommended", device.Messages[1]);
            Assert.True(Device.Button(form, "button_InstallMain").Visible);
            Assert.False(Device.Button(form, "button_uninstall").Visible);
        }
    }

    [Fact]
    public void UninstallFailsWhileAnotherInstallRemains()
    {
        // Two folders each hold the marker dll, so two installs exist at once.
        using (Device device = new Device("/Program Files/GIS360Mobile", "/Storage Card/GIS360Mobile"))
        {
            File.WriteAllText("/Program Files/GIS360Mobile/GIS360main.dll", "dll");
            File.WriteAllText("/Storage Card/GIS360Mobile/GIS360main.dll", "dll");
            Form1 form = Device.Form1();
            Device.Button(form, "button_uninstall").PerformClick();
            Assert.Equal(new[] { "Uninstall Failed" }, device.Messages);
            Assert.True(Device.Button(form, "button_uninstall").Visible);
        }
    }

    [Fact]
    public void DecompressorSkipsBadNamesAndUnwritableEntries()
    {
        // dest sits two levels below dalnotro-test so that an entry climbing out of dest still
        // lands inside the tree scanned below.
        string dest = Path.Combine(Path.GetTempPath(), "dalnotro-test", "a", "dest");
        // The sub/folder directory makes the "sub\folder" entry collide with an existing folder.
        Directory.CreateDirectory(dest + "/sub/folder");
        string package = Device.Package(Path.GetTempFileName(), ("/rooted", Device.Bytes("r")), ("", Device.Bytes("e")),
            ("sub\\..\\..\\up", Device.Bytes("u")), ("sub\\folder", Device.Bytes("f")), ("sub\\ok.txt", Device.Bytes("ok")));
        ProgressBar bar = new ProgressBar();
        // For these five entries the result is expected to be 4.
        Assert.Equal(4, new decompressor().extractfiles(package, dest, true, ref bar));
        // Scanning from dest's parent catches a/up too; the only file anywhere is sub/ok.txt.
        Assert.Equal(new[] { dest + "/sub/ok.txt" }, Directory.GetFiles(Path.GetDirectoryName(dest), "*", SearchOption.AllDirectories));
        Assert.False(File.Exists("/rooted"));
        // Extraction leaves the package file in place.
        Assert.True(File.Exists(package));
        File.Delete(package);
        Directory.Delete(Path.Combine(Path.GetTempPath(), "dalnotro-test"), true);
    }
}

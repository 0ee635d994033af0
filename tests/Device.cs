using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using InstallDALNOTRO_CE;

/// <summary>
/// The stand-in device: with MONO_IOMAP=all its folders lie at this machine's root. Removes them,
/// the packages beside the exe and any open window when the test ends.
/// </summary>
public class Device : IDisposable
{
    public static readonly string ExeFolder = Path.GetDirectoryName(typeof(Form1).Assembly.GetModules()[0].FullyQualifiedName);
    static readonly string[] Folders = { "\\Program Files", "\\Programme", "\\Storage Card", "\\CF Card", "\\SD Card", "\\NandFlash", "/dev/shm/dalnotro-test" };
    public static readonly string Shortcut = Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\GIS360Mobile.lnk";
    public static readonly string ProgramsShortcut = Environment.GetFolderPath(Environment.SpecialFolder.Programs) + "\\GIS360Mobile.lnk";

    /// <summary>Texts of the modal windows (MessageBox) closed so far.</summary>
    public readonly List<string> Messages = new List<string>();
    readonly Timer timer = new Timer { Interval = 50 };

    [DllImport("libc")]
    public static extern int symlink(string target, string link);

    public Device(params string[] folders)
    {
        Dispose();
        foreach (string folder in folders)
            Directory.CreateDirectory(folder);
        // Runs inside the modal loop of each MessageBox, and closes it.
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                Messages.Add(Text(f));
                f.Close();
            }
        };
        timer.Start();
    }

    public static string Text(Form f)
    {
        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        return text == null ? f.Text : (string)text.GetValue(f);
    }

    public static Form1 Form1()
    {
        Form1 form = new Form1();
        form.Show();
        return form;
    }

    public static Button Button(Form form, string name)
    {
        return (Button)form.Controls[name];
    }

    /// <summary>Writes a package in the installer's format: a count, then name, length and bytes each.</summary>
    public static string Package(string path, params (string Name, byte[] Data)[] entries)
    {
        using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write((ushort)entries.Length);
            foreach (var entry in entries)
            {
                writer.Write((ushort)entry.Name.Length);
                foreach (char c in entry.Name)
                    writer.Write((ushort)c);
                writer.Write((long)entry.Data.Length);
                writer.Write(entry.Data);
            }
        }
        return path;
    }

    public static string BesideExe(string name, params (string Name, byte[] Data)[] entries)
    {
        return Package(Path.Combine(ExeFolder, name), entries);
    }

    public static byte[] Bytes(string text)
    {
        return Encoding.ASCII.GetBytes(text);
    }

    public static byte[] Gz(string text)
    {
        MemoryStream memory = new MemoryStream();
        using (GZipStream gz = new GZipStream(memory, CompressionMode.Compress))
            gz.Write(Bytes(text), 0, text.Length);
        return memory.ToArray();
    }

    /// <summary>A package with a program, the dll that marks an install, and a .gz entry in a subfolder.</summary>
    public static readonly (string, byte[])[] Program = {
        ("GIS360Mobile.exe", Bytes("exe")), ("GIS360main.dll", Bytes("dll")), ("maps\\data.txt.gz", Gz("map data")) };

    public void Dispose()
    {
        timer.Stop();
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            f.Dispose();
        // A card made a link to another file system is unlinked, never emptied.
        foreach (string folder in Folders.Where(Directory.Exists))
            Directory.Delete(folder, !new DirectoryInfo(folder).Attributes.HasFlag(FileAttributes.ReparsePoint));
        File.Delete(Shortcut);
        File.Delete(ProgramsShortcut);
        foreach (string package in Directory.GetFiles(ExeFolder, "wm_dalnotro_*.bin"))
            File.Delete(package);
    }
}

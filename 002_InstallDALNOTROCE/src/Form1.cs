/*
 * Installs or removes the GIS360Mobile package on a Windows CE device from a single form. The
 * constructor first looks for an existing install. It then picks the highest-numbered
 * wm_dalnotro_*.bin next to the executable and the storage card with the most free space, and
 * PresentButtons turns those fields into either the uninstall button or the install buttons that
 * fit the device. Each install button hands the package to decompressor.extractfiles along with
 * the form's progress bar, then writes Start Menu shortcuts; the NandFlash variant also updates
 * the AutoInstall list. Uninstall deletes the found folder, its shortcuts and its AutoInstall
 * entry, then rescans to confirm the removal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;

namespace InstallDALNOTRO_CE
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// GetDiskFreeSpaceEx from the Windows CE core library. The three byte counts come back
        /// through the out parameters, and freediskspace uses only the first.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetDiskFreeSpaceEx", SetLastError = true)]
        public static extern int GetDiskFreeSpaceEx(string DirectoryName, out ulong FreeBytesAvailable, out ulong TotalBytesAvailable, out ulong TotalFreeBytes);

        /// <summary>
        /// Root-relative path of the card chosen by StorageCardWithMaxSpace, such as "\SD Card", or
        /// empty when none was found. An empty value hides the card button.
        /// </summary>
        String largestcard = "";
        /// <summary>
        /// Bare file name of the chosen package, or empty when no usable binary was found. The
        /// click handlers join it to the executable's folder.
        /// </summary>
        String bestbin = "";
        /// <summary>
        /// Folder holding GIS360main.dll as found by TestForDALNOTRO. A non-empty value means an
        /// install exists, and then only Uninstall is offered.
        /// </summary>
        String existingfolder = "";

        /// <summary>
        /// Set in the constructor from whether \NandFlash exists, and decides whether the NandFlash
        /// button is shown.
        /// </summary>
        bool hasNandFlash;
        /// <summary>
        /// Makes Form1_Paint run its platform check only on the first paint.
        /// </summary>
        bool OStestdone = false;

        public Form1()
        {
            InitializeComponent();

            // Runs before PresentButtons so that existingfolder already decides between the
            // uninstall and install layouts.
            TestForDALNOTRO();

            // Folder that holds this executable, where the packages are expected to sit.
            String foldername = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            String[] binfilelist = Directory.GetFiles(foldername, "wm_dalnotro_*.bin");
            if( binfilelist.Length < 1)
            {
                label1.Text = "No binaries found";
                label1.Refresh();
            }
            else
            {
                int best = -1;
                // The largest number wins by numeric comparison, so wm_dalnotro_12.bin beats
                // wm_dalnotro_9.bin. On equal numbers, such as 012 and 12, the first file listed
                // is kept because the test is strict.
                foreach (var bfile in binfilelist)
                {
                    int pos = bfile.LastIndexOf("dalnotro_");
                    if (pos > 0)
                    {
                        // Cuts from the suffix start and then drops the 4-character ".bin", e.g.
                        // "...\wm_dalnotro_12.bin" gives "12". A non-numeric suffix makes Parse
                        // throw, and that file is skipped.
                        String s = bfile.Substring(pos+9);
                        s = s.Substring(0, s.Length - 4);
                        try {
                            int number = Int32.Parse(s);
                            if (number > best)     
                            {
                                best = number;
                                // pos-3 is the start of "wm_", so bestbin is the bare file
                                // name, e.g. "wm_dalnotro_12.bin". The click handlers join it to the
                                // folder.
                                bestbin = bfile.Substring(pos-3);
                            }
                        }
                        catch { }
                    }
                }
            }

            if (bestbin != "")
            {
                label1.Text = "Using " + bestbin;
            }
            else
            {
                label1.Text = "Binary file missing!";
            }

            largestcard = StorageCardWithMaxSpace();
            if (largestcard != "")
            {
                // Substring(1) drops the leading backslash, so "\SD Card" labels the button
                // "Install to SD Card".
                button_InstallCard.Text = "Install to " + largestcard.Substring(1);
            }

            hasNandFlash = Directory.Exists("\\NandFlash");

            // Needs existingfolder, bestbin, largestcard and hasNandFlash to be set already, which
            // is why it comes last.
            PresentButtons();    

        }

        /// <summary>
        /// Chooses one of three layouts. An existing install shows only Uninstall, and no install
        /// with no binary shows no buttons. Otherwise Main is offered, Card only when a card was
        /// found, and NandFlash only when that folder exists.
        /// </summary>
        void PresentButtons()
        {
            if (existingfolder == "")        // not already installed
            {
                button_uninstall.Enabled = false;
                button_uninstall.Visible = false;


                if (bestbin == "")           // no binary to install
                {
                    button_InstallCard.Enabled = false;
                    button_InstallCard.Visible = false;
                    button_InstallNand.Visible = false;
                    button_InstallMain.Enabled = false;
                    button_InstallMain.Visible = false;
                }
                else
                {
                    button_InstallMain.Enabled = true;
                    button_InstallMain.Visible = true;
                    button_InstallCard.Enabled = (largestcard != "");
                    button_InstallCard.Visible = (largestcard != "");
                    button_InstallNand.Visible = hasNandFlash;
                    button_InstallNand.Enabled = hasNandFlash;
                }
            }
            else
            {                               // already installed
                button_uninstall.Enabled = true;
                button_uninstall.Visible = true;

                button_InstallCard.Enabled = false;
                button_InstallCard.Visible = false;
                button_InstallMain.Enabled = false;
                button_InstallMain.Visible = false;
                button_InstallNand.Enabled = false;
                button_InstallNand.Visible = false;
            }
        }


        /// <summary>
        /// Replaces any existing file at filename with linkdata, written as text.
        /// </summary>
        void MakeOneShortcut(string filename, string linkdata)
        {
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            StreamWriter sw = new StreamWriter(filename);
            sw.Write(linkdata);
            sw.Close();
        }
        /// <summary>
        /// Writes the same shortcut to the Start Menu and Programs folders. The content is the
        /// quoted target's character count padded to at least two digits, then a #, then the quoted
        /// target. For "\Program Files\GIS360Mobile\GIS360Mobile.exe" the quoted form has 46
        /// characters, giving 46#"\Program Files\GIS360Mobile\GIS360Mobile.exe".
        /// </summary>
        void ShortCuts_Make(string linktargetname)
        {
            string linkcore;
            linkcore = '"' + linktargetname + '"';
            MakeOneShortcut(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\GIS360Mobile.lnk", linkcore.Length.ToString("D2") + "#" + linkcore);
            MakeOneShortcut(Environment.GetFolderPath(Environment.SpecialFolder.Programs) + "\\GIS360Mobile.lnk", linkcore.Length.ToString("D2") + "#" + linkcore);

            return;
        }

        /// <summary>
        /// Returns the bytes available to the caller on the volume holding targetdir, or 0 if the
        /// native call throws, for example when coredll.dll cannot be loaded.
        /// </summary>
        private ulong freediskspace(string targetdir)
        {
            try
            {
                ulong FreeBytesAvailable = 0;
                ulong TotalBytesAvailable = 0;
                ulong TotalFreeBytes = 0;
                GetDiskFreeSpaceEx(targetdir,
                    out FreeBytesAvailable, out TotalBytesAvailable, out TotalFreeBytes);
                return FreeBytesAvailable;
            }
            catch { return 0; }
        }

        /// <summary>
        /// Checks three fixed card folders in order and keeps the one with the most free bytes.
        /// Because best starts at 0 and the test is strict, a card reporting 0 free bytes is never
        /// picked and ties keep the earlier name. The result is empty when no card qualifies.
        /// </summary>
        private string StorageCardWithMaxSpace()
        {
            ulong best = 0;
            ulong thissize;
            String bestname = "";

            if (Directory.Exists("\\Storage Card"))
            {
                thissize = freediskspace("\\Storage Card");
                if (thissize > best)
                {
                    bestname = "\\Storage Card";
                    best = thissize;
                }
            }
            if (Directory.Exists("\\CF Card"))
            {
                thissize = freediskspace("\\CF Card");
                if (thissize > best)
                {
                    bestname = "\\CF Card";
                    best = thissize;
                }
            }
            if (Directory.Exists("\\SD Card"))
            {
                thissize = freediskspace("\\SD Card");
                if (thissize > best)
                {
                    bestname = "\\SD Card";
                    best = thissize;
                }
            }


            return bestname;
        }


        private void button_InstallMain_Click(object sender, EventArgs e)
        {
            string targetfolder = "";
            // If neither folder exists, targetfolder stays empty. extractfiles prefixes each entry
            // name with a backslash, so the entries then go directly under the root.
            if (System.IO.Directory.Exists("\\Program Files"))
            {
                targetfolder = "\\Program Files\\GIS360Mobile";
            }
            else if (System.IO.Directory.Exists("\\Programme"))
            {
                targetfolder = "\\Programme\\GIS360Mobile";
            }

            label1.Text = targetfolder;

            decompressor deco = new decompressor();
            String foldername = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            // ShowProgressBar must run before extraction so that the progress bar, which sits where
            // the install buttons are, is visible while extractfiles updates it.
            ShowProgressBar();
            // Passing true deletes the package once every entry was written, so a failed install
            // can be retried. A return of 0 means no errors.
            if (deco.extractfiles(foldername + "\\" + bestbin, targetfolder, true, ref progressBar1) == 0)
            {
                // Runs only after a clean extraction. The form then closes, so no further install
                // can be started from it.
                ShortCuts_Make(targetfolder + "\\GIS360Mobile.exe");
                label1.Text = "Process finished";
                label1.Refresh();
                MessageBox.Show("Restarting the device BEFORE using DALNOTRO is recommended");
                this.Close();
            }
            else
            {
                MessageBox.Show("Error.  Insufficient storage space?");
                // ShowInstallButtons hides the progress bar and shows the install buttons again
                // with a retry prompt.
                ShowInstallButtons();
            }
        }

        /// <summary>
        /// Same flow as button_InstallMain_Click, with the folder placed on the card picked at
        /// startup, for example "\SD Card\GIS360Mobile".
        /// </summary>
        private void button_InstallCard_Click(object sender, EventArgs e)
        {
            string targetfolder = largestcard + "\\GIS360Mobile";
            label1.Text = targetfolder;

            decompressor deco = new decompressor();
            String foldername = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            ShowProgressBar();
            if (deco.extractfiles(foldername + "\\" + bestbin, targetfolder, true, ref progressBar1) == 0)
            {
                ShortCuts_Make(targetfolder + "\\GIS360Mobile.exe");
                label1.Text = "Process finished";
                label1.Refresh();
                MessageBox.Show("Restarting the device BEFORE using DALNOTRO is recommended");
                this.Close();
            }
            else
            {
                MessageBox.Show("Error.  Insufficient storage space?");
                ShowInstallButtons();
            }
        }



        /// <summary>
        /// Runs the same extraction as the other targets, followed by two extra steps: a shortcut
        /// file in \NandFlash itself and an entry in the AutoInstall list via ShutCutAdd.
        /// </summary>
        private void button_InstallNand_Click(object sender, EventArgs e)
        {
            string targetfolder = "\\NandFlash\\GIS360mobile";
            label1.Text = targetfolder;

            decompressor deco = new decompressor();
            String foldername = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            ShowProgressBar();
            if (deco.extractfiles(foldername + "\\" + bestbin, targetfolder, true, ref progressBar1) == 0)
            {
                ShortCuts_Make(targetfolder + "\\GIS360Mobile.exe");

                String linkcore;
                linkcore = '"' + targetfolder + "\\GIS360Mobile.exe" + '"';
                // Uses the same text format that ShortCuts_Make writes, here placed in the
                // \NandFlash root.
                MakeOneShortcut("\\NandFlash\\GIS360Mobile.lnk", linkcore.Length.ToString("D2") + "#" + linkcore);
                ShutCutAdd(targetfolder + "\\GIS360Mobile.exe");


                label1.Text = "Process finished";
                label1.Refresh();
                MessageBox.Show("Restarting the device BEFORE using DALNOTRO is recommended");

                this.Close();
            }
            else
            {
                MessageBox.Show("Error.  Insufficient storage space?");
                ShowInstallButtons();
            }
        }




        /// <summary>
        /// Returns the file's lines in order. On any error it shows the message and returns the
        /// lines read so far, which may be none, so callers cannot tell a failed read from a short
        /// file.
        /// </summary>
        public List<string> ReadText(string textfilename)
        {
            List<string> myList = new List<string>();
            try
            {
                using (StreamReader sr = new StreamReader(textfilename))
                {
                    String line;
                    // Read lines from the file until the end of 
                    // the file is reached.
                    while ((line = sr.ReadLine()) != null)
                    {
                        myList.Add(line);
                    }
                    sr.Close();
                }
                return myList;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message,"Read Error");
            }
            return myList;
        }

        /// <summary>
        /// Rewrites the file as ASCII lines after copying the old one to name.bak, replacing any
        /// older backup. Returns false, after showing a message, if the copy or the write throws. A
        /// failed delete of the old file is ignored and left to the writer, which overwrites the
        /// file because append is false.
        /// </summary>
        public bool WriteText(string textfilename, List<string> list)
        {
            try
            {
                if (File.Exists(textfilename))
                {
                    if (File.Exists(textfilename + ".bak"))
                    {
                        File.Delete(textfilename + ".bak");
                    }
                    File.Copy(textfilename, textfilename + ".bak");
                }


                try
                {
                    if (File.Exists(textfilename))
                    {
                        File.Delete(textfilename);
                    }
                }
                catch { }

                StreamWriter writer = new StreamWriter(textfilename, false, System.Text.Encoding.ASCII);

                if (writer != null)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        writer.WriteLine(list[i]);
                    }
                    writer.Close();
                }
                else
                {
                    MessageBox.Show("Failed: " + textfilename);
                    return (false);
                }

            }
            catch
            {
                MessageBox.Show("Failed: " + textfilename);

                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Replaces every line mentioning dalnotro, in any case, with one fresh entry, so repeated
        /// installs leave a single entry.
        /// </summary>
        private void ShutCutAdd(string appaddress)
        {
            List<string> work = new List<string>();
            string autoinstallfolder = @"\NandFlash\AutoInstall";

            // Does nothing unless the AutoInstall list already exists, and never creates the file.
            if (Directory.Exists(autoinstallfolder) && File.Exists(autoinstallfolder+"\\Shutcut.ini"))
            {
                work = ReadText(autoinstallfolder+"\\Shutcut.ini");
                if (work.Count > 0)
                {
                    int i = 0;
                    // i advances only when a line is kept, because RemoveAt shifts later lines
                    // down. With the lines a, "x dalnotro", "DALNOTRO y", b, the loop keeps a,
                    // removes the next two at index 1 and ends with a, b.
                    while (i < work.Count)
                    {
                        if (work[i].ToLower().Contains("dalnotro"))
                        {
                            work.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
                // Appended after the filter, so the fresh entry is the last line of the written
                // list.
                work.Add(@"\NandFlash\GIS360mobile\GIS360mobile.exe,DALNOTRO,1");

                WriteText(autoinstallfolder + "\\Shutcut.ini", work);
            }
        }

        /// <summary>
        /// Same filter as ShutCutAdd without adding an entry.
        /// </summary>
        private void ShutCutRemove()
        {
            List<string> work = new List<string>();
            string autoinstallfolder = @"\NandFlash\AutoInstall";
            // Like ShutCutAdd, changes nothing when the list file is missing.
            if (Directory.Exists(autoinstallfolder) && File.Exists(autoinstallfolder + "\\Shutcut.ini"))
            {
                work = ReadText(autoinstallfolder + "\\Shutcut.ini");
                if (work.Count > 0)
                {
                    int i = 0;
                    while (i < work.Count)
                    {
                        if (work[i].ToLower().Contains("dalnotro"))
                        {
                            work.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
                // The filtered list is written back even if nothing was removed, which still
                // refreshes the .bak copy.
                WriteText(autoinstallfolder + "\\Shutcut.ini", work);
            }
        }

        /// <summary>
        /// Reverses ShowProgressBar after a failed install.
        /// </summary>
        private void ShowInstallButtons()
        {
            button_InstallMain.Visible = true;
            button_InstallMain.Show();
            button_InstallCard.Visible = true;
            button_InstallCard.Show();
            button_InstallNand.Visible = true;
            button_InstallNand.Show();
            progressBar1.Visible = false;
            progressBar1.Hide();
            label1.Text = "Retry installation or Exit";
            this.Refresh();
        }
        /// <summary>
        /// Hides the install buttons and shows the bar in their place. It repaints at once because
        /// extraction runs on the UI thread, and no paint messages are handled until the extraction
        /// returns.
        /// </summary>
        private void ShowProgressBar()
        {
            button_InstallMain.Visible = false;
            button_InstallMain.Hide();
            button_InstallCard.Visible = false;
            button_InstallCard.Hide();
            button_InstallNand.Visible = false;
            button_InstallNand.Hide();
            progressBar1.Visible = true;
            progressBar1.Show();
            label1.Text = "Installing GIS360Mobile...";
            this.Refresh();
        }

        private void Form1_Paint(object sender, PaintEventArgs e)
        {
            if (OStestdone == true)
                return;

            OStestdone = true;

            try
            {
                OperatingSystem os = Environment.OSVersion;
                String myPlatform = os.Platform.ToString();
                // Platform names are compared by prefix. A desktop reports names such as Win32NT,
                // which match "win32", and label2 then covers the form with its warning. WinCE
                // matches none of the prefixes, so on a device the buttons stay in view.
                if (myPlatform.ToLower().StartsWith("windows"))
                {
                    label2.Visible = true;
                    label2.BringToFront();
                }
                if (myPlatform.ToLower().StartsWith("win32"))
                {
                    label2.Visible = true;
                    label2.BringToFront();
                }
                if (myPlatform.ToLower().StartsWith("win64"))
                {
                    label2.Visible = true;
                    label2.BringToFront();
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Looks exactly two levels below the root for GIS360main.dll, for example in \Program
        /// Files\GIS360Mobile or \SD Card\GIS360Mobile. When several folders match, the last one
        /// found is kept. The field is never cleared here, so a caller that needs a fresh result
        /// must empty it first.
        /// </summary>
        private bool TestForDALNOTRO()
        {
            String[] folders = Directory.GetDirectories("\\");

            String[] subfolders;
            String[] matchingfiles;
            foreach (String folder in folders)
            {
                // Rebuilds each folder as a root-relative path from its last name part before
                // listing its subfolders.
                subfolders = Directory.GetDirectories("\\" + Path.GetFileName(folder));
                foreach (String subfolder in subfolders)
                {
                    matchingfiles = Directory.GetFiles(subfolder, "GIS360main.dll");
                    if(matchingfiles.Length > 0)
                    {
                        existingfolder = subfolder;
                    }
                }
            }

            return (existingfolder != "");
        }

        /// <summary>
        /// Swallows any deletion error, including a missing file, so cleanup can continue.
        /// </summary>
        void AttemptFileDelete(String filename)
        {
            try { File.Delete(filename); } catch { }
        }


        /// <summary>
        /// Removes the install found at startup. It counts files to size the progress bar, deletes
        /// files and folders, and removes the AutoInstall entry and shortcuts. It then rescans with
        /// TestForDALNOTRO to report whether anything is left, and refreshes the buttons.
        /// </summary>
        private void button_uninstall_Click(object sender, EventArgs e)
        {
            if (existingfolder != "")
            {
                int files = 0;
            // Counts files in the folder itself and in each direct subfolder; deeper levels are
            // neither counted nor deleted. With 3 files at the top level and 2 in one subfolder,
            // Maximum becomes 5 and the bar ends at 5.
            String[] subfolders = Directory.GetDirectories(existingfolder);
            String[] filelist;
            foreach (String subdir in subfolders)
            {
                filelist = System.IO.Directory.GetFiles(subdir, "*.*");
                files += filelist.Length;
            }
            filelist = System.IO.Directory.GetFiles(existingfolder, "*.*");
            if (filelist.Length > 0)
            {
                files += filelist.Length;
            }

            if (files > 0)
            {
                int i = 0;
                progressBar1.Minimum = 0;
                progressBar1.Maximum = files;
                progressBar1.Value = 0;
                progressBar1.Show();
                progressBar1.BringToFront();

                subfolders = Directory.GetDirectories(existingfolder);
                foreach (String subdir in subfolders)
                {
                    filelist = System.IO.Directory.GetFiles(subdir, "*.*");

                    if (filelist.Length > 0)
                    {
                        foreach (String f in filelist)
                        {
                            AttemptFileDelete(f);
                            i++;
                            progressBar1.Value = i;
                            progressBar1.Refresh();
                        }
                    }
                    try
                    {
                        // Each subfolder is deleted only if it became empty. If a file or a nested
                        // folder remains, Delete throws and the error is ignored, which leaves the
                        // top folder non-empty too.
                        Directory.Delete(subdir);
                    }
                    catch { }
                }

                try
                {
                    filelist = System.IO.Directory.GetFiles(existingfolder, "*.*");

                    if (filelist.Length > 0)
                    {
                        foreach (String f in filelist)
                        {
                            AttemptFileDelete(f);
                            i++;
                            progressBar1.Value = i;
                            progressBar1.Refresh();
                        }
                    }

                    // A failure here is ignored. The rescan below decides success by whether
                    // GIS360main.dll is still found.
                    System.IO.Directory.Delete(existingfolder);
                }
                catch { }

                try
                {
                    ShutCutRemove();
                }
                catch { }

                // Deletes each shortcut name the installers write, plus a Start Menu\Programme
                // entry. AttemptFileDelete ignores files that are missing.
                AttemptFileDelete(Environment.GetFolderPath(Environment.SpecialFolder.Programs) + "\\GIS360Mobile.lnk");
                AttemptFileDelete(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu) + "\\GIS360Mobile.lnk");
                AttemptFileDelete(@"\Windows\Start Menu\Programme\DALNOTRO.lnk");
                AttemptFileDelete(@"\NandFlash\GIS360Mobile.lnk");   
             
                
               // Cleared before TestForDALNOTRO, which only sets the field on a match. If a match
               // remains, the field is set again and "Uninstall Failed" is shown.
               existingfolder = "";

            }
            }

            // Runs even when existingfolder was empty on entry, so the messages and buttons below
            // follow a fresh scan.
            TestForDALNOTRO();
            if ( existingfolder != "")
            {
                MessageBox.Show("Uninstall Failed");
            }


            progressBar1.Hide();
            progressBar1.SendToBack();
            // With the install gone, PresentButtons brings back the install buttons; otherwise
            // Uninstall stays.
            PresentButtons();
            if(existingfolder=="")
            {
                MessageBox.Show("Restarting the device BEFORE installing DALNOTRO is recommended");
            }



        }   

    }
}

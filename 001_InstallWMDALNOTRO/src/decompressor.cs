/*
 * Unpacks a single package file into a destination folder, showing progress on the given bar and
 * label. The package is read in order: a UInt16 item count, then for each item a UInt16 name
 * length, that many UInt16 character codes, an Int64 byte length and the raw bytes. Items ending
 * in ".gz" are expanded through decompressFile and the compressed copy is removed. The return
 * value counts the failures, and the package itself is deleted only when that count is zero.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Install_WM_DALNOTRO
{
    public class decompressor
    {
        /// <summary>
        /// Returns 0 when every item was written, and any expansion succeeded; each skipped,
        /// unwritable or unexpanded item adds one, as does a failure while reading the package.
        /// Items written before a failure stay on disk.
        /// </summary>
        public Int32 extractfiles(string FileName, string destfolder, Boolean DeleteOnCompletion, ref System.Windows.Forms.ProgressBar PB, ref System.Windows.Forms.Label feedlab)
        {

            string extractingText = "Extracting ";
            string ofCountText = " of ";


            Int32 errorCount = 0;
            FileStream fs = null;

            try
            {
                fs = new FileStream(FileName, FileMode.Open);
                BinaryReader binRead = new BinaryReader(fs);

                bool decompress = true;
                // The count is a UInt16, so a package holds at most 65535 items.
                UInt16 nbrFiles = binRead.ReadUInt16();
                PB.Value = 0;
                PB.Minimum = 0;
                PB.Maximum = nbrFiles;

                PB.Visible = true;

                PB.Show();
                PB.BringToFront();

                feedlab.Text = "Extracting files...";
                feedlab.Update();

                // Built once before the loop, so for three items the label reads "Extracting 0 of
                // 3", then 1 and 2.
                ofCountText = ofCountText + nbrFiles.ToString();
                for (int index = 0; index < nbrFiles; index++)
                {

                    // The index is zero-based, so the bar stops at Maximum minus one and never
                    // shows full inside the loop.
                    PB.Value = index;
                    PB.Update();

                    feedlab.Text = extractingText + index.ToString() + ofCountText;
                    feedlab.Update();


                    string fileName = "";
                    UInt16 strlength = binRead.ReadUInt16();
                    // Each character is a UInt16 code cast straight to char, so a name of length 5
                    // takes 10 bytes.
                    for (int i = 0; i < strlength; i++) fileName += (char)binRead.ReadUInt16();
                    long filelength = binRead.ReadInt64();

                    string savFile = destfolder + "\\" + fileName;
                    // Names such as "..\x" that resolve outside destfolder are rejected, and their
                    // bytes are read and discarded to reach the next header.
                    if (!IsInsideFolder(destfolder, savFile))
                    {
                        for (long i = 0; i < filelength; i++) binRead.ReadByte();
                        errorCount++;
                        continue;
                    }
                    string itemFolder = System.IO.Path.GetDirectoryName(savFile);
                    // A failure to create the folder is ignored here; it surfaces as a failed file
                    // open below.
                    try
                    {
                        if (!System.IO.Directory.Exists(itemFolder))
                        {
                            System.IO.Directory.CreateDirectory(itemFolder);
                        }
                    }
                    catch {

                    }


                    //create the new file
                    long nextitem = binRead.BaseStream.Position + filelength;
                    // Null until the constructor succeeds.
                    FileStream outStream = null;
                    try
                    {
                        outStream = new FileStream(savFile, FileMode.Create);
                        BinaryWriter binWrite = new BinaryWriter(outStream);
                        // Copies one byte at a time, so the reader advances exactly filelength
                        // bytes on success.
                        for (long i = 0; i < filelength; i++) binWrite.Write(binRead.ReadByte());
                        try
                        {
                            binWrite.Close();
                        }
                        catch
                        {
                        }
                        try
                        {
                            outStream.Close();
                        }
                        catch
                        {
                        }
                    }
                    catch
                    {

                        errorCount++;
                        // If the open itself failed, outStream is null and the Close call throws,
                        // which this empty catch absorbs.
                        try { outStream.Close(); } catch { }
                        // The rest of the item's bytes are skipped so the reader stays aligned on
                        // the next item's header.
                        binRead.BaseStream.Seek(nextitem, SeekOrigin.Begin);
                    }


                    //check to see if the file is compressed and decompress 
                    if (decompress && savFile.ToLower().EndsWith(".gz"))
                    {
                        //decompress file here
                        try
                        {
                            // The .gz file is deleted only after a full expansion, so a failed one
                            // leaves it for inspection.
                            bool ok = decompressFile(savFile);

                            if (ok)
                            {
                                System.IO.File.Delete(savFile);
                            }
                            else
                            {
                                errorCount++;
                            }

                        }
                        catch
                        {

                            errorCount++;
                        }

                    }

                } //end of loop


                feedlab.Text = "Cleaning up before restart.";
                feedlab.Update();

                try
                {
                    binRead.Close();
                }
                catch { }
                try
                {
                    fs.Close();
                }
                catch { }

                try
                {
                    // After any failure the package stays, so it can be read again.
                    if (DeleteOnCompletion && errorCount == 0)
                    {
                        System.IO.File.Delete(FileName);
                    }
                }
                catch
                {

                }
            }
            catch
            {
                errorCount++;
                // Reached when the package cannot be opened or a header read runs past the end;
                // binRead is not closed separately.
                try { fs.Close(); } catch { }
            }

            return errorCount;


        }


        private static bool IsInsideFolder(string baseFolder, string path)
        {
            try
            {
                // The trailing separator makes the prefix check stop at a folder boundary: with
                // base "\Temp\pkg", "\Temp\pkg2\x" fails because it does not start with
                // "\Temp\pkg\".
                string root = System.IO.Path.GetFullPath(baseFolder + "\\");
                string full = System.IO.Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // Paths that GetFullPath cannot resolve are treated as outside the folder.
                return false;
            }
        }


        /// <summary>
        /// Returns true only when the whole stream was read to its end; any exception, including a
        /// corrupt gzip stream, gives false.
        /// </summary>
        public bool decompressFile(string filename)
        {
            bool check = false;
            try
            {
                System.IO.FileInfo fileToDecompress = new System.IO.FileInfo(filename);
                using (System.IO.FileStream inFile = fileToDecompress.OpenRead())
                {

                    string currentFileName = fileToDecompress.FullName;
                    // Drops the last three characters, so "\dest\a.txt.gz" becomes "\dest\a.txt";
                    // an existing file of that name is overwritten.
                    string newFileName = currentFileName.Substring(0, currentFileName.Length - 3);
                    using (System.IO.FileStream outFile = System.IO.File.Create(newFileName))
                    {
                        using (System.IO.Compression.GZipStream Decompress = new System.IO.Compression.GZipStream(inFile, System.IO.Compression.CompressionMode.Decompress))
                        {
                            byte[] buffer = new byte[4096];
                            int numRead;
                            // Read returns 0 only at the end of the decompressed data, which ends
                            // the copy.
                            while ((numRead = Decompress.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                outFile.Write(buffer, 0, numRead);
                            }
                            check = true;
                        }
                    }

                }
            }
            catch
            {
                check = false;
            }

            return check;
        }




    }
}

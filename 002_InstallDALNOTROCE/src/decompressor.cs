/*
 * Unpacks a package file into a folder and reports how many things went wrong. The package starts
 * with a 16-bit entry count. Each entry then holds a 16-bit name length, the name as that many
 * 16-bit characters, a 64-bit data length and the raw bytes, all read little-endian by
 * BinaryReader. IsRelativeEntryName checks each name before anything is written. Entries whose
 * names end in .gz are gunzipped beside themselves by decompressFile, and the compressed copy is
 * then removed.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace InstallDALNOTRO_CE
{
public class decompressor
    {

        /// <summary>
        /// Returns the error count, where 0 means every entry was written. A failed entry is
        /// counted and skipped without stopping the loop. A failure outside an entry's write, such
        /// as a missing package or a header read past the end, ends the whole run with one more
        /// error counted. The bar moves to c before each entry, so it shows 0 to N-1 and does not
        /// reach Maximum.
        /// </summary>
        public int extractfiles(String FileName, String destfolder, bool DeleteOnCompletion, ref System.Windows.Forms.ProgressBar PB)
        {
            int ErrorCount = 0;
            FileStream MyFile = null;
            try
            {
                MyFile = new FileStream(FileName, FileMode.Open);
                BinaryReader reader = new BinaryReader(MyFile);

                bool doScan = true;

                ushort NumberOfFiles = reader.ReadUInt16();
                PB.Minimum = 0;
                PB.Maximum = NumberOfFiles;
                for (int c = 0; c < NumberOfFiles; c++)
                {

                    PB.Value = c;
                    PB.Invalidate();
                    PB.Update();
                    PB.Refresh();
                    String thisfilename = "";
                    ushort filenamelength = reader.ReadUInt16();
                    for (int i = 0; i < filenamelength; i++)
                    {
                        // Each character is one 16-bit code unit, so a name of length 5 takes 10
                        // bytes.
                        thisfilename = thisfilename + (char)reader.ReadUInt16();
                    }
                    long filelength = reader.ReadInt64();

                    // A rejected name still has its data skipped so that the next header lines up.
                    if (!IsRelativeEntryName(thisfilename))
                    {
                        ErrorCount++;
                        reader.BaseStream.Seek(filelength, SeekOrigin.Current);
                        continue;
                    }

                    String extractedto = destfolder + "\\" + thisfilename;

                    String TargetFolder = Path.GetDirectoryName(extractedto);
                    try
                    {
                        if (!Directory.Exists(TargetFolder))
                        {
                            Directory.CreateDirectory(TargetFolder);
                        }
                    }
                    catch { }

                    // Taken before copying, so the catch can jump to the next header however many
                    // bytes were written.
                    long nextentry = reader.BaseStream.Position + filelength;
                    FileStream OutputStream = null;
                    try
                    {

                        OutputStream = new FileStream(extractedto, FileMode.Create);
                        BinaryWriter MyWriter = new BinaryWriter(OutputStream);
                        // Copies one byte at a time from the package into the new file.
                        for (long tally = 0; tally < filelength; tally++)
                        {
                            MyWriter.Write(reader.ReadByte());
                        }
                        try { MyWriter.Close(); } catch { }
                        try { OutputStream.Close(); } catch { }
                    }
                    catch
                    {
                        ErrorCount++;
                        try { OutputStream.Close(); } catch { }
                        // The rest of the entry's data is skipped, so the next header is read from
                        // the right offset.
                        reader.BaseStream.Seek(nextentry, SeekOrigin.Begin);
                    }
                    if (doScan)
                    {
                        // Checked even after a failed write, and a further failure there counts
                        // again.
                        if (extractedto.ToLower().EndsWith(".gz"))
                        {

                            try
                            {
                                if (decompressFile(extractedto))
                                {
                                    // The compressed copy is removed only when decompression
                                    // succeeded.
                                    File.Delete(extractedto);
                                }
                                else { ErrorCount++; }

                            }
                            catch { ErrorCount++; }
                        }



                    }

                }
                try { reader.Close(); } catch { }
                try { MyFile.Close(); } catch { }
                // Reached only when the loop completes without throwing. The package stays in place
                // after any failure, so a retry can read it again.
                try { if (DeleteOnCompletion && ErrorCount == 0) { File.Delete(FileName); } } catch { }



            }
            catch
            {
                ErrorCount++;
                try { MyFile.Close(); } catch { }
            }
            return ErrorCount;
        }


        /// <summary>
        /// Accepts only non-empty names that are not rooted and contain no .. segment, so each
        /// written path is built beneath destfolder. For example, "data\map.dat" passes, while
        /// "\Windows\x.dll" and "a\..\..\x" fail. Characters that Path rejects make it throw
        /// ArgumentException, which is treated as a failure.
        /// </summary>
        private static bool IsRelativeEntryName(string name)
        {
            try
            {
                if (name.Length == 0 || Path.IsPathRooted(name))
                {
                    return false;
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            foreach (string part in name.Split('\\', '/'))
            {
                // Trim also catches segments such as " .. ".
                if (part.Trim() == "..")
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Writes the gunzipped data to the same path without its last three characters, so
        /// "map.dat.gz" becomes "map.dat", replacing any file already there. Returns true only when
        /// the stream was read to its end in 4096-byte chunks without an exception.
        /// </summary>
        public bool decompressFile(string filename)
        {
            bool ret = false;
            try
            {
                FileInfo fileToDecompress = new FileInfo(filename);
                using (FileStream originalFileStream = fileToDecompress.OpenRead())
                {
                    string currentFileName = fileToDecompress.FullName;
                    string newFileName = currentFileName.Substring(0, currentFileName.Length - 3);

                    using (FileStream decompressedFileStream = File.Create(newFileName))
                    {
                        using (GZipStream decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                        {
                            byte[] buffer = new byte[4096];
                            int numRead;
                            while ((numRead = decompressionStream.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                decompressedFileStream.Write(buffer, 0, numRead);
                            }

                            ret = true;
                        }
                    }
                }
            }
            catch { ret = false; }
            return ret;
        }



    }

}

using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SignedSealedAndDelivered
{
    /// <summary>
    /// Class files used to represent the vault file. Holds a list of VaultFiles files
    /// </summary>
    internal class Vault
    {
      #region Fields
        string _encryptionphrase = "";
        string _filename = "";
        string _header = "SSD2";
        string _message = "";
        DateTime _expires = GlobalFuncs.NullDate;
        DateTime _blankdate = GlobalFuncs.NullDate;
        string _computerid = "";
        int _filescount = 0;
        bool _filenotfound = false;
        bool _skipcreate = false;

        List<VaultFile> _files = new List<VaultFile>();
        Settings _mySettings;
        private FileStream _stream;
        private BinaryWriter _bw;
        private BinaryReader _br;
        private long _position = 0;
        byte[] buffer;
        int _checksum = 0;
        private bool _picturebased = false;
        private bool _canwrite = true;
    #endregion

      #region Constructors
        internal Vault(String FileName)
        {
            this._filename = FileName;
            this._checksum = 0;
            this._picturebased = false;
            this._canwrite = true;
        }
      #endregion

      #region Methods
        /// <summary>
        /// Writes the whole vault: a plain header, a boolean and length-prefixed strings, then the
        /// file table and checksum, then each file's encrypted segments. OpenVaultFile and
        /// ExtractFiles read these fields back in exactly this order, so any change here must be
        /// matched there.
        /// </summary>
        internal void SaveVaultFile()
        {
            // Open a stream to output the data & create initial files
            _checksum = 0;              // Reset checksum 
            // FileMode.Create truncates an existing vault at this path before anything is written.
            _stream = new FileStream(_filename, FileMode.Create);
            _bw = new BinaryWriter(_stream);

            // Write the file header in plain text
            _bw.Write(_header);

            // Write the picture based encryption header
            _bw.Write(_picturebased);

            // Write the encryption phrase
            StringBuilder tempsb = new StringBuilder(Encryption.Encrypt(_encryptionphrase, _mySettings.BaseEncryptionPhrase));
            // The phrase itself is stored encrypted under the base phrase from the settings. Every
            // field after it is encrypted under the phrase.
            _bw.Write(tempsb.ToString());

            // Write the computer ID
            tempsb = new StringBuilder(Encryption.Encrypt(_computerid, _encryptionphrase));
            _bw.Write(tempsb.ToString());

            // Write the message
            tempsb = new StringBuilder(Encryption.Encrypt(_message, _encryptionphrase));
            _bw.Write(tempsb.ToString());

            // Write the expires date
            tempsb = new StringBuilder(Encryption.Encrypt(_expires.ToShortDateString(), _encryptionphrase));
            _bw.Write(tempsb.ToString());

            // Write the files count
            _bw.Write(_filescount);

            // Calculate the write checksum
            _checksum ^= Convert.ToInt32(_picturebased);
            foreach (byte by in this.StrToByteArray(_encryptionphrase)) {
                _checksum ^= by;
            }
            foreach (byte by in this.StrToByteArray(_computerid))
            {
                _checksum ^= by;
            }
            foreach (byte by in this.StrToByteArray(_message))
            {
                _checksum ^= by;
            }
            foreach (byte by in this.StrToByteArray(_expires.ToShortDateString()))
            {
                _checksum ^= by;
            }
            _checksum ^= this._filescount;

            // Close the stream
            _stream.Flush(); _stream.Close();

            // Reopen the stream ready to handle data tranfers
            _stream = new FileStream(_filename, FileMode.Append);
            _bw = new BinaryWriter(_stream);

            // Write the file information for each file in the collection
            foreach (VaultFile single in _files)
            {
                // File name
                _bw.Write(Encryption.Encrypt(single.FileName, _encryptionphrase));
                foreach (byte by in this.StrToByteArray(single.FileName)) {
                    _checksum ^= by;
                }

            // Description
            _bw.Write(Encryption.Encrypt(single.FileType, _encryptionphrase));
            foreach (byte by in this.StrToByteArray(single.FileType))
            {
                _checksum ^= by;
            }

            // Path
            _bw.Write(Encryption.Encrypt(single.RemoveDriveReference(single.FilePath), _encryptionphrase));
            // The drive reference is removed before both the write and the checksum, so the
            // checksum matches the path OpenVaultFile decrypts.
            foreach (byte by in this.StrToByteArray(single.RemoveDriveReference(single.FilePath)))
            {
                _checksum ^= by;
            }

                // File size
                _bw.Write(Encryption.Encrypt(Convert.ToString(single.FileSize), _encryptionphrase));
                foreach (byte by in this.StrToByteArray(single.FileSize.ToString())) {
                    _checksum ^= by;
                }
            }
            // Written once, after the whole file table. OpenVaultFile reads it straight after the
            // last table entry and then marks where the segment data starts.
            _bw.Write(_checksum);           // Write the checksum
        
//-------------Write each file contained within the container----------------//

            int segmentsize = Properties.Settings.Default.SegmentSize;
            long filesize;
            float eachsegment;
            int segmentcount;
            string fullpath;
            FileStream fs;

            foreach (VaultFile singlefile in _files)
            {
                fullpath = singlefile.FilePath + "\\" + singlefile.FileName;
                // Resets the progress for each file before its segments are written.
                FileProgress_Update(fullpath, 1, true);

                Application.DoEvents();
                fs = new FileStream(fullpath, FileMode.Open, FileAccess.Read);
                _br = new BinaryReader(fs);
                filesize = (long)FileProperties.GetFileSize(fullpath);
                // The division is done on integers before the float: with filesize 10 and
                // SegmentSize 4 this is 100 / (2 + 1) = 33 per segment. An empty file gives 100 /
                // 1 = 100.
                eachsegment = (100 / ((filesize / Properties.Settings.Default.SegmentSize) + 1));
                // Rounds up: 10 bytes in segments of 4 gives 3. An empty file gives 0, so no
                // segments follow its count.
                segmentcount = (int)((filesize + segmentsize - 1) / segmentsize);
                // The count precedes the segments as an encrypted string. ExtractFiles reads it to
                // know how many length-and-lump pairs belong to this file.
                _bw.Write(Encryption.Encrypt(segmentcount.ToString(), _encryptionphrase));

                for (long counter = 0; counter < filesize; )
                { // Read in all the data in
                    // ReadBytes returns fewer bytes at the end of the file, so the last segment
                    // may be short.
                    buffer = Encryption.Encrypt(_br.ReadBytes(segmentsize), _encryptionphrase);        // Read in the data from the underlying file & encrypt
                    // The encrypted length can differ from segmentsize, so each lump carries its
                    // own length for ExtractFiles.
                    _bw.Write(buffer.Length);                   // Write out the buffered length so we can calculate the segment count
                    _bw.Write(buffer);                          // Write out lump

                    // Checked only after a segment has been written, so at least one segment of a
                    // non-empty file is stored.
                    if (_skipcreate){ break;}                   // If they want to cancel or download is stopped we ignore
                    FileProgress_Update(fullpath, (int)eachsegment, false);
                    counter += segmentsize;
                }
                fs.Close(); fs.Dispose();
            }
            _stream.Flush(); _stream.Close(); _stream.Dispose();    // Close down the stream
        }

        /// <summary>
        /// Reads the header fields and checks the expiry and the computer. It then asks for the
        /// phrase up to three times, loads the file table and compares checksums. Returns true only
        /// on success, and the finally block closes the stream on every path.
        /// </summary>
        internal bool OpenVaultFile()
        {
            try
            {
                // Cleared first, so the vault stays read-only unless it turns out to be an empty
                // container.
                this._canwrite = false;
                _checksum = 0;
                int rechecksum = 0;

                _stream = new FileStream(_filename, FileMode.Open, FileAccess.Read);
                _br = new BinaryReader(_stream);
                string header = _br.ReadString();                   // Read in the header
                // The header is a length-prefixed string, so the older "SSD" header is told apart
                // from "SSD2" exactly, not by prefix.
                if (header == "SSD")
                {
                    throw new OldSSDException("This file is from an older version of the software and due to improvements in data security can no longer be opened");        // Old style file
                }
                if (header == _header)                              // We have a valid file opened
                {
                    _picturebased = _br.ReadBoolean();              // Read in the picture based encryption option
                    _encryptionphrase = Encryption.Decrypt(_br.ReadString(),_mySettings.BaseEncryptionPhrase);       // Read in the encryption phrase
                    _computerid = Encryption.Decrypt(_br.ReadString(), _encryptionphrase);                // Read in the computer ID
                    _message = Encryption.Decrypt(_br.ReadString(), _encryptionphrase);
                    // The date is written and parsed in the current culture's short date format.
                    _expires = Convert.ToDateTime(Encryption.Decrypt(_br.ReadString(), _encryptionphrase));
                    _filescount = _br.ReadInt32();
                    // A vault expires on the stored day itself. The blank date, year 1 January 1,
                    // means no expiry.
                    if (_expires <= (DateTime.Today)  && _expires != _blankdate)
                    {
                        MessageBox.Show("This vault expired on " + _expires.ToShortDateString() + " and can no longer be opened.", "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }



                    // An empty container returns before the phrase prompt and the checksum test,
                    // and leaves StreamPosition as it was.
                    if (_filescount == 0 && GlobalFuncs.IsRTFEmpty(_message)==true)
                    {   // No file - must be a container only request - Used during automation
                        this._canwrite = true;
                        return true;
                    }

                    // For this to work the original PC must have been specified under message stuff
                    if (_computerid != "")
                    {
                        // Must exactly match the value stored as ComputerID when the vault was
                        // made.
                        string mymachinevalue = SysParams.CPUInfo() + SysParams.DiskSerial();
                        if (_computerid != mymachinevalue)
                        {
                            MessageBox.Show("This vault contains a watermark which restricts access to the originating PC only. The vault cannot be opened on this computer.", "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;                               // Not legit, so exit
                        }
                    }
                    // Request the password - give the user 3 attempts to enter the correct password
                    frmMessage pwd = new frmMessage();
                    pwd.Text = "Encryption Phrase";
                    pwd.lblMessage.Text = "Please enter the phrase that was used to encrypt the vault.";
                    pwd.pbEncrypt.Visible = true;
                    pwd.pbMessage.Visible = false;
                    pwd.cbOrigPC.Visible = false;
                    pwd.MinLength = 0;
                    pwd.PictureBased = _picturebased;

                    bool success = false;
                    // Each wrong phrase replaces the dialog with a fresh one. Any result other
                    // than OK ends the loop at once.
                    for (int i = 0; i < 3; i++)
                    {
                        pwd.txtMessage.UseSystemPasswordChar = true;
                        if (pwd.ShowDialog() == DialogResult.OK)
                        {
                            if (pwd.txtMessage.Text == _encryptionphrase)
                            {
                                rechecksum ^= Convert.ToInt32(_picturebased);
                                foreach (byte by in this.StrToByteArray(_encryptionphrase))
                                {
                                    rechecksum ^= by;
                                }
                                foreach (byte by in this.StrToByteArray(_computerid))
                                {
                                    rechecksum ^= by;
                                }
                                foreach (byte by in this.StrToByteArray(_message))
                                {
                                    rechecksum ^= by;
                                }
                                foreach (byte by in this.StrToByteArray(_expires.ToShortDateString()))
                                {
                                    rechecksum ^= by;
                                }
                                // The table is read only after this point, so its bytes join the
                                // checksum in the same order they were written.
                                rechecksum ^= _filescount;

                                // Read in the files to the collection
                                for (int counter = 0; counter < _filescount; counter++)
                                {
                                    FileProgress_Update("", 0, true);             // Ready ocntrol to accept new data

                                    VaultFile vf = new VaultFile();
                                    vf.FileName = Encryption.Decrypt(_br.ReadString(), _encryptionphrase);
                                    foreach (byte by in this.StrToByteArray(vf.FileName))
                                    {
                                        rechecksum ^= by;
                                    }
                                    vf.FileType = Encryption.Decrypt(_br.ReadString(), _encryptionphrase);
                                    foreach (byte by in this.StrToByteArray(vf.FileType))
                                    {
                                        rechecksum ^= by;
                                    }
                                    vf.FilePath = Encryption.Decrypt(_br.ReadString(), _encryptionphrase);
                                    foreach (byte by in this.StrToByteArray(vf.FilePath))
                                    {
                                        rechecksum ^= by;
                                    }
                                    vf.FileSize = UInt64.Parse(Encryption.Decrypt(_br.ReadString(), _encryptionphrase));
                                    foreach (byte by in this.StrToByteArray(vf.FileSize.ToString()))
                                    {
                                        rechecksum ^= by;
                                    }
                                    _files.Add(vf);
                                }
                                _checksum = _br.ReadInt32();                    // Read in the checksum value
                                // ExtractFiles seeks here, to the first file's segment count.
                                _position = _stream.Position;                   // Mark the start of the file binary data
                                success = true;
                                break;
                            }
                            else
                            {
                                MessageBox.Show("The encryption phrase is invalid", "Encryption Phrase", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                pwd.Close();
                                pwd = new frmMessage();
                                pwd.Text = "Encryption Phrase";
                                pwd.lblMessage.Text = "Please enter the phrase that was used to encrypt the vault.";
                                pwd.pbEncrypt.Visible = true;
                                pwd.pbMessage.Visible = false;
                                pwd.cbOrigPC.Visible = false;
                                pwd.MinLength = 0;
                                pwd.PictureBased = _picturebased;
                                success = false;
                            }
                        }
                        else
                        {
                            success = false;
                            break;
                        }
                    }
                    // The stored checksum is read only once the phrase is accepted. Until then
                    // both values are still zero and success is already false.
                    if (rechecksum != this._checksum)
                    {
                        MessageBox.Show("The file has an invalid checksum and will not be opened.", "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        success = false;
                    }

                    return success;
                }
                else
                { throw new Exception(); }
            }
            catch (FileNotFoundException)
            {
                MessageBox.Show("The selected file could not be found and will be removed from the recent files list?", "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                _filenotfound = true;
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                ShowCryptographyFailed();
            }
            catch (OldSSDException err)
            {
                MessageBox.Show(err.Data["Message"].ToString(), "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            catch
            {
                MessageBox.Show("The selected file is not a valid SSD file.", "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            finally
            {
                if (this._stream != null) { this._stream.Close(); this._br.Close(); };
            }
            return false;
        }

        /// <summary>
        /// Reads the data of each file from StreamPosition, in the order of Files, as SaveVaultFile wrote it.
        /// The chosen files are decrypted into their target paths, the others are passed over.
        /// Altered data is answered with the same message as in OpenVaultFile.
        /// </summary>
        /// <param name="targets">The files to extract, each with the full path to write it to</param>
        internal void ExtractFiles(Dictionary<VaultFile, string> targets)
        {
            string fullpath;
            int segmentcount;
            FileStream fs = null;

            _stream = new FileStream(_filename, FileMode.Open, FileAccess.Read);
            _br = new BinaryReader(_stream);
            _stream.Position = _position;
            try
            {
                foreach (VaultFile singlefile in _files)
                {
                    segmentcount = Convert.ToInt32(Encryption.Decrypt(_br.ReadString(), _encryptionphrase));
                    fs = null;
                    if (targets.TryGetValue(singlefile, out fullpath))
                    {
                        FileProgress_Update(fullpath, 1, true);
                        // Creates any missing folders on the target path. FileMode.Create then
                        // overwrites an existing file.
                        Directory.CreateDirectory(Path.GetDirectoryName(fullpath));
                        fs = new FileStream(fullpath, FileMode.Create);
                    }

                    // Files not chosen still have every segment read, because the next file's
                    // count only follows the last segment of this one.
                    for (int counter = 0; counter < segmentcount; counter++)
                    {
                        buffer = _br.ReadBytes(_br.ReadInt32());    // Each segment is its length followed by the encrypted lump
                        if (fs == null) { continue; }               // Not chosen, so pass over it
                        buffer = Encryption.Decrypt(buffer, _encryptionphrase);
                        fs.Write(buffer, 0, buffer.Length);
                        // Only reached when segmentcount is at least 1, so the division is never
                        // by zero. Three segments give 33 each.
                        FileProgress_Update(fullpath, 100 / segmentcount, false);
                    }
                    if (fs != null) { fs.Close(); }
                }
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                ShowCryptographyFailed();
                // Stops at the failing file. Files already extracted stay on disk, and the partly
                // written one is closed as it is.
                if (fs != null) { fs.Close(); }
            }
            finally
            {
                _stream.Close(); _br.Close();
            }
        }

        /// <summary>
        /// Tells that the vault's data could not be decrypted, when it is opened and when it is extracted
        /// </summary>
        private void ShowCryptographyFailed()
        {
            MessageBox.Show("Cryptography failed on " + _filename + ". One or more encryption keys may be corrupt. The file may have been tampered with and will not be opened.", "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Gets or Sets the encryption phrase to encrypt/decrypt the file contents
        /// </summary>
        internal string EncryptionPhrase 
        {
            get { return this._encryptionphrase; }
            set { this._encryptionphrase = value; }
        }

        /// <summary>
        /// Gets or Sets the file name of the underlying vault file
        /// </summary>
        internal string FileName 
        {
            get { return this._filename; }
            set { this._filename = value; }
        }

        /// <summary>
        /// Gets or Sets the plain-text file header
        /// </summary>
        internal string Header 
        {
            get { return this._header; }
            set { this._header = value; }
        }

        /// <summary>
        /// Gets or Sets the plain-text message
        /// </summary>
        internal string Message
        {
            get { return this._message; }
            set { this._message = value; }
        }

        /// <summary>
        /// Gets or Sets the number of files contained in the file
        /// </summary>
        internal int FilesCount
        {
            get { return this._filescount; }
            set { this._filescount = value; }
        }

        /// <summary>
        /// Gets the collection of files for this particular vault file
        /// </summary>
        internal List<VaultFile> Files {
            get { return this._files; }
        }

        /// <summary>
        /// Adds a specified physical file to the vault file
        /// </summary>
        /// <param name="FileName">Full path and file name to add to the container</param>
        internal VaultFile AddFile(string FileName)
        {
            Application.DoEvents();
            VaultFile single;       // Single file to add to the list

            try
            {
                single = new VaultFile(Path.GetFileName(FileName));
                single.FileType = FileProperties.GetFileDescription(FileName);
                single.FilePath = FileProperties.GetFilePath(FileName);
                single.FileSize = FileProperties.GetFileSize(FileName);
                // Rounds up: 10 bytes with SegmentSize 4 gives 2, plus one for the remainder, so
                // 3.
                int segmentcount = Convert.ToInt32(single.FileSize / (ulong)Properties.Settings.Default.SegmentSize);
                if (single.FileSize % (ulong)Properties.Settings.Default.SegmentSize != 0) { segmentcount++; }
                single.SegmentCount = segmentcount;

                // Duplicates are found by VaultFile's own equality. A replaced file moves to the
                // end of the list, and the count is left unchanged since one entry left and one
                // came in.
                if (_files.Contains(single) && !_skipcreate)
                {
                    if (MessageBox.Show("The file " + single.FileName + " already exists in the vault. Do you want to replace it?", "Duplicate file", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        _files.RemoveAt(_files.IndexOf(single));
                        _files.Add(single);
                    }
                }
                else if (!_skipcreate)  // If the file does not yet exist in the collection
                {
                    _files.Add(single); _filescount += 1;
                }
                // Returned even when _skipcreate kept it out of the list.
                return single;
            }
            catch (OutOfMemoryException)
            {
                MessageBox.Show("The system is out of memory and cannot add any further files to the vault.","Signed, Sealed & Delivered",MessageBoxButtons.OK,MessageBoxIcon.Error);
                // Once set, later AddFile calls neither add nor ask, and SaveVaultFile stops each
                // file after its first segment.
                _skipcreate = true;
                return null;
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _skipcreate = true;
                return null;
            }
        }


        /// <summary>
        /// Generates a temporary file name unique up to the millisecond level based on the current timestamp
        /// </summary> 
        /// <returns>Unique filename with a .tmp extension</returns>
        private string GetTempFileName()
        {
            // At 9:05:03.007 this gives "_tmp9537.tmp", because the parts are not zero-padded.
            string[] temp = new string[6];
            temp[0] = "_tmp";
            temp[1] = DateTime.Now.Hour.ToString();
            temp[2] = DateTime.Now.Minute.ToString();
            temp[3] = DateTime.Now.Second.ToString();
            temp[4] = DateTime.Now.Millisecond.ToString();
            temp[5] = ".tmp";

            return String.Concat(temp);
        }

        /// <summary>
        /// Removes a single file from the vault file collection.
        /// </summary>
        /// <param name="delItem">Required file to delete</param>
        internal void RemoveFile(ListViewItem delItem)
        {
            bool success;
            foreach (VaultFile single in _files)
            {
                // SubItems[0] holds the file name and SubItems[2] the path, as in FindFile.
                if (single.FileName == delItem.SubItems[0].Text && single.FilePath == delItem.SubItems[2].Text)
                {
                    // Breaks right after Remove, since changing the list would make the foreach
                    // enumerator throw on its next step.
                    success = _files.Remove(single); if (success) { break; } else { MessageBox.Show("The file " + single.FileName + " was not successfully removed.", "Signed, Sealed & Delivered", MessageBoxButtons.OK, MessageBoxIcon.Stop); break; };
                }
            }
            _filescount--;      // Decrement the file count
        }

        /// <summary>
        /// Finds a specific vault file based on a ListViewItem's values
        /// </summary>
        /// <param name="srcItem">Search parameters contained within the ListViewItem</param>
        /// <returns>The matching file</returns>
        internal VaultFile FindFile(ListViewItem srcItem)
        {
            // With no match a placeholder named "error.txt" is returned, never null.
            VaultFile foundFile = new VaultFile("error.txt");
            foreach (VaultFile single in _files)
            {
                if (single.FileName == srcItem.SubItems[0].Text && single.FilePath == srcItem.SubItems[2].Text)
                {
                    foundFile = single;
                    break;
                }
            }
            return foundFile;
        }

        internal void Dispose()
        {
            
        }
      #endregion

      #region Properties
        /// <summary>
        /// The software settings
        /// </summary>
        internal Settings VaultSettings {
            // Must be set before SaveVaultFile or OpenVaultFile, which both read
            // BaseEncryptionPhrase from it.
            set { this._mySettings = value; }
        }

        /// <summary>
        /// True if the underlying file was not found, otherwise false
        /// </summary>
        internal bool FileNotFound {
            get { return this._filenotfound; }
        }

        /// <summary>
        /// Gets or sets a boolean value to determine if the database creation was cancelled before completion.
        /// </summary>
        internal bool SkipCreate {
            get { return this._skipcreate; }
            set { this._skipcreate = value; }
        }

        /// <summary>
        /// Gets or Sets the expiration date of the vault
        /// </summary>
        internal DateTime Expires {
            get { return this._expires; }
            set { this._expires = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the vault is to be opened/created with picture based encryption
        /// </summary>
        internal bool PictureBased
        {
            get { return this._picturebased; }
            set { this._picturebased = value; }
        }

        /// <summary>
        /// Helper function to convert strings into byte arrays
        /// </summary>
        /// <param name="srcString">String variable to convert to byte array</param>
        /// <returns>byte[]</returns>
        private byte[] StrToByteArray(string srcString)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // Characters outside ASCII are encoded as '?' (63), so the checksum sees them all as
            // the same byte.
            return encoding.GetBytes(srcString);
        }

        /// <summary>
        /// Gets or sets a value that stores the birthplace identifier for a vault file i.e. the PC where it was originally created
        /// </summary>
        internal string ComputerID
        {
            get { return this._computerid; }
            set { this._computerid = value; }
        }

        /// <summary>
        /// Gets the current position in the file stream currently being used to read from or write to the current vault file
        /// </summary>
        internal long StreamPosition
        {
            get { return this._position; }
            set { this._position = value; }
        }

        /// <summary>
        /// Reports the progress of the underlying file as it is being added to the container or extracted
        /// </summary>
        public event FileProgressDelegate FileProgress_Update;

        /// <summary>
        /// Reports the progress of the underlying file as it is being added to the container or extracted
        /// </summary>
        public delegate void FileProgressDelegate(string Message, int IncrementVal, bool ResetVal);

        /// <summary>
        /// Indicates if the vault file can be written to i.e. it has not been open in write mode by another instance of the software
        /// </summary>
        internal bool CanWrite
        { get { return this._canwrite; } }
        #endregion
    }
}

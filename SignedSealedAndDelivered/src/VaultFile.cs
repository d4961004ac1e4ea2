/*
 * Holds one file's name, size, type and path together with a list of FileSegment items and a
 * separately stored segment count. Equality and hashing use only the name and the path, so size,
 * type and segments do not affect lookups in sets or dictionaries. RemoveDriveReference strips
 * drive prefixes and UNC server and share prefixes from a path string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SignedSealedAndDelivered
{
    internal class VaultFile
    {
        string _filename;
        ulong _filesize;
        string _filetype;
        string _filepath;
        /// <summary>
        /// Both constructors start this as an empty list, but the FileSegment setter can replace
        /// it, null included.
        /// </summary>
        List<FileSegment> _segment;
        /// <summary>
        /// Nothing here keeps SegmentCount equal to the list's Count; it changes only through its
        /// setter.
        /// </summary>
        int _segmentcount;

        /// <summary>
        /// FileName and FilePath stay null until set, and GetHashCode takes a null one as empty.
        /// </summary>
        internal VaultFile()
        {
            _segment = new List<FileSegment>();
        }

        internal VaultFile(string FileName)
        {
            _filename = FileName;
            _segment = new List<FileSegment>();
        }

        internal string FileName
        {
            get
            {
                return _filename;
            }
            set
            {
                _filename = value;
            }
        }

        internal ulong FileSize
        {
            get
            {
                return _filesize;
            }
            set {
                _filesize = value;
            }
        
        }

        internal string FileType
        {
            get
            {
                return _filetype;
            }
            set
            {
                _filetype = value;
            }

        }

        internal string FilePath
        {
            get
            {
                return _filepath;
            }
            set
            {
                _filepath = value;
            }
        }

        /// <summary>
        /// <para>Remove the 'X:\' & '\\ComputerName\ShareName' reference from the file's path</para>
        /// </summary>
        /// <param name="srcPath">file's path</param>
        /// <returns>file path without the drive or share reference</returns>
        public string RemoveDriveReference(string srcPath)
        {
            // Removes "X:\"-style prefixes, so "C:\docs\a.txt" becomes "docs\a.txt"; \S+ is
            // greedy, so in "x:\y:\z" the whole "x:\y:\" matches.
            string driveRegEx = @"\b(\S+):\\";
            MatchCollection matches = Regex.Matches(srcPath, driveRegEx, 
                RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

            foreach (Match match in matches)
            {
                // Replace drops every occurrence of the matched text, not only the one at the
                // match position.
                srcPath = srcPath.Replace(match.ToString(), "");
            }

            // Matches "\\server\share\" whatever characters the two names hold. For example,
            // "\\srv-1.corp\data\f.txt" becomes "f.txt".
            driveRegEx = @"(\\\\[^\\]+)(\\[^\\]+)(\\)";
            matches = Regex.Matches(srcPath, driveRegEx,
                RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);

            foreach (Match match in matches)
            {
                srcPath = srcPath.Replace(match.ToString(), "");
            }

            return srcPath;
        }

        /// <summary>
        /// Comparison is ordinal and case-sensitive. Null or a non-VaultFile is not equal.
        /// </summary>
        public override bool Equals(object other)
        {
            VaultFile otherVaultFile = other as VaultFile;

            // Two objects with FileName "a.txt" and FilePath "C:\d" are equal whatever their size
            // or segments; "A.txt" would not be.
            return otherVaultFile != null && ((this.FileName == otherVaultFile.FileName) 
                && 
                (this.FilePath == otherVaultFile.FilePath));
        }

        public override int GetHashCode()
        {
            // XOR of the two string hashes keeps equal objects hashing alike; swapping name and
            // path gives the same hash.
            return (this.FileName ?? "").GetHashCode() ^ (this.FilePath ?? "").GetHashCode();
        }

        public List<FileSegment> FileSegment
        {
            get
            {
                // The getter returns the list itself, so a caller's changes alter this object.
                return _segment;
            }
            set
            {
                _segment = value;
            }
        }

        public int SegmentCount
        {
            get
            {
                return _segmentcount;
            }
            set
            {
                _segmentcount = value;
            }
        }


    }
}

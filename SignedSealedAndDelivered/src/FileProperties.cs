/*
 * Wraps the Windows shell call SHGetFileInfo and FileInfo to return a file's icon, its type
 * description, its size and its directory. The icon overloads build a flag word and pass it to the
 * private GetIcon, which fills a managed SHFILEINFO and returns a copied Icon. The description
 * instead goes through the pointer overload into a raw CBlob sized like SHFILEINFO, and the text
 * is read at the szTypeName offset. Size and directory come straight from FileInfo.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;


namespace SignedSealedAndDelivered
{
    public class FileProperties
    {
        #region SHGetFileInfo constants...
        public const uint SHGFI_ICON = 0x100; 
        public const uint SHGFI_DISPLAYNAME = 0x200;
        public const uint SHGFI_TYPENAME = 0x400;
        public const uint SHGFI_ATTRIBUTES = 0x800;
        public const uint SHGFI_ICONLOCATION = 0x1000;
        public const uint SHGFI_EXETYPE = 0x2000;
        public const uint SHGFI_SYSICONINDEX = 0x4000;
        public const uint SHGFI_LINKOVERLAY = 0x8000;
        public const uint SHGFI_SELECTED = 0x10000;
        public const uint SHGFI_ATTR_SPECIFIED = 0x20000;
        public const uint SHGFI_LARGEICON = 0x0;
        public const uint SHGFI_SMALLICON = 0x1;
        public const uint SHGFI_OPENICON = 0x2;
        public const uint SHGFI_SHELLICONSIZE = 0x4;
        public const uint SHGFI_PIDL = 0x8;
        public const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        public const uint SHGFI_ADDOVERLAYS = 0x020;
        public const uint SHGFI_OVERLAYINDEX = 0x040;
        public const uint FILE_ATTRIBUTE_NORMAL = 0x80;
        #endregion


        /// <summary>
        /// Pack = 1 leaves no padding between fields, and with CharSet.Ansi the two ByValTStr
        /// fields are inline byte arrays of 260 and 80 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };

        #region SHGetFileInfo
        [DllImport("Shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern int SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbfileInfo, uint uFlags);

        /// <summary>
        /// This overload takes a raw pointer so an unmanaged buffer can be filled; only
        /// GetFileDescription uses it.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern int SHGetFileInfo(string pszPath, uint dwFileAttributes, IntPtr psfi, uint cbfileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        #endregion


        #region Private Methods

        private static Icon GetIcon(string strPath, uint flags)
        {
            SHFILEINFO shellInfo = new SHFILEINFO();
            // The struct's marshalled size goes to the shell as cbfileInfo so it knows how much it
            // may write.
            int cbsize = Marshal.SizeOf(shellInfo);

            SHGetFileInfo(strPath, FILE_ATTRIBUTE_NORMAL, ref shellInfo, (uint)cbsize, flags);

            // Icon.FromHandle does not own the shell's handle, so the icon is copied and the handle destroyed
            Icon icon = (Icon)Icon.FromHandle(shellInfo.hIcon).Clone();
            DestroyIcon(shellInfo.hIcon);
            return icon;
        }
        #endregion

        #region Public Methods
        public static Icon GetIcon(string strPath, bool bSmall)
        {
            uint flags = 0;
            // SHGFI_USEFILEATTRIBUTES makes the shell use the FILE_ATTRIBUTE_NORMAL passed in
            // GetIcon rather than reading the file itself.
            flags |= SHGFI_ICON | SHGFI_USEFILEATTRIBUTES;
            // SHGFI_LARGEICON is 0, so leaving out the small flag means large; bSmall true gives
            // 0x100 | 0x10 | 0x1 = 0x111.
            flags |= (bSmall == true ? SHGFI_SMALLICON : SHGFI_LARGEICON);

            return GetIcon(strPath, flags);
        }

        public static Icon GetIcon(string strPath, bool bSmall, bool bOpened)
        {
            uint flags = 0;
            flags |= SHGFI_ICON | SHGFI_USEFILEATTRIBUTES;
            flags |= (bSmall == true ? SHGFI_SMALLICON : SHGFI_LARGEICON);
            // For a small opened icon the word becomes 0x111 | 0x2 = 0x113; bOpened false adds
            // nothing.
            flags |= (bOpened == true ? SHGFI_OPENICON : 0);

            return GetIcon(strPath, flags);
        }

        public static string GetFileDescription(string strPath)
        {
            // The buffer has the size of the ANSI SHFILEINFO and the description is read from its
            // szTypeName, up to 80 characters: offset 272 of 352 bytes in a 32-bit process, where
            // hIcon takes 4 bytes, and offset 276 of 356 in a 64-bit one, where it takes 8.
            CBlob shBlob = new CBlob(Marshal.SizeOf(typeof(SHFILEINFO)));

            // Attributes are 0 and SHGFI_USEFILEATTRIBUTES is not set, so the shell looks at the
            // path given.
            SHGetFileInfo(strPath, 0, shBlob.Address, (uint)shBlob.Size, SHGFI_TYPENAME);
            // The start plus 80 equals the buffer size, so the bounds check in GetTextAnsi passes,
            // and the text ends at the first zero byte.
            string strDesc = shBlob.GetTextAnsi((int)Marshal.OffsetOf(typeof(SHFILEINFO), "szTypeName"), 80);
            shBlob.Dispose();

            return strDesc;
        }

        public static ulong GetFileSize(string strPath)
        {
            FileInfo fi = new FileInfo(strPath);
            // FileInfo.Length throws FileNotFoundException when the file does not exist; the long
            // is cast to ulong.
            return (ulong)fi.Length;
        }

        public static string GetFilePath(string strPath)
        {
            FileInfo fi = new FileInfo(strPath);
            // DirectoryName is null for a root path such as a bare drive.
            return fi.DirectoryName;
        }

        #endregion


    }

}

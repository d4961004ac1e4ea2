using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;


namespace SignedSealedAndDelivered
{
    /// <summary>
    /// Static helpers that read an icon or type description through the shell's SHGetFileInfo, and
    /// size or folder through FileInfo.
    /// </summary>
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
        #endregion


        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 1)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.LPStr)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string szTypeName;
        };

        #region SHGetFileInfo
        [DllImport("Shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern int SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbfileInfo, uint uFlags);

        /// <summary>
        /// This overload takes a raw buffer, so GetFileDescription can pass CBlob memory instead of
        /// the struct.
        /// </summary>
        [DllImport("Shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern int SHGetFileInfo(string pszPath, uint dwFileAttributes, IntPtr psfi, uint cbfileInfo, uint uFlags);
        #endregion


        #region Private Methods

        private static Icon GetIcon(string strPath, uint flags)
        {
            SHFILEINFO shellInfo = new SHFILEINFO();
            int cbsize = Marshal.SizeOf(shellInfo);

            SHGetFileInfo(strPath, SHGFI_ICON, ref shellInfo, (uint)cbsize, flags);

            return Icon.FromHandle(shellInfo.hIcon);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// SHGFI_USEFILEATTRIBUTES makes the shell pick the icon from the name and extension alone,
        /// so the file does not have to exist. SHGFI_LARGEICON is 0, so bSmall false adds no bit.
        /// </summary>
        public static Icon GetIcon(string strPath, bool bSmall)
        {
            uint flags = 0;
            flags |= SHGFI_ICON | SHGFI_USEFILEATTRIBUTES;
            flags |= (bSmall == true ? SHGFI_SMALLICON : SHGFI_LARGEICON);

            return GetIcon(strPath, flags);
        }

        public static Icon GetIcon(string strPath, bool bSmall, bool bOpened)
        {
            uint flags = 0;
            flags |= SHGFI_ICON | SHGFI_USEFILEATTRIBUTES;
            flags |= (bSmall == true ? SHGFI_SMALLICON : SHGFI_LARGEICON);
            // SHGFI_OPENICON is added only when bOpened is true.
            flags |= (bOpened == true ? SHGFI_OPENICON : 0);

            return GetIcon(strPath, flags);
        }

        public static string GetFileDescription(string strPath)
        {
            // The description is read from offset 272, up to 80 characters, and 272 + 80 = 352
            // fills the buffer exactly. In a 32-bit process, 272 is the size of the fields before
            // szTypeName in the ANSI SHFILEINFO: 4 + 4 + 4 + 260.
            CBlob shBlob = new CBlob(352);

            SHGetFileInfo(strPath, 0, shBlob.Address, (uint)shBlob.Size, SHGFI_TYPENAME);
            string strDesc = shBlob.GetTextAnsi(272, 80);
            // PtrToStringAnsi has already copied the text into a managed string, so the buffer can
            // be freed before returning.
            shBlob.Dispose();

            return strDesc;
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file is missing. The length is
        /// never negative, so the ulong cast keeps its value.
        /// </summary>
        public static ulong GetFileSize(string strPath)
        {
            FileInfo fi = new FileInfo(strPath);
            return (ulong)fi.Length;
        }

        /// <summary>
        /// For a root path such as "C:\", DirectoryName is null.
        /// </summary>
        public static string GetFilePath(string strPath)
        {
            FileInfo fi = new FileInfo(strPath);
            return fi.DirectoryName;
        }

        #endregion


    }

}

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace SignedSealedAndDelivered
{
    /// <summary>
    /// Identifies this PC, for vaults restricted to the PC that created them
    /// </summary>
    internal static class SysParams
    {
        [DllImport("kernel32.dll")]
        private static extern bool GetVolumeInformation(string lpRootPathName, StringBuilder lpVolumeNameBuffer, int nVolumeNameSize, out uint lpVolumeSerialNumber, out uint lpMaximumComponentLength, out uint lpFileSystemFlags, StringBuilder lpFileSystemNameBuffer, int nFileSystemNameSize);

        /// <summary>
        /// The processor identification that Windows gives in PROCESSOR_IDENTIFIER, with the processor count
        /// </summary>
        internal static string CPUInfo()
        {
            return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") + " x" + Environment.ProcessorCount;
        }

        /// <summary>
        /// The serial number of the volume the program runs from
        /// </summary>
        internal static string DiskSerial()
        {
            uint serial, maxlength, flags;
            GetVolumeInformation(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory), null, 0, out serial, out maxlength, out flags, null, 0);
            return serial.ToString("X8");
        }
    }
}

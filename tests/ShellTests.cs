/*
 * Checks the shell helpers: type names and icon sizes for file names, the registry scan that maps
 * extensions to their DefaultIcon entries, and the bounds and text reads of CBlob memory blocks.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace SignedSealedAndDelivered.Tests
{
    public class ShellTests
    {
        [Fact]
        public void TheShellGivesTypeNamesAndIcons()
        {
            Assert.Equal("TXT File", FileProperties.GetFileDescription("/home/u/a.txt"));
            // The dot sits in the folder name, not the file name, so the file has no extension and
            // gets the generic description.
            Assert.Equal("File", FileProperties.GetFileDescription("/home/u.d/README"));
            Assert.Equal(16, FileProperties.GetIcon("a.txt", true).Width);
            Assert.Equal(32, FileProperties.GetIcon("a.txt", false).Height);
        }

        [Fact]
        public void EachExtensionMapsToItsProgIdsDefaultIconWithoutQuotes()
        {
            // A GUID suffix keeps the test keys apart from real associations, and finally removes
            // them even if an assertion fails.
            string id = Guid.NewGuid().ToString("N");
            string[] keys = { ".txt" + id, "txtfile" + id, ".md" + id, ".log" + id, "logfile" + id, "Folder" + id };
            RegistryKey root = Registry.ClassesRoot;
            try
            {
                // Only the first extension has a ProgId with a DefaultIcon. The .md key has no
                // ProgId, the .log ProgId has no DefaultIcon, and the Folder key has an icon but
                // no leading dot, so only the first should be listed.
                root.CreateSubKey(keys[0]).SetValue("", keys[1]);
                root.CreateSubKey(keys[1] + "\\DefaultIcon").SetValue("", "\"C:\\Windows\\notepad.exe\",1");
                root.CreateSubKey(keys[2]);
                root.CreateSubKey(keys[3]).SetValue("", keys[4]);
                root.CreateSubKey(keys[4]);
                root.CreateSubKey(keys[5] + "\\DefaultIcon").SetValue("", "folder.ico");
                Hashtable icons = new RegisteredFileTypes().GetFileTypeAndIcon();
                // The quotes around the path are stripped and the icon index after the comma is
                // kept.
                Assert.Equal(@"C:\Windows\notepad.exe,1", icons[keys[0]]);
                Assert.False(icons.ContainsKey(keys[2]) || icons.ContainsKey(keys[3]) || icons.ContainsKey(keys[5]));
            }
            finally
            {
                // Passing false makes DeleteSubKeyTree skip keys that were never created.
                foreach (string key in keys) { Registry.ClassesRoot.DeleteSubKeyTree(key, false); }
            }
        }

        [Fact]
        public void CBlobReadsAtItsLastValidStartAndRefusesOneByteFurther()
        {
            // The block is 8 bytes. On a little-endian machine the high 32-bit half 0x01020304
            // sits at offset 4, and each read is refused as soon as it would need one byte past
            // the end.
            CBlob blob = new CBlob(8);
            Marshal.WriteInt64(blob.Address, 0x0102030405060708);
            Assert.Equal(0x0102030405060708, blob.Int64s(0));
            Assert.Equal(0x01020304, blob.Int32s(4));
            Assert.Equal(0x0102, blob.Int16s(6));
            Assert.Throws<IndexOutOfRangeException>(() => blob.Int64s(1));
            Assert.Throws<IndexOutOfRangeException>(() => blob.Int32s(5));
            Assert.Throws<IndexOutOfRangeException>(() => blob.Int16s(7));

            // UTF-16 "hi" followed by two null characters fills all 8 bytes. Read as ANSI from
            // byte 2, the 'i' is followed by a zero byte, so only "i" comes back.
            Marshal.Copy(Encoding.Unicode.GetBytes("hi\0\0"), 0, blob.Address, 8);
            Assert.Equal("hi", blob.GetTextUni(0, 2));
            Assert.Equal("i", blob.GetTextAnsi(2, 2));

            CBlob full = new CBlob(24);                     // No zero byte: the text stops at the end of the block
            Marshal.Copy(Encoding.ASCII.GetBytes(new string('a', 24)), 0, full.Address, 24);
            Assert.Equal(new string('a', 24), full.ToString());
        }
    }
}

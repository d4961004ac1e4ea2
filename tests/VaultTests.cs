/*
 * Works on Vault directly without the main window. Make attaches fresh settings and a progress
 * listener, and Seal adds files, a fixed phrase and an RTF message before saving. Each test
 * reopens the file with a new Vault and answers its dialogs through Dialogs, covering the
 * encryption round trip, the retry after a wrong phrase, the PC lock, refusal of damaged, foreign,
 * missing or expired files, tampered data during extraction, and replacing a duplicate file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static SignedSealedAndDelivered.Tests.Dialogs;

namespace SignedSealedAndDelivered.Tests
{
    public class VaultTests
    {
        readonly string _folder = TempFolder();

        static Vault Make(string path)
        {
            Vault vault = new Vault(path);
            vault.VaultSettings = new Settings();
            // An empty handler gives the progress event a listener while the vault saves and
            // extracts.
            vault.FileProgress_Update += delegate { };
            return vault;
        }

        Vault Seal(string name, Action<Vault> set, params string[] files)
        {
            Vault vault = Make(Path.Combine(_folder, name));
            foreach (string file in files) { vault.AddFile(file); }
            vault.EncryptionPhrase = "secret";
            vault.Message = @"{\rtf1 Hello}";
            set(vault);
            vault.SaveVaultFile();
            return vault;
        }

        static bool Open(Vault vault, Dialogs answers)
        {
            // The Dialogs timer is disposed as soon as opening returns, whether it succeeded or
            // failed.
            using (answers) { return vault.OpenVaultFile(); }
        }

        [Fact]
        public void FieldAndSegmentSurviveTheRoundTripAndAnotherPhraseIsRefused()
        {
            // An empty text with an empty phrase still round-trips.
            Assert.Equal("", Encryption.Decrypt(Encryption.Encrypt("", ""), ""));
            Assert.Equal("12/14/2026", Encryption.Decrypt(Encryption.Encrypt("12/14/2026", "secret"), "secret"));
            byte[] segment = { 0, 1, 2, 250, 255 };
            byte[] sealedSegment = Encryption.Encrypt(segment, "secret");
            Assert.Equal(segment, Encryption.Decrypt(sealedSegment, "secret"));
            // The phrase differs only in the case of its first letter, and decryption is still
            // expected to throw.
            Assert.Throws<CryptographicException>(() => Encryption.Decrypt(sealedSegment, "Secret"));
        }

        [Fact]
        public void ASealedVaultOpensWithItsFilesMessageAndChecksum()
        {
            string a = MakeFile(_folder, "a.txt", Encoding.ASCII.GetBytes("first"));
            Seal("v.ssd", v => { }, a, MakeFile(_folder, "b", new byte[0]));

            // A fresh Vault reads everything from disk rather than reusing the instance that
            // sealed the file.
            Vault vault = Make(Path.Combine(_folder, "v.ssd"));
            Assert.True(Open(vault, new Dialogs(Phrase("secret"))));
            // A vault opened with files in it is read-only, unlike the empty container in the main
            // window tests.
            Assert.False(vault.CanWrite);
            Assert.Equal(@"{\rtf1 Hello}", vault.Message);
            Assert.Equal(2, vault.Files.Count);
            Assert.Equal("a.txt", vault.Files[0].FileName);
            Assert.Equal("TXT File", vault.Files[0].FileType);
            Assert.Equal(_folder, vault.Files[0].FilePath);
            // FilePath holds the containing folder, and the size is the five bytes of "first".
            Assert.Equal(5UL, vault.Files[0].FileSize);
            Assert.Equal("File", vault.Files[1].FileType);
        }

        [Fact]
        public void AWrongPhraseIsAskedAgainAlikeAndTheRightOneOpens()
        {
            Seal("v.ssd", v => v.PictureBased = true, MakeFile(_folder, "a.txt", new byte[] { 1 }));
            bool askedAsBefore = false;
            // The answers are the wrong phrase, OK on the error box, and then a check of the
            // second phrase dialog: it must still be picture-based with cbOrigPC hidden before the
            // right phrase is typed.
            Dialogs answers = new Dialogs(Phrase("wrong"), Press(DialogResult.OK), form =>
            {
                askedAsBefore = ((frmMessage)form).PictureBased && !((frmMessage)form).cbOrigPC.Visible;
                Phrase("secret")(form);
            });
            Assert.True(Open(Make(Path.Combine(_folder, "v.ssd")), answers));
            Assert.Equal(new[] { "The encryption phrase is invalid" }, answers.Messages);
            Assert.True(askedAsBefore);
        }

        [Fact]
        public void AVaultLockedToAnotherPcIsRefusedAndOneLockedToThisPcOpens()
        {
            string a = MakeFile(_folder, "a.txt", new byte[] { 1 });
            Seal("other.ssd", v => v.ComputerID = "another PC", a);
            // The lock is built by concatenating the CPU and disk values the same way, so this
            // vault matches the machine and the other one does not.
            Seal("this.ssd", v => v.ComputerID = SysParams.CPUInfo() + SysParams.DiskSerial(), a);

            Dialogs answers = new Dialogs(Press(DialogResult.OK));
            Assert.False(Open(Make(Path.Combine(_folder, "other.ssd")), answers));
            Assert.Contains("restricts access to the originating PC", answers.Messages[0]);
            Assert.True(Open(Make(Path.Combine(_folder, "this.ssd")), new Dialogs(Phrase("secret"))));
        }

        [Fact]
        public void OpeningRefusesOldForeignMissingAlteredAndExpiredFiles()
        {
            string a = MakeFile(_folder, "a.txt", new byte[] { 1 });
            // BinaryWriter writes the string with its length prefix, which the vault is expected
            // to report as an older version.
            using (BinaryWriter old = new BinaryWriter(File.Create(Path.Combine(_folder, "old.ssd")))) { old.Write("SSD"); }
            MakeFile(_folder, "text.ssd", Encoding.ASCII.GetBytes("not a vault"));
            Seal("altered.ssd", v => { }, a);
            byte[] data = File.ReadAllBytes(Path.Combine(_folder, "altered.ssd"));
            // Choosing between 'A' and 'B' guarantees the byte really changes.
            data[30] = (byte)(data[30] == 'A' ? 'B' : 'A');     // a character of the encrypted phrase
            File.WriteAllBytes(Path.Combine(_folder, "altered.ssd"), data);
            // An expiry date of yesterday is already in the past at opening time.
            Seal("expired.ssd", v => v.Expires = DateTime.Today.AddDays(-1), a);

            Vault[] vaults = Array.ConvertAll(new[] { "old.ssd", "text.ssd", "missing.ssd", "altered.ssd", "expired.ssd" }, name => Make(Path.Combine(_folder, name)));
            // One OK answers each vault's refusal message, so Messages[i] belongs to vaults[i] in
            // the order they are opened.
            Dialogs answers = new Dialogs(Press(DialogResult.OK), Press(DialogResult.OK), Press(DialogResult.OK), Press(DialogResult.OK), Press(DialogResult.OK));
            using (answers)
            {
                foreach (Vault vault in vaults) { Assert.False(vault.OpenVaultFile()); }
            }
            Assert.Contains("older version", answers.Messages[0]);
            Assert.Equal("The selected file is not a valid SSD file.", answers.Messages[1]);
            Assert.Contains("could not be found", answers.Messages[2]);
            Assert.True(vaults[2].FileNotFound);
            Assert.StartsWith("Cryptography failed", answers.Messages[3]);
            Assert.StartsWith("This vault expired on", answers.Messages[4]);
        }

        [Fact]
        public void AlteredFileDataIsAnsweredWithTheMessageDuringExtraction()
        {
            // Two files of 100 zero bytes each, so the tampered byte near the end falls in the
            // second file only.
            string a = MakeFile(_folder, "a.txt", new byte[100]), b = MakeFile(_folder, "b.txt", new byte[100]);
            Seal("v.ssd", v => { }, a, b);
            byte[] data = File.ReadAllBytes(Path.Combine(_folder, "v.ssd"));
            data[data.Length - 40] ^= 1;                        // a byte of the last file's encrypted data
            File.WriteAllBytes(Path.Combine(_folder, "v.ssd"), data);

            Vault vault = Make(Path.Combine(_folder, "v.ssd"));
            Assert.True(Open(vault, new Dialogs(Phrase("secret"))));
            string outA = Path.Combine(_folder, "out", "a.txt"), outB = Path.Combine(_folder, "out", "b.txt");
            Dialogs answers = new Dialogs(Press(DialogResult.OK));
            // The first file still extracts intact and only the second reports the error. The
            // second output is deleted without checking its contents.
            using (answers) { vault.ExtractFiles(new Dictionary<VaultFile, string> { { vault.Files[0], outA }, { vault.Files[1], outB } }); }
            Assert.StartsWith("Cryptography failed", answers.Messages[0]);
            Assert.Equal(new byte[100], File.ReadAllBytes(outA));
            File.Delete(outB);
        }

        [Fact]
        public void ADuplicateAnsweredYesIsReplacedAndALaterFileStillGoesIn()
        {
            string a = MakeFile(_folder, "a.txt", new byte[] { 1 });
            Vault vault = Make(Path.Combine(_folder, "v.ssd"));
            vault.AddFile(a);
            // The file on disk grows to 2 bytes before it is added a second time.
            File.WriteAllBytes(a, new byte[] { 1, 2 });
            // Yes on the duplicate prompt replaces the entry, so the list keeps two items, the
            // size is taken from the new 2 bytes and SkipCreate stays false.
            using (new Dialogs(Press(DialogResult.Yes))) { vault.AddFile(a); }
            vault.AddFile(MakeFile(_folder, "b.txt", new byte[] { 3 }));

            Assert.False(vault.SkipCreate);
            Assert.Equal(new[] { "a.txt", "b.txt" }, vault.Files.ConvertAll(f => f.FileName));
            Assert.Equal(2UL, vault.Files[0].FileSize);
            Assert.Equal(2, vault.FilesCount);
            // Equals is expected to return false for null and for a plain string with the same
            // name.
            Assert.False(vault.Files[0].Equals(null) || vault.Files[0].Equals("a.txt"));
        }
    }
}

/*
 * Runs the main window end to end. Each test makes files in its own temp folder, creates a vault,
 * adds the files and a message, and saves, typing the phrase through a scripted Dialogs. It then
 * opens the saved path in a fresh window and checks the file list, the message or the extracted
 * bytes. Answers are consumed in the order the dialogs appear, and any extra dialog is cancelled.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static SignedSealedAndDelivered.Tests.Dialogs;

namespace SignedSealedAndDelivered.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and fixed
        /// names such as vault.ssd don't collide.
        /// </summary>
        readonly string _folder = TempFolder();

        /// <summary>Seals the files through the main window and opens the vault again in a new one</summary>
        frmMain SealAndOpen(string message, params string[] files)
        {
            string path = Path.Combine(_folder, "vault.ssd");
            frmMain main = new frmMain();
            main.NewVault(path);
            main.AddFiles(files);
            main.rtbMessage.Text = message;
            // The single answer types the phrase when saving asks for it. Disposing the Dialogs
            // stops its timer, so it can't answer dialogs shown later.
            using (new Dialogs(Phrase("secret phrase"))) { main.SaveVault(); }

            // A second window is used so the checks see only what was read back from disk, not
            // state left from sealing.
            frmMain opened = new frmMain();
            using (new Dialogs(Phrase("secret phrase"))) { Assert.True(opened.OpenVault(path)); }
            return opened;
        }

        static void Extract(frmMain main, Action<frmExtract> choose)
        {
            // The step fills in the extract dialog's controls and then sets DialogResult to OK,
            // which closes the modal form and lets ExtractFiles go on.
            using (new Dialogs(form => { choose((frmExtract)form); form.DialogResult = DialogResult.OK; })) { main.ExtractFiles(); }
        }

        [Fact]
        public void AVaultSealedFromTwoFilesListsBothWithTheMessage()
        {
            frmMain main = SealAndOpen("Hello there", MakeFile(_folder, "a.txt", new byte[] { 1 }), MakeFile(_folder, "b.bin", new byte[] { 2, 3 }));
            Assert.Equal(2, main.lvFiles.Items.Count);
            ListViewItem first = main.lvFiles.Items[0];
            // The row's columns are expected to hold the name, the type description, the
            // containing folder and the size in bytes.
            Assert.Equal("a.txt|TXT File|" + _folder + "|1", first.SubItems[0].Text + "|" + first.SubItems[1].Text + "|" + first.SubItems[2].Text + "|" + first.SubItems[3].Text);
            Assert.Equal("b.bin", main.lvFiles.Items[1].Text);
            Assert.Equal("Hello there", main.rtbMessage.Text.TrimEnd());
        }

        [Fact]
        public void ExtractionGivesBackTheExactBytesOfTheChosenFiles()
        {
            string one = Path.Combine(_folder, "one"), two = Path.Combine(_folder, "two");
            // The large file spans two segments, so reading it back crosses a segment boundary.
            // The seeded Random makes its bytes the same on every run, and the empty file covers
            // the zero-length case.
            byte[] big = new byte[2 * Properties.Settings.Default.SegmentSize];
            new Random(1).NextBytes(big);
            frmMain main = SealAndOpen("", MakeFile(one, "big.bin", big), MakeFile(one, "empty.txt", new byte[0]), MakeFile(two, "note.txt", new byte[] { 7 }));

            string all = Path.Combine(_folder, "all");
            // With subfolders unchecked, every file lands directly in the destination folder.
            Extract(main, x => { x.linkLabelDestination.Text = all; x.cbSubfolders.Checked = false; });
            Assert.Equal(big, File.ReadAllBytes(Path.Combine(all, "big.bin")));
            Assert.Empty(File.ReadAllBytes(Path.Combine(all, "empty.txt")));
            Assert.Equal(new byte[] { 7 }, File.ReadAllBytes(Path.Combine(all, "note.txt")));

            string byType = Path.Combine(_folder, "type");
            // Filtering on TXT File takes empty.txt and note.txt from both source folders and
            // leaves big.bin out.
            Extract(main, x => { x.linkLabelDestination.Text = byType; x.cbSubfolders.Checked = false; x.rbTypeOnly.Checked = true; x.cmbFileTypes.SelectedItem = "TXT File"; });
            string[] typed = Directory.GetFiles(byType);
            Array.Sort(typed);
            Assert.Equal(new[] { Path.Combine(byType, "empty.txt"), Path.Combine(byType, "note.txt") }, typed);

            string byFolder = Path.Combine(_folder, "folder");
            // Subfolders stay as the dialog sets them. The source path is recreated under the
            // destination, and its leading slash is trimmed so Path.Combine doesn't treat it as
            // rooted and drop the destination.
            Extract(main, x => { x.linkLabelDestination.Text = byFolder; x.rbFolderOnly.Checked = true; x.cmbFolder.SelectedItem = two; });
            Assert.Equal(new[] { Path.Combine(byFolder, two.TrimStart('/'), "note.txt") }, Directory.GetFiles(byFolder, "*", SearchOption.AllDirectories));

            // The existing copy is changed to 9 first. The first entry of cmbExistingFiles is then
            // expected to leave that file as it is.
            File.WriteAllBytes(Path.Combine(all, "note.txt"), new byte[] { 9 });
            Extract(main, x => { x.linkLabelDestination.Text = all; x.cbSubfolders.Checked = false; x.cmbExistingFiles.SelectedIndex = 0; });
            Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(Path.Combine(all, "note.txt")));
        }

        [Fact]
        public void AnEmptyContainerSavedFromTheWindowOpensWritableWithNoPhraseAsked()
        {
            string path = Path.Combine(_folder, "empty.ssd");
            frmMain main = new frmMain();
            main.NewVault(path);
            // A phrase is typed when saving even though the container holds no files.
            using (new Dialogs(Phrase("container1"))) { main.SaveVault(); }
            using (new Dialogs()) { Assert.True(new frmMain().OpenVault(path)); }  // A phrase dialog would be cancelled
        }

        [Fact]
        public void SavingRefusesAPhraseShorterThanTheMinimum()
        {
            frmMain main = new frmMain();
            main.NewVault(Path.Combine(_folder, "vault.ssd"));
            // The first phrase has five characters, one under the minimum; OK closes the error box
            // and the third step supplies a valid phrase. Only forms with a msgbox_text field add
            // to Messages, so the phrase dialogs don't.
            Dialogs answers = new Dialogs(Phrase("short"), Press(DialogResult.OK), Phrase("long enough"));
            using (answers) { main.SaveVault(); }
            Assert.Equal(new[] { "The phrase must be at least 6 characters long." }, answers.Messages);
            Assert.True(File.Exists(Path.Combine(_folder, "vault.ssd")));
        }
    }
}

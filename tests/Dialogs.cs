using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace SignedSealedAndDelivered.Tests
{
    /// <summary>
    /// Answers, in order, the modal dialogs that the code under test shows, and keeps the text of
    /// each message box; one beyond the steps is cancelled, so that it fails the test rather than
    /// hanging it. Also makes the files the tests seal.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        readonly Queue<Action<Form>> _steps;
        readonly Timer _timer = new Timer { Interval = 50 };
        Form _last;
        internal readonly List<string> Messages = new List<string>();

        internal Dialogs(params Action<Form>[] steps)
        {
            _steps = new Queue<Action<Form>>(steps);
            _timer.Tick += delegate
            {
                // The topmost dialog, unless it is the one answered last and not yet closed
                Form top = null;
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Modal && form.Visible) { top = form; }
                }
                if (top == null || top == _last) { return; }
                _last = top;
                FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null) { Messages.Add((string)text.GetValue(top)); }
                top.BeginInvoke(_steps.Count > 0 ? _steps.Dequeue() : Press(DialogResult.Cancel), top);
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }

        internal static Action<Form> Press(DialogResult result)
        {
            return form => form.DialogResult = result;
        }

        /// <summary>Types the phrase into frmMessage and presses its OK button</summary>
        internal static Action<Form> Phrase(string phrase)
        {
            return form =>
            {
                ((frmMessage)form).txtMessage.Text = phrase;
                ((IButtonControl)form.AcceptButton).PerformClick();
            };
        }

        internal static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ssd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        internal static string MakeFile(string folder, string name, byte[] data)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, data);
            return path;
        }
    }
}

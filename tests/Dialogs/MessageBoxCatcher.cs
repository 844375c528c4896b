using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RENNORIO.Tests.Dialogs
{
    // Application.OpenForms is shared by every test thread: the dialog tests run alone, after the others.
    [CollectionDefinition("Dialogs", DisableParallelization = true)]
    public class DialogsCollection
    {
    }

    // Closes any message box the code under test shows (a modal box would hang the test) and keeps its text.
    internal sealed class MessageBoxCatcher : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        public string Text = "";
        public DialogResult Answer = DialogResult.None;   // None: close the box; else press this button

        public MessageBoxCatcher()
        {
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name != "MessageBoxForm")
                        continue;
                    FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Text += (field != null ? field.GetValue(form) : form.Text) + "\n";
                    if (Answer == DialogResult.None) form.Close();
                    else form.DialogResult = Answer;
                    break;
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}

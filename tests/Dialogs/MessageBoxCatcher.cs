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
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, and only while messages are pumped, such
        /// as inside a modal box's own loop.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 50 };
        public string Text = "";
        public string Answer;   // the button to press (e.g. "Yes") instead of closing the box


        public MessageBoxCatcher()
        {
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    var list = form as DDJFileNameListDlg.FileNameListDlg;   // the list of files that failed: its reasons go to Text
                    for (int i = 0; list != null && i < list.GetErrFNListDB().GetItemCnt(); i++)
                        Text += list.GetErrFNListDB().Get(i).pathName + "/" + list.GetErrFNListDB().Get(i).fileName + ": " + list.GetErrFNListDB().Get(i).errReason + "\n";
                    // Any other open form, such as a test's host form, is left open.
                    if (form.GetType().Name != "MessageBoxForm" && list == null)
                        continue;
                    FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    // The box's private text field is read when it exists; otherwise the window
                    // title is kept.
                    Text += list != null ? "" : (field != null ? field.GetValue(form) : form.Text) + "\n";
                    Button answer = null;
                    foreach (Control c in form.Controls)
                        if (c is Button && Answer != null && c.Text.Replace("&", "") == Answer) answer = (Button)c;
                    if (answer != null) answer.PerformClick(); else form.Close();
                    // Closing a form changes Application.OpenForms during the loop, so only one
                    // form is handled per tick; the next tick takes any other.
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

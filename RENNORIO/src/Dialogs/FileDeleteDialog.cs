/*
 * A modal question that asks whether one music file should also be deleted from the drive, with
 * five answers in a row of buttons. Each button, built by AddButton, stores its SelectedType in
 * selectedType and closes the dialog. Cancel closes as DialogResult.Cancel, and the others close
 * as OK. selectedType starts at SELECTED_CANCEL, so closing the window from the title bar reads as
 * Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RENNORIO
{
    /*! \brief 音楽ファイル削除の確認ダイアログ\n
     * Yes / Yes to All / No / No to All / Cancel を選ばせ、selectedType に返す\n
     */
    public class FileDeleteDialog : Form
    {
        /*! \brief 選択された値*/
        public SelectedType selectedType = SelectedType.SELECTED_CANCEL;

        private Label labelMessage;
        private Label labelPath;

        public FileDeleteDialog(string path)
        {
            this.Text = "Delete File";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(480, 120);

            this.labelMessage = new Label();
            this.labelMessage.Text = "Delete the music file from the drive as well?";
            this.labelMessage.Location = new Point(12, 12);
            this.labelMessage.Size = new Size(456, 20);
            this.labelPath = new Label();
            this.labelPath.Text = path;
            // Long paths are cut short with an ellipsis inside the two-line label.
            this.labelPath.AutoEllipsis = true;
            this.labelPath.Location = new Point(12, 36);
            this.labelPath.Size = new Size(456, 32);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.labelPath);

            AddButton("Yes", SelectedType.SELECTED_YES, 0);
            AddButton("Yes to All", SelectedType.SELECTED_YES_TO_ALL, 1);
            AddButton("No", SelectedType.SELECTED_NO, 2);
            AddButton("No to All", SelectedType.SELECTED_NO_TO_ALL, 3);
            Button cancel = AddButton("Cancel", SelectedType.SELECTED_CANCEL, 4);
            // Esc presses this button, so it runs the same handler as a click.
            this.CancelButton = cancel;
        }

        private Button AddButton(string text, SelectedType type, int index)
        {
            Button button = new Button();
            button.Text = text;
            // Buttons step 92 pixels apart and are 86 wide: index 4 starts at 380 and ends at 466,
            // inside the 480-wide client area.
            button.Location = new Point(12 + index * 92, 80);
            button.Size = new Size(86, 26);
            // Each handler captures its own type argument, so every button reports its own answer.
            button.Click += delegate(object sender, EventArgs e)
            {
                this.selectedType = type;
                this.DialogResult = (type == SelectedType.SELECTED_CANCEL) ? DialogResult.Cancel : DialogResult.OK;
                this.Close();
            };
            this.Controls.Add(button);
            return button;
        }
    }
}

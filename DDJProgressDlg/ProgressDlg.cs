/*
 * A fixed-border progress window with a message line, a progress bar and a Cancel button. Its
 * properties pass straight through to the form caption, the label and the bar, so the caller sets
 * the range, step and style before moving NowValue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DDJProgressDlg
{
    // 処理中に MMAN.OperateProgressDialog が出す進捗ウィンドウ
    public class ProgressDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label messageLbl;
        private System.Windows.Forms.ProgressBar progressBar;
        // 中止ボタン (Click は MMAN が受ける)
        public System.Windows.Forms.Button cancelBtn;

        public ProgressDlg()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Message
        {
            get { return messageLbl.Text; }
            set { messageLbl.Text = value; }
        }

        public int ProgressMax
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; }
        }

        public int ProgressMin
        {
            get { return progressBar.Minimum; }
            set { progressBar.Minimum = value; }
        }

        public int NowValue
        {
            get { return progressBar.Value; }
            // ProgressBar throws ArgumentOutOfRangeException for a value outside
            // ProgressMin..ProgressMax, so set the range before the value.
            set { progressBar.Value = value; }
        }

        public int StepValue
        {
            get { return progressBar.Step; }
            set { progressBar.Step = value; }
        }

        public ProgressBarStyle ProgressStyle
        {
            get { return progressBar.Style; }
            set { progressBar.Style = value; }
        }

        /// <summary>
        /// The Cancel button gets no DialogResult here, so clicking it does not close the form by
        /// itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageLbl = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // messageLbl
            //
            this.messageLbl.AutoEllipsis = true;
            this.messageLbl.Location = new System.Drawing.Point(12, 12);
            this.messageLbl.Name = "messageLbl";
            this.messageLbl.Size = new System.Drawing.Size(360, 20);
            //
            // progressBar
            //
            this.progressBar.Location = new System.Drawing.Point(12, 40);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(360, 20);
            //
            // cancelBtn
            //
            this.cancelBtn.Location = new System.Drawing.Point(297, 72);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 25);
            this.cancelBtn.Text = "Cancel";
            //
            // ProgressDlg
            //
            this.ClientSize = new System.Drawing.Size(384, 109);
            this.Controls.Add(this.messageLbl);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.cancelBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Name = "ProgressDlg";
            this.ResumeLayout(false);
        }
    }
}

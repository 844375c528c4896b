/*
 * Shows a modal prompt for a playlist name of at most 30 characters that IsFileNameCodeOnly
 * accepts. The constructor fills the text box with the first 30 characters of the given name.
 * KeyPress filters typing, and TextChanged enables OK only for non-empty text that passes the
 * check. Enter or OK closes with DialogResult.OK and Cancel closes with Cancel, after which the
 * caller reads InputText.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanveRex
{
    public class RenameDlg : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox fileNameBox;
        private System.Windows.Forms.Label playListLbl;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.ImageList imgListOK;
        private System.Windows.Forms.ImageList imgListCancel;

        public RenameDlg(string defaultStr)
        {
            // If InitializeComponent or a later step throws, finally disposes the form before the
            // exception leaves the constructor.
            bool _success = false;
            try
            {
                InitializeComponent();

                //有効・無効画像を丸ごと差し替えるボタンを生成する
                BrameVo.AttachImageToButton btnOK = new BrameVo.AttachImageToButton(OKBtn);
                BrameVo.AttachImageToButton btnCANCEL = new BrameVo.AttachImageToButton(cancelBtn);

                string inputFileName;
                // Truncating to 30 matches the box's MaxLength. Setting Text raises TextChanged,
                // so OK starts enabled only if the prefilled name is valid; an empty name leaves
                // it disabled.
                if (defaultStr.Length > 30)
                {
                    inputFileName = defaultStr.Substring(0, 30);
                }
                else
                {
                    inputFileName = defaultStr;
                }
                fileNameBox.Text = inputFileName;

                _success = true;
            }
            finally
            {
                if (!_success)
                {
                    base.Dispose(true);
                }
            }
        }

        public string InputText
        {
            get
            {
                return fileNameBox.Text;
            }
        }

        private void fileNameBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter accepts only valid, non-empty text; setting DialogResult closes the modal
            // dialog.
            if (e.KeyChar == '\r')
            {
                if (BrameVo.CodeChecker.IsFileNameCodeOnly(fileNameBox.Text) && fileNameBox.Text.Length > 0)
                {
                    DialogResult = DialogResult.OK;
                }
            }
            else if (e.KeyChar != 8 &&
                     (Control.ModifierKeys & Keys.Control) != Keys.Control)
            {
                // Checks each typed character except Backspace (8) and anything typed with Ctrl
                // held; Handled true discards it. Pasted text is not filtered here, but
                // TextChanged still disables OK for it.
                e.Handled = !BrameVo.CodeChecker.IsFileNameCodeOnly(e.KeyChar.ToString());
            }
            else if (e.KeyChar == 127)
            {
                // Reached only for Backspace or Ctrl input; code 127, which Ctrl+Backspace
                // produces, is discarded.
                e.Handled = true;
            }

            //\001 = A + CTRL
            if (e.KeyChar == 1)
            {
                // Ctrl+A arrives as code 1, and none of the branches above discard it.
                fileNameBox.SelectAll();
            }
        }

        private void fileNameBox_TextChanged(object sender, EventArgs e)
        {
            bool isFilled = fileNameBox.Text.Length > 0;
            // OK follows the text on every edit, so it stays disabled while the box is empty or
            // fails the check.
            OKBtn.Enabled = BrameVo.CodeChecker.IsFileNameCodeOnly(fileNameBox.Text) & isFilled;
        }
 
        /// <summary>
        /// The designer gives each button its DialogResult, which is the form's result when Close
        /// runs.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            //ダイアログを閉じて戻り値を設定する
            Close();
        }

        // 使用中のリソースに後処理を実行します。
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which holds both image lists, before the base form.
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #region Windows フォーム デザイナで生成されたコード

        //Windows フォーム デザイナで必要です。
        private System.ComponentModel.IContainer components = null;

        // メモ : 以下のプロシージャは、Windows フォーム デザイナで必要です。
        // Windows フォーム デザイナを使用して変更できます。  
        // コード エディタでは変更しないでください。
        //要求されるメソッドです。 - デザイナ サポートに必要
        //このメソッドのコンテンツをコード エディタで変更4しないでください。
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenameDlg));
            this.fileNameBox = new System.Windows.Forms.TextBox();
            this.playListLbl = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.imgListCancel = new System.Windows.Forms.ImageList(this.components);
            this.OKBtn = new System.Windows.Forms.Button();
            this.imgListOK = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // fileNameBox
            // 
            this.fileNameBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.fileNameBox.Location = new System.Drawing.Point(17, 32);
            this.fileNameBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 21);
            this.fileNameBox.MaxLength = 30;
            this.fileNameBox.Name = "fileNameBox";
            this.fileNameBox.Size = new System.Drawing.Size(441, 21);
            this.fileNameBox.TabIndex = 0;
            this.fileNameBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.fileNameBox_KeyPress);
            this.fileNameBox.TextChanged += new System.EventHandler(this.fileNameBox_TextChanged);
            // 
            // playListLbl
            // 
            this.playListLbl.AutoSize = true;
            this.playListLbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.playListLbl.Location = new System.Drawing.Point(15, 14);
            this.playListLbl.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.playListLbl.Name = "playListLbl";
            this.playListLbl.Size = new System.Drawing.Size(83, 15);
            this.playListLbl.TabIndex = 3;
            this.playListLbl.Text = "Playlist Name";
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.cancelBtn.ImageIndex = 1;
            this.cancelBtn.ImageList = this.imgListCancel;
            this.cancelBtn.Location = new System.Drawing.Point(378, 68);
            this.cancelBtn.Margin = new System.Windows.Forms.Padding(0);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(80, 28);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.UseVisualStyleBackColor = false;
            this.cancelBtn.Click += new System.EventHandler(this.button_Click);
            // 
            // imgListCancel
            // 
            this.imgListCancel.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListCancel.ImageStream")));
            this.imgListCancel.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListCancel.Images.SetKeyName(0, "CancelBtn_gray.bmp");
            this.imgListCancel.Images.SetKeyName(1, "CancelBtn_normal.bmp");
            this.imgListCancel.Images.SetKeyName(2, "CancelBtn_over.bmp");
            this.imgListCancel.Images.SetKeyName(3, "CancelBtn_down.bmp");
            this.imgListCancel.Images.SetKeyName(4, "Btn_TabFocus_s.png");
            // 
            // OKBtn
            // 
            this.OKBtn.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.OKBtn.BackColor = System.Drawing.Color.Transparent;
            this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKBtn.Enabled = false;
            this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.OKBtn.ImageIndex = 1;
            this.OKBtn.ImageList = this.imgListOK;
            this.OKBtn.Location = new System.Drawing.Point(290, 68);
            this.OKBtn.Margin = new System.Windows.Forms.Padding(72, 0, 8, 0);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.Size = new System.Drawing.Size(80, 28);
            this.OKBtn.TabIndex = 1;
            this.OKBtn.UseVisualStyleBackColor = false;
            this.OKBtn.Click += new System.EventHandler(this.button_Click);
            // 
            // imgListOK
            // 
            this.imgListOK.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListOK.ImageStream")));
            this.imgListOK.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListOK.Images.SetKeyName(0, "OkBtn_gray.bmp");
            this.imgListOK.Images.SetKeyName(1, "OkBtn_normal.bmp");
            this.imgListOK.Images.SetKeyName(2, "OkBtn_over.bmp");
            this.imgListOK.Images.SetKeyName(3, "OkBtn_down.bmp");
            this.imgListOK.Images.SetKeyName(4, "Btn_TabFocus_s.png");
            // 
            // RenameDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.ClientSize = new System.Drawing.Size(474, 111);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.OKBtn);
            this.Controls.Add(this.playListLbl);
            this.Controls.Add(this.fileNameBox);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RenameDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RenameDlg";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

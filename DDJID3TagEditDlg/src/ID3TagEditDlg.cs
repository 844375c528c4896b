/*
 * A form for editing one song's tags (album, artist, title, year, BPM and genre), backed by a
 * Content object and the drive it lives on. Callers use LoadState to clear the controls through
 * ClearState, refill the genre list, optionally load the song from the drive and copy its values
 * into the controls. SetState copies the control values back into the same content object, and
 * SaveState does that and then calls content.Save. The content and drvLetter fields carry state
 * from LoadState to the later calls. BPM is held as ten times its value and is clamped to
 * 60.0–599.9 on the way in and on the way out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;

using DDJString;
using BrameVo;
using DDJContents;
using DDJMessageDialog = BrameVo.BELVELIOMessageDialog;

namespace DDJID3TagEditDlg
{
    public class ID3TagEditDlg : Form
    {
        private System.Windows.Forms.TextBox textBoxRecYear;
        private System.Windows.Forms.TextBox textBoxBPM;
        private System.Windows.Forms.TextBox textBoxAlbum;
        private System.Windows.Forms.TextBox textBoxArtist;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.ComboBox comboBoxGenre;
        private System.Windows.Forms.Label labelRecYear;
        private System.Windows.Forms.Label labelBpm;
        private System.Windows.Forms.Label labelGenre;
        private System.Windows.Forms.Label labelAlbum;
        private System.Windows.Forms.Label labelArtist;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.ImageList imageListCancel;
        private System.Windows.Forms.ImageList imageListOK;
        private System.Windows.Forms.ImageList imageListPrev;
        private System.Windows.Forms.ImageList imageListNext;
        private System.Windows.Forms.Button buttonChangeEnabled;
        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Button buttonOK;
        public System.Windows.Forms.Button buttonNext;
        public System.Windows.Forms.Button buttonPrev;
        private System.Windows.Forms.Button buttonChangeIME;
        /// <summary>
        /// Mask "999.9" with an en-US culture allows up to three integer digits and one decimal
        /// after a '.' separator. It sits at the same place and tab index as the hidden textBoxBPM,
        /// and SetState reads BPM only from this control.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox maskedTextBoxBPM;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// LoadState assigns this before it tries cont.Load, so the field stays set even when
        /// LoadState then returns false.
        /// </summary>
        public Content content;          // 表示中の曲のデータ
        public string drvLetter;         // 対象SDカードのドライブレター
        /// <summary>
        /// Toggled by the IME button and reset to false by ClearState and LoadState; true means the
        /// IME is left to the system, false means it is disabled.
        /// </summary>
        private bool imeMode;             // IME モード


        /// <summary>
        /// If InitializeComponent throws, the partly built form is disposed before the exception is
        /// rethrown, so its component container is released.
        /// </summary>
        public ID3TagEditDlg()
        {
            try
            {
                InitializeComponent();
                buttonOK.Enabled = false;  // 最初はOKボタンを無効にしておく
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ID3TagEditDlg));
            this.comboBoxGenre = new System.Windows.Forms.ComboBox();
            this.labelRecYear = new System.Windows.Forms.Label();
            this.textBoxRecYear = new System.Windows.Forms.TextBox();
            this.textBoxBPM = new System.Windows.Forms.TextBox();
            this.textBoxAlbum = new System.Windows.Forms.TextBox();
            this.textBoxArtist = new System.Windows.Forms.TextBox();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelBpm = new System.Windows.Forms.Label();
            this.labelGenre = new System.Windows.Forms.Label();
            this.labelAlbum = new System.Windows.Forms.Label();
            this.labelArtist = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.imageListCancel = new System.Windows.Forms.ImageList(this.components);
            this.imageListOK = new System.Windows.Forms.ImageList(this.components);
            this.imageListPrev = new System.Windows.Forms.ImageList(this.components);
            this.imageListNext = new System.Windows.Forms.ImageList(this.components);
            this.buttonChangeEnabled = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrev = new System.Windows.Forms.Button();
            this.buttonChangeIME = new System.Windows.Forms.Button();
            this.maskedTextBoxBPM = new System.Windows.Forms.MaskedTextBox();
            this.SuspendLayout();
            // 
            // comboBoxGenre
            // 
            this.comboBoxGenre.FormattingEnabled = true;
            this.comboBoxGenre.Location = new System.Drawing.Point(15, 132);
            this.comboBoxGenre.MaxDropDownItems = 32;
            this.comboBoxGenre.Name = "comboBoxGenre";
            this.comboBoxGenre.Size = new System.Drawing.Size(240, 20);
            this.comboBoxGenre.TabIndex = 4;
            // 
            // labelRecYear
            // 
            this.labelRecYear.AutoSize = true;
            this.labelRecYear.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.labelRecYear.Location = new System.Drawing.Point(274, 120);
            this.labelRecYear.Name = "labelRecYear";
            this.labelRecYear.Size = new System.Drawing.Size(28, 12);
            this.labelRecYear.TabIndex = 16;
            this.labelRecYear.Text = "Year";
            this.labelRecYear.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // textBoxRecYear
            // 
            this.textBoxRecYear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.textBoxRecYear.Location = new System.Drawing.Point(275, 132);
            this.textBoxRecYear.MaxLength = 4;
            this.textBoxRecYear.Name = "textBoxRecYear";
            this.textBoxRecYear.Size = new System.Drawing.Size(84, 19);
            this.textBoxRecYear.TabIndex = 5;
            this.textBoxRecYear.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxRecYear_KeyPress);
            // 
            // textBoxBPM
            // 
            this.textBoxBPM.Enabled = false;
            this.textBoxBPM.Location = new System.Drawing.Point(375, 132);
            this.textBoxBPM.MaxLength = 3;
            this.textBoxBPM.Name = "textBoxBPM";
            this.textBoxBPM.Size = new System.Drawing.Size(84, 19);
            this.textBoxBPM.TabIndex = 6;
            this.textBoxBPM.Visible = false;
            this.textBoxBPM.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxBPM_KeyPress);
            // 
            // textBoxAlbum
            // 
            this.textBoxAlbum.Location = new System.Drawing.Point(15, 96);
            this.textBoxAlbum.Name = "textBoxAlbum";
            this.textBoxAlbum.Size = new System.Drawing.Size(444, 19);
            this.textBoxAlbum.TabIndex = 3;
            // 
            // textBoxArtist
            // 
            this.textBoxArtist.Location = new System.Drawing.Point(15, 60);
            this.textBoxArtist.Name = "textBoxArtist";
            this.textBoxArtist.Size = new System.Drawing.Size(444, 19);
            this.textBoxArtist.TabIndex = 2;
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(15, 24);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(444, 19);
            this.textBoxTitle.TabIndex = 1;
            // 
            // labelBpm
            // 
            this.labelBpm.AutoSize = true;
            this.labelBpm.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.labelBpm.Location = new System.Drawing.Point(373, 120);
            this.labelBpm.Name = "labelBpm";
            this.labelBpm.Size = new System.Drawing.Size(29, 12);
            this.labelBpm.TabIndex = 20;
            this.labelBpm.Text = "BPM";
            this.labelBpm.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelGenre
            // 
            this.labelGenre.AutoSize = true;
            this.labelGenre.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.labelGenre.Location = new System.Drawing.Point(14, 120);
            this.labelGenre.Name = "labelGenre";
            this.labelGenre.Size = new System.Drawing.Size(35, 12);
            this.labelGenre.TabIndex = 18;
            this.labelGenre.Text = "Genre";
            this.labelGenre.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelAlbum
            // 
            this.labelAlbum.AutoSize = true;
            this.labelAlbum.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.labelAlbum.Location = new System.Drawing.Point(14, 84);
            this.labelAlbum.Name = "labelAlbum";
            this.labelAlbum.Size = new System.Drawing.Size(37, 12);
            this.labelAlbum.TabIndex = 12;
            this.labelAlbum.Text = "Album";
            this.labelAlbum.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelArtist
            // 
            this.labelArtist.AutoSize = true;
            this.labelArtist.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.labelArtist.Location = new System.Drawing.Point(14, 47);
            this.labelArtist.Name = "labelArtist";
            this.labelArtist.Size = new System.Drawing.Size(34, 12);
            this.labelArtist.TabIndex = 10;
            this.labelArtist.Text = "Artist";
            this.labelArtist.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.labelTitle.Location = new System.Drawing.Point(14, 11);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(28, 12);
            this.labelTitle.TabIndex = 13;
            this.labelTitle.Text = "Title";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // imageListCancel
            // 
            this.imageListCancel.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCancel.ImageStream")));
            this.imageListCancel.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCancel.Images.SetKeyName(0, "CancelBtn_gray.bmp");
            this.imageListCancel.Images.SetKeyName(1, "CancelBtn_normal.bmp");
            this.imageListCancel.Images.SetKeyName(2, "CancelBtn_over.bmp");
            this.imageListCancel.Images.SetKeyName(3, "CancelBtn_down.bmp");
            this.imageListCancel.Images.SetKeyName(4, "Focus80x28.png");
            // 
            // imageListOK
            // 
            this.imageListOK.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOK.ImageStream")));
            this.imageListOK.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOK.Images.SetKeyName(0, "OkBtn_gray.bmp");
            this.imageListOK.Images.SetKeyName(1, "OkBtn_normal.bmp");
            this.imageListOK.Images.SetKeyName(2, "OkBtn_over.bmp");
            this.imageListOK.Images.SetKeyName(3, "OkBtn_down.bmp");
            this.imageListOK.Images.SetKeyName(4, "Focus80x28.png");
            // 
            // imageListPrev
            // 
            this.imageListPrev.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPrev.ImageStream")));
            this.imageListPrev.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPrev.Images.SetKeyName(0, "PrevBtn_gray.bmp");
            this.imageListPrev.Images.SetKeyName(1, "PrevBtn_normal.bmp");
            this.imageListPrev.Images.SetKeyName(2, "PrevBtn_over.bmp");
            this.imageListPrev.Images.SetKeyName(3, "PrevBtn_down.bmp");
            this.imageListPrev.Images.SetKeyName(4, "Focus104x28.png");
            // 
            // imageListNext
            // 
            this.imageListNext.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListNext.ImageStream")));
            this.imageListNext.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListNext.Images.SetKeyName(0, "NextBtn_gray.bmp");
            this.imageListNext.Images.SetKeyName(1, "NextBtn_normal.bmp");
            this.imageListNext.Images.SetKeyName(2, "NextBtn_over.bmp");
            this.imageListNext.Images.SetKeyName(3, "NextBtn_down.bmp");
            this.imageListNext.Images.SetKeyName(4, "Focus104x28.png");
            // 
            // buttonChangeEnabled
            // 
            this.buttonChangeEnabled.Location = new System.Drawing.Point(16, 157);
            this.buttonChangeEnabled.Name = "buttonChangeEnabled";
            this.buttonChangeEnabled.Size = new System.Drawing.Size(54, 18);
            this.buttonChangeEnabled.TabIndex = 25;
            this.buttonChangeEnabled.TabStop = false;
            this.buttonChangeEnabled.Text = "Enabled";
            this.buttonChangeEnabled.UseVisualStyleBackColor = true;
            this.buttonChangeEnabled.Click += new System.EventHandler(this.buttonChangeEnabled_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.buttonCancel.ImageList = this.imageListCancel;
            this.buttonCancel.Location = new System.Drawing.Point(380, 181);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 28);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOK.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.buttonOK.ImageList = this.imageListOK;
            this.buttonOK.Location = new System.Drawing.Point(292, 181);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 28);
            this.buttonOK.TabIndex = 9;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonNext
            // 
            this.buttonNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonNext.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.buttonNext.ImageList = this.imageListNext;
            this.buttonNext.Location = new System.Drawing.Point(126, 181);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(104, 28);
            this.buttonNext.TabIndex = 8;
            this.buttonNext.TabStop = false;
            this.buttonNext.Text = "Next >>";
            this.buttonNext.UseVisualStyleBackColor = true;
            // 
            // buttonPrev
            // 
            this.buttonPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPrev.ForeColor = System.Drawing.Color.FromArgb(255, 159, 63);
            this.buttonPrev.ImageList = this.imageListPrev;
            this.buttonPrev.Location = new System.Drawing.Point(14, 181);
            this.buttonPrev.Name = "buttonPrev";
            this.buttonPrev.Size = new System.Drawing.Size(104, 28);
            this.buttonPrev.TabIndex = 7;
            this.buttonPrev.TabStop = false;
            this.buttonPrev.Text = "<< Previous";
            this.buttonPrev.UseVisualStyleBackColor = true;
            // 
            // buttonChangeIME
            // 
            this.buttonChangeIME.Location = new System.Drawing.Point(76, 157);
            this.buttonChangeIME.Name = "buttonChangeIME";
            this.buttonChangeIME.Size = new System.Drawing.Size(57, 18);
            this.buttonChangeIME.TabIndex = 26;
            this.buttonChangeIME.Text = "ime off";
            this.buttonChangeIME.UseVisualStyleBackColor = true;
            this.buttonChangeIME.Click += new System.EventHandler(this.buttonChangeIME_Click);
            // 
            // maskedTextBoxBPM
            // 
            this.maskedTextBoxBPM.Culture = new System.Globalization.CultureInfo("en-US");
            this.maskedTextBoxBPM.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.maskedTextBoxBPM.Location = new System.Drawing.Point(375, 132);
            this.maskedTextBoxBPM.Mask = "999.9";
            this.maskedTextBoxBPM.Name = "maskedTextBoxBPM";
            this.maskedTextBoxBPM.Size = new System.Drawing.Size(84, 19);
            this.maskedTextBoxBPM.TabIndex = 6;
            // 
            // ID3TagEditDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(33, 33, 33);
            this.ClientSize = new System.Drawing.Size(474, 216);
            this.Controls.Add(this.maskedTextBoxBPM);
            this.Controls.Add(this.buttonChangeIME);
            this.Controls.Add(this.buttonPrev);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonChangeEnabled);
            this.Controls.Add(this.comboBoxGenre);
            this.Controls.Add(this.labelRecYear);
            this.Controls.Add(this.textBoxRecYear);
            this.Controls.Add(this.textBoxBPM);
            this.Controls.Add(this.labelArtist);
            this.Controls.Add(this.textBoxAlbum);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textBoxArtist);
            this.Controls.Add(this.labelAlbum);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelGenre);
            this.Controls.Add(this.labelBpm);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ID3TagEditDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ID3Tag Editor";
            this.Load += new System.EventHandler(this.ID3TagEditDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// 画面項目をクリアし、ジャンルの一覧を設定し直すメソッド
        /// </summary>
        public void ClearState(List<ByteString> genreTable)
        {
            // 画面項目のクリア
            textBoxAlbum.Text = "";        // アルバム名
            textBoxArtist.Text = "";         // アーティスト名
            textBoxTitle.Text = "";          // 曲名
            textBoxRecYear.Text = "";        // 制作年
            textBoxBPM.Text = "";            // テンポ情報
            maskedTextBoxBPM.Text = "";
            // Each clear forces IME off, whatever the user toggled for the previous song.
            imeMode = false;
            SetImeMode(imeMode);
            // The list is emptied before it is refilled, so repeated calls do not pile up entries.
            // A null genreTable leaves the list empty.
            comboBoxGenre.Items.Clear();  // ジャンル

            if (genreTable != null)
            {
                for (int i = 0; i < genreTable.Count; ++i)
                {
                    comboBoxGenre.Items.Add(genreTable[i].GetString());
                }
            }
        }

        /// <summary>
        /// 指定の曲データで、dlg表示を更新する
        /// </summary>
        /// <param name="cont">表示する曲のデータ</param>
        /// <returns>表示できたとき true、読み込めなかったとき false</returns>
        public bool LoadState(Content cont, string drv, List<ByteString> genreTable, bool fileCheckFlag, bool loadFlag)
        {
            imeMode = false;
            SetImeMode(imeMode);
            ClearState(genreTable);

            // With no song the controls stay cleared. The content field keeps whatever it held
            // before.
            if (cont == null)
            {
                return false;
            }

            try
            {
                // 読み取り専用ファイルの場合の警告表示
                FileInfo fi = new FileInfo(Path.Combine(drv, Path.Combine(cont.pathName, cont.fileName)));
                // The read-only check only warns; loading and editing go on as normal.
                if (fileCheckFlag && fi.IsReadOnly)
                {
                    DDJMessageDialog.Warning(DLG_DDJID3TagEditDialog.ReturnMSG(MSG_DDJID3TagEditDialog.READONLY));
                }

                content = cont;
                drvLetter = drv;

                // When loadFlag is false, cont is taken as already loaded and is not read from the
                // drive.
                if ((loadFlag) && (!cont.Load(drv)))
                {
                    return false;
                }

                // データの設定
                textBoxAlbum.Text = content.Album.GetString();
                textBoxArtist.Text = content.Artist.GetString();
                textBoxTitle.Text = content.MusicName.GetString();
                // -1 marks "no year", and the box is left empty.
                if (content.RecYearN != -1)
                {
                    textBoxRecYear.Text = content.RecYearN.ToString();
                }
                // 10倍の整数値を10で割って小数点を得る
                double fBpm = (double)content.Bpm / 10;
                // -1 marks "no BPM". For example, Bpm 1285 gives 128.5 and the mask text "128.5".
                // Bpm 300 gives 30.0, which is raised to 60.0 and shown as "060.0". Bpm 7000 gives
                // 700.0, which is lowered to 599.9.
                if (content.Bpm == -1)
                {
                    maskedTextBoxBPM.Text = "";
                }
                else 
                {
                    if (fBpm > 599.9)
                    {
                        fBpm = 599.9;
                    }
                    else if(fBpm < 60.0) 
                    {
                        fBpm = 60.0;
                    }

                    textBoxBPM.Text = fBpm.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    // The "000.0" format pads to three integer digits so the value fills the 999.9
                    // mask positions.
                    maskedTextBoxBPM.Text = fBpm.ToString("000.0", System.Globalization.CultureInfo.InvariantCulture);
                }

                if (genreTable != null)
                {
                    for (int i = 0; i < genreTable.Count; ++i)
                    {
                        // The first genre entry that compares equal is selected. Returning here
                        // still runs the finally block below.
                        if (ByteString.Compare(genreTable[i], content.MusicGenre) == 0)
                        {
                            comboBoxGenre.SelectedIndex = i;
                            return true;
                        }
                    }
                }

                // ここにきてしまったら内部テーブルにないぜ・・・なのでその地点で追加する
                comboBoxGenre.Items.Add(content.MusicGenre.GetString());
                comboBoxGenre.SelectedIndex = comboBoxGenre.Items.Count - 1;
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user and the method falls through to return false.
                string str = "A fatal error occurred.\n";  // エラーメッセージ
                str += ex.Message;
                MessageBox.Show(str, "ID3TagEditDlg::LoadState Error");
            }
            finally
            {
                // The finally block runs after every return in the try, including the successful
                // ones. This undoes any OK enabling caused by the text changes LoadState made to
                // the controls.
                buttonOK.Enabled = false;

            }
            return false;
        }

        /// <summary>
        /// 現在の表示値をセットして、ファイルにセーブする
        /// </summary>
        public void SaveState()
        {
            // SDカードが抜かれた状態などのときは何もしないようにする
            if (content != null && Directory.Exists(drvLetter))
            {
                // SetState applies its own guard and error handling. Errors from content.Save are
                // caught here instead.
                try
                {
                    SetState();
                    content.Save(drvLetter);
                }
                catch (UnauthorizedAccessException)//指定した場所へアクセスする権限がない場合
                {
                }
                catch (Exception ex)
                {
                    string str = "A fatal error occurred.\n";  // エラーメッセージ
                    str += ex.Message;
                    MessageBox.Show(str, "ID3TagEditDlg::SaveState Error");
                }
            }
        }

        /// <summary>
        /// 画面表示値を記憶している contentにセットする
        /// </summary>
        public void SetState()
        {
            // SDカードが抜かれた状態などのときは何もしないようにする
            if (content != null && Directory.Exists(drvLetter))
            {
                try
                {
                    content.Album.SetString(textBoxAlbum.Text);
                    content.Artist.SetString(textBoxArtist.Text);
                    content.MusicName.SetString(textBoxTitle.Text);
                    // Text that does not parse as a short, including an empty box, stores -1. For
                    // example, "1998" stores 1998. Pasted text does not pass through KeyPress, so
                    // this parse is the last filter.
                    short iRecYear = 0;
                    if (short.TryParse(textBoxRecYear.Text, out iRecYear))
                    {
                        content.RecYearN = iRecYear;
                    }
                    else
                    {
                        content.RecYearN = -1;
                    }

                    double fBpm = 0d;

                    // An explicit '.' separator keeps parsing independent of the current culture,
                    // matching the en-US mask.
                    System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                    nfi.NumberDecimalSeparator = ".";
                    nfi.NumberGroupSeparator = ",";
                    if (double.TryParse(
                        maskedTextBoxBPM.Text,
                        System.Globalization.NumberStyles.AllowLeadingWhite
                        | System.Globalization.NumberStyles.AllowTrailingWhite
                        | System.Globalization.NumberStyles.AllowLeadingSign
                        | System.Globalization.NumberStyles.AllowDecimalPoint
                        | System.Globalization.NumberStyles.AllowThousands
                        | System.Globalization.NumberStyles.AllowExponent,
                        nfi,
                        out fBpm))
                    {
                        if (fBpm > 599.9)
                        {
                            fBpm = 599.9;
                        }
                        else if (fBpm < 60.0)
                        {
                            fBpm = 60.0;
                        }

                        // Example: "128.5" parses to 128.5, and ×10 stores 1285; "045.0" is raised
                        // to 60.0 and stores 600. The int cast truncates rather than rounds.
                        content.Bpm = (int)(fBpm * 10.0d);
                    }
                    else
                    {
                        content.Bpm = -1;
                    }

                    // The combo text is saved as it is, so a genre typed by the user that is not
                    // in the list is stored too.
                    content.MusicGenre.SetString(comboBoxGenre.Text);
                }
                catch (UnauthorizedAccessException)//指定した場所へアクセスする権限がない場合
                {
                }
                catch (Exception ex)
                {
                    string str = "A fatal error occurred.\n";  // エラーメッセージ
                    str += ex.Message;
                    MessageBox.Show(str, "ID3TagEditDlg::SetState Error");
                }
            }
        }

        /// <summary>
        /// テキストボックス・コンボボックスを操作したときの変更でOKボタンを有効
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeOKButtonState(object sender, EventArgs e)
        {
            // Any edit of any field enables OK. Nothing here disables it again; only LoadState's
            // finally block and the toggle button do.
            buttonOK.Enabled = true;
        }

        /// <summary>
        /// フォームのロード時イベント
        /// </summary>
        private void LoadEvent()
        {
            // One AttachImageToButton object is created for each of the four image buttons and is
            // not kept in a field.
            new AttachImageToButton(buttonOK);
            new AttachImageToButton(buttonCancel);
            new AttachImageToButton(buttonNext);
            new AttachImageToButton(buttonPrev);

            // These handlers are attached only in the Load event, and every repeat of the event
            // adds another set.
            textBoxAlbum.TextChanged += new EventHandler(ChangeOKButtonState);    // アルバム名
            textBoxArtist.TextChanged += new EventHandler(ChangeOKButtonState);         // アーティスト名
            textBoxBPM.TextChanged += new EventHandler(ChangeOKButtonState);            // テンポ情報
            textBoxRecYear.TextChanged += new EventHandler(ChangeOKButtonState);        // 制作年
            textBoxTitle.TextChanged += new EventHandler(ChangeOKButtonState);          // 曲名
            comboBoxGenre.TextChanged += new EventHandler(ChangeOKButtonState);
            maskedTextBoxBPM.TextChanged += ChangeOKButtonState;

            // 起動時にはエンドユーザーには見せるべきでない機能を隠しておく
            buttonChangeEnabled.Visible = false;
            buttonChangeIME.Visible = false;
        }

        /// <summary>
        /// 各テキストボックス・コンボボックスの入力に使うIMEを変更
        /// </summary>
        /// <param name="imeMode">
        /// true  : IMEを使用する
        /// false : IMEを使用しない
        /// </param>
        private void SetImeMode(bool imeMode)
        {
            // NoControl leaves the IME to the system, while Disable turns it off for each listed
            // control.
            ImeMode iM;
            if (imeMode)
            {
                iM = ImeMode.NoControl;
            }
            else
            {
                iM = ImeMode.Disable;
            }

            textBoxTitle.ImeMode = iM;     // 曲名
            textBoxArtist.ImeMode = iM;          // アーティスト名
            textBoxAlbum.ImeMode = iM;     // アルバム名
            comboBoxGenre.ImeMode = iM;   // ジャンル
            textBoxRecYear.ImeMode = iM;     // 制作年
            textBoxBPM.ImeMode = iM;        // テンポ情報
            maskedTextBoxBPM.ImeMode = iM;
        }

        #region イベント(呼ばれた瞬間に処理を実行しないと行けないもの)

        private void ID3TagEditDlg_Load(object sender, EventArgs e)
        {
            LoadEvent();
        }

        /// <summary>
        /// 制作年のテキストボックスで入力を数値のみに制限するメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxRecYear_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 数値以外の入力を無視
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                // BackSpaceキーなら、do nothingへ
                if ((e.KeyChar != (char)Keys.Back)
                    && (e.KeyChar != '\u007f'))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// BPMのテキストボックスで入力を数値のみに制限するメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBoxBPM_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 数値以外の入力を無視
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                // BackSpaceキーなら、do nothingへ
                if ((e.KeyChar != (char)Keys.Back)
                    && (e.KeyChar != '\u007f'))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 各ボタンのEnable、Disable切り替え
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonChangeEnabled_Click(object sender, EventArgs e)
        {
            // Flips Enabled on OK, Cancel, Next and Previous one by one. The byte steps amount to
            // a plain negation of each button's current state.
            byte tmpEnable = (byte)((buttonOK.Enabled) ? 0 : 1);
            buttonOK.Enabled = (tmpEnable == 1) ? true : false;
            tmpEnable = (byte)((buttonCancel.Enabled) ? 0 : 1);
            buttonCancel.Enabled = (tmpEnable == 1) ? true : false;
            tmpEnable = (byte)((buttonNext.Enabled) ? 0 : 1);
            buttonNext.Enabled = (tmpEnable == 1) ? true : false;
            tmpEnable = (byte)((buttonPrev.Enabled) ? 0 : 1);
            buttonPrev.Enabled = (tmpEnable == 1) ? true : false;
        }

        private void buttonChangeIME_Click(object sender, EventArgs e)
        {
            // The button caption shows the state now in force, which is the state after the
            // toggle.
            imeMode = ((imeMode) ? false : true);
            SetImeMode(imeMode);    // imeMode = true : IMEオン、　false : IMEオフ
            string btnString;
            if (imeMode)
            {
                btnString = "ime on";   // 現在、ime mode は onのとき 
            }
            else
            {
                btnString = "ime off";
            }
            buttonChangeIME.Text = btnString;
        }

        #endregion

        /// <summary>
        /// The container owns the four image lists created in InitializeComponent.
        /// </summary>
        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// On explicit disposal, the components are released first. The finally block makes sure
        /// base disposal still runs if that step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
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
    }
}

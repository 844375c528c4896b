/*
 * Shows the collected failed files in a read-only grid and lets the user save them as a CSV log or
 * open a file's folder in Explorer. The caller fills the list returned by GetErrFNListDB and sets
 * the counts and the save folder before the form loads. The Load handler copies the list into the
 * grid and builds the summary text only once. Saving runs CreateLogFilename to pick a path through
 * a save dialog, then SaveLog to write the file, and repeats until the save succeeds or the user
 * cancels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using BrameVo;

namespace DDJFileNameListDlg
{
    public class FileNameListDlg:
        Form
    {
        private int successCnt;
        private int failCnt;
        private string systemPath;
        private string logFilename;
        private Label label2;
        private ImageList imageListSV;
        private DataGridViewTextBoxColumn noCol;
        private DataGridViewTextBoxColumn pathCol;
        private DataGridViewTextBoxColumn fileCol;
        private DataGridViewTextBoxColumn reasonCol;
        private Button logSaveBtn;
        private DataGridView dataGridView1;
        private System.ComponentModel.IContainer components;
        private Button okBtn;
        private Label label1;
        private ImageList imageList;
        private ErrFNList errFNList;

        public FileNameListDlg()
        {
            InitializeComponent();
            new AttachImageToButton(this.okBtn);
            new AttachImageToButton(this.logSaveBtn);
            errFNList = new ErrFNList();
            // A value of -1 marks a count as not supplied; Load shows the summary only when both
            // counts are zero or more.
            failCnt = -1;
            successCnt = -1;
            // With an empty systemPath, the default log name is relative to the current directory,
            // because Path.Combine with an empty first part returns the second part.
            systemPath = "";
        }

        public ErrFNList GetErrFNListDB()
        {
            return errFNList;
        }

        public void SetSuccessCnt(int _successCnt)
        {
            successCnt = _successCnt;
        }

        public void SetFailCnt(int _failCnt)
        {
            failCnt = _failCnt;
        }

        public void SetSystemPath(string _systemPath)
        {
            systemPath = _systemPath;
        }

        /// <summary>
        /// Disposes the designer container, which owns both image lists, before the base form. The
        /// finally makes the base disposal run even if the container's disposal throws.
        /// </summary>
        protected override void Dispose(bool fDisposing)
        {
            if (fDisposing)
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileNameListDlg));
            this.dataGridView1 = new DataGridView();
            this.noCol = new DataGridViewTextBoxColumn();
            this.pathCol = new DataGridViewTextBoxColumn();
            this.fileCol = new DataGridViewTextBoxColumn();
            this.reasonCol = new DataGridViewTextBoxColumn();
            this.okBtn = new Button();
            this.imageList = new ImageList(this.components);
            this.label1 = new Label();
            this.label2 = new Label();
            this.logSaveBtn = new Button();
            this.imageListSV = new ImageList(this.components);
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            this.SuspendLayout();
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            Color altRowBackColor = Color.FromArgb(254, 248, 237);
            DataGridViewCellStyle altRowStyle = new DataGridViewCellStyle();
            altRowStyle.BackColor = altRowBackColor;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = altRowStyle;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            Color gridBackColor = SystemColors.Window;
            this.dataGridView1.BackgroundColor = gridBackColor;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewColumn[] columns = new DataGridViewColumn[] {
                this.noCol,
                this.pathCol,
                this.fileCol,
                this.reasonCol};
            this.dataGridView1.Columns.AddRange(columns);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.Resize += new EventHandler(this.dataGridView1_Resize);
            resources.ApplyResources(this.noCol, "noCol");
            this.noCol.Name = "noCol";
            this.noCol.ReadOnly = true;
            this.noCol.Resizable = DataGridViewTriState.False;
            resources.ApplyResources(this.pathCol, "pathCol");
            this.pathCol.Name = "pathCol";
            this.pathCol.ReadOnly = true;
            resources.ApplyResources(this.fileCol, "fileCol");
            this.fileCol.Name = "fileCol";
            this.fileCol.ReadOnly = true;
            this.reasonCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.reasonCol, "reasonCol");
            this.reasonCol.Name = "reasonCol";
            this.reasonCol.ReadOnly = true;
            resources.ApplyResources(this.okBtn, "okBtn");
            Color okBtnBackColor = Color.FromArgb(66, 66, 66);
            this.okBtn.BackColor = okBtnBackColor;
            Color okBtnForeColor = Color.FromArgb(255, 159, 63);
            this.okBtn.ForeColor = okBtnForeColor;
            this.okBtn.ImageList = this.imageList;
            this.okBtn.Name = "okBtn";
            this.okBtn.UseVisualStyleBackColor = false;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            Color imageListTransColor = Color.Transparent;
            this.imageList.TransparentColor = imageListTransColor;
            this.imageList.Images.SetKeyName(0, "OkBtn_gray.bmp");
            this.imageList.Images.SetKeyName(1, "OkBtn_normal.bmp");
            this.imageList.Images.SetKeyName(2, "OkBtn_over.bmp");
            this.imageList.Images.SetKeyName(3, "OkBtn_down.bmp");
            resources.ApplyResources(this.label1, "label1");
            Color label1ForeColor = Color.FromArgb(255, 159, 63);
            this.label1.ForeColor = label1ForeColor;
            this.label1.Name = "label1";
            resources.ApplyResources(this.label2, "label2");
            Color label2ForeColor = Color.FromArgb(255, 159, 63);
            this.label2.ForeColor = label2ForeColor;
            this.label2.Name = "label2";
            resources.ApplyResources(this.logSaveBtn, "logSaveBtn");
            Color logSaveBtnBackColor = Color.FromArgb(66, 66, 66);
            this.logSaveBtn.BackColor = logSaveBtnBackColor;
            Color logSaveBtnForeColor = Color.FromArgb(255, 159, 63);
            this.logSaveBtn.ForeColor = logSaveBtnForeColor;
            this.logSaveBtn.ImageList = this.imageListSV;
            this.logSaveBtn.Name = "logSaveBtn";
            this.logSaveBtn.UseVisualStyleBackColor = false;
            this.logSaveBtn.Click += new EventHandler(this.logSaveBtn_Click);
            this.imageListSV.ImageStream = (ImageListStreamer)resources.GetObject("imageListSV.ImageStream");
            Color imageListSVTransColor = Color.Transparent;
            this.imageListSV.TransparentColor = imageListSVTransColor;
            this.imageListSV.Images.SetKeyName(0, "SaveListBtn_gray.bmp");
            this.imageListSV.Images.SetKeyName(1, "SaveListBtn_normal.bmp");
            this.imageListSV.Images.SetKeyName(2, "SaveListBtn_on.bmp");
            this.imageListSV.Images.SetKeyName(3, "SaveListBtn_down.bmp");
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            Color formBackColor = Color.FromArgb(33, 33, 33);
            this.BackColor = formBackColor;
            this.Controls.Add(this.logSaveBtn);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.dataGridView1);
            this.MinimizeBox = false;
            this.Name = "FileNameListDlg";
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.FileNameListDlg_Load);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void FileNameListDlg_Load(object sender, EventArgs e)
        {
            int itemCnt = errFNList.errFNTable.GetItemCnt();
            // Rows are created to match the item count before SetDataGridViewValue writes into
            // them by index.
            this.dataGridView1.RowCount = itemCnt;
            this.SetDataGridViewValue();
            if (this.successCnt >= 0 && this.failCnt >= 0)
            {
                // The "#00000" format pads each count to at least five digits, so 42 successes
                // show as 00042.
                this.label2.Text = "Success  " + this.successCnt.ToString("#00000") + "  /  Fail  " + this.failCnt.ToString("#00000");
            }
            else
            {
                this.label2.Text = "";
            }
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void logSaveBtn_Click(object sender, EventArgs e)
        {
            string logFilename;
            string errorMsg;
            string savedMsg;
            bool result;
            // Each pass asks for a file name and tries to save. A cancelled dialog breaks out, a
            // failed save shows an error and asks again, and a successful save ends the loop.
            do
            {
                logFilename = this.CreateLogFilename();
                if (logFilename == null)
                    break;

                // Exceptions caught here come from SaveLog opening the file, because its own catch
                // only covers the writing.
                try
                {
                    result = this.SaveLog(logFilename);
                }
                catch (Exception ex)
                {
                    errorMsg = "A fatal error occurred.\n";
                    errorMsg = errorMsg + ex.Message;
                    MessageBox.Show(errorMsg, "FileNameListDlg::logSaveBtn_Click Error");
                    result = false;
                }
                if (!result)
                {
                    MessageBox.Show("Logfile Save Error!!");
                }
                else
                {
                    savedMsg = logFilename + "\n";
                    savedMsg = savedMsg + "File saved successfully.";
                    MessageBox.Show(savedMsg);
                }
            }
            while (logFilename != null && !result);
        }

        private void dataGridView1_Resize(object sender, EventArgs e)
        {
            int fileWidth;
            int pathWidth;
            int noWidth;
            // The reason column gets whatever width is left after the other three columns and 32
            // pixels. For example, a 600-pixel grid with columns of 40, 200 and 150 leaves 178.
            int width = dataGridView1.Width - 32;
            DataGridViewColumn column = this.dataGridView1.Columns[0];
            noWidth = column.Width;
            column = this.dataGridView1.Columns[1];
            pathWidth = column.Width;
            column = this.dataGridView1.Columns[2];
            fileWidth = column.Width;
            column = this.dataGridView1.Columns[3];
            column.Width = width - fileWidth - pathWidth - noWidth;
        }

        private void SetDataGridViewValue()
        {
            int index = 0;
            // With no items the loop is skipped; the do-while would otherwise touch row 0 of an
            // empty grid.
            if (0 >= errFNList.errFNTable.GetItemCnt())
                return;
            do
            {
                int num = index + 1;
                this.dataGridView1.Rows[index].Cells[0].Value = num;
                this.dataGridView1.Rows[index].Cells[1].Value = this.errFNList.errFNTable.Get(index).pathName;
                this.dataGridView1.Rows[index].Cells[2].Value = this.errFNList.errFNTable.Get(index).fileName;
                this.dataGridView1.Rows[index].Cells[3].Value = this.errFNList.errFNTable.Get(index).errReason;
                index = num;
            }
            while (index < errFNList.errFNTable.GetItemCnt());
        }

        private bool SaveLog(string logFilename)
        {
            // Overwrites any existing file (append is false) and writes UTF-8.
            StreamWriter streamWriter = new StreamWriter(logFilename, false, Encoding.UTF8);
            try
            {
                try
                {
                    streamWriter.WriteLine("\"No.\",\"Pathname\",\"Filename\",\"Reason\"");
                    for (int index = 0; index < this.errFNList.GetItemCnt(); ++index)
                    {
                        int num = index + 1;
                        // Every field is wrapped in double quotes, and the number column starts at
                        // 1 in item order, matching the grid.
                        streamWriter.WriteLine("\"" + num.ToString() + "\"" + ","
                            + "\"" + this.errFNList.Get(index).pathName + "\"" + ","
                            + "\"" + this.errFNList.Get(index).fileName + "\"" + ","
                            + "\"" + this.errFNList.Get(index).errReason + "\"");
                    }
                }
                catch (Exception ex)
                {
                    string errorMsg = "A fatal error occurred.\n";
                    errorMsg = errorMsg + ex.Message;
                    MessageBox.Show(errorMsg, "FileNameListDlg::SaveLog Error");
                    return false;
                }
            }
            finally
            {
                // The writer is closed on both the success path and the error return.
                streamWriter.Close();
            }
            return true;
        }

        private string CreateLogFilename()
        {
            if (!string.IsNullOrEmpty(systemPath) && !Directory.Exists(systemPath))
                Directory.CreateDirectory(systemPath);
            // Probes the chosen folder for DB_ERR_ plus the six-digit yyMMdd date plus a two-digit
            // serial. The serial starts at 01 and steps past existing files, so if 01 and 02
            // exist, the dialog proposes 03.
            string str = Path.Combine(this.systemPath, "DB_ERR_");
            str += DateTime.Today.ToString("yyMMdd");
            int serialNo = 1;
            while (File.Exists(str + serialNo.ToString("00") + ".csv"))
            {
                ++serialNo;
            }
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = this.systemPath;
            saveFileDialog.Filter = "CSV Files(*.csv)|*.csv";
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.Title = "Save Log File";

            saveFileDialog.FileName = "DB_ERR_" + DateTime.Today.ToString("yyMMdd") + serialNo.ToString("00") + ".csv";

            saveFileDialog.RestoreDirectory = true;
            // Any result other than OK returns null, which the save button treats as a cancel.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return null;
            return saveFileDialog.FileNames[0];
        }

        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header reports row -1 and is ignored.
            if (e.RowIndex < 0)
                return;
            string path = Path.Combine(this.dataGridView1.Rows[e.RowIndex].Cells[1].Value.ToString(), this.dataGridView1.Rows[e.RowIndex].Cells[2].Value.ToString());
            // Explorer's /select switch opens a new window with the combined path highlighted; the
            // path is quoted so that spaces survive.
            Process.Start("explorer.exe", "/n,/select, \"" + path + "\"");
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RENNORIO.Properties;
using DDJContents;
using DDJDatabase;
using DDJDevice;
using NorreZo;
using BrameVo;
using GarvoNix;
using LanveRex;
using DDJString;
using GarriZo;
using DDJProgressDlg;
using DDJID3TagEditDlg;
using DDJAutoBPM;
using System.Collections.Generic;
using GarvoNixPrinter;
using DDJFileNameListDlg;
using JalreLor;
using System.Media;

namespace RENNORIO
{
    public partial class MMAN : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

       private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MMAN));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonDatabaseCreate = new System.Windows.Forms.Button();
            this.imageListDatabaseCreate = new System.Windows.Forms.ImageList(this.components);
            this.buttonDatabaseUpdate = new System.Windows.Forms.Button();
            this.imageListDatabaseUpdate = new System.Windows.Forms.ImageList(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.numSongLabel = new System.Windows.Forms.Label();
            this.blankAreaLabel = new System.Windows.Forms.Label();
            this.pictureSelectedDevice = new System.Windows.Forms.PictureBox();
            this.deviceNameLabel = new System.Windows.Forms.Label();
            this.dataGridDevice = new System.Windows.Forms.DataGridView();
            this.contextDevice = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createCToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.updateUToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addFileToDatabaseAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFolderToDatabaseFToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.backupBToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreRToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panelFavoritesTop40 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.buttonPLItemUp = new System.Windows.Forms.Button();
            this.imageListPLItemUp = new System.Windows.Forms.ImageList(this.components);
            this.buttonPLItemDown = new System.Windows.Forms.Button();
            this.imageListPLItemDown = new System.Windows.Forms.ImageList(this.components);
            this.buttonPLItemAddToPL = new System.Windows.Forms.Button();
            this.imageListPLItemAddToPL = new System.Windows.Forms.ImageList(this.components);
            this.buttonPLItemSave = new System.Windows.Forms.Button();
            this.imageListPLItemSave = new System.Windows.Forms.ImageList(this.components);
            this.buttonPLItemPrint = new System.Windows.Forms.Button();
            this.imageListPLItemPrint = new System.Windows.Forms.ImageList(this.components);
            this.buttonPLItemDelete = new System.Windows.Forms.Button();
            this.imageListPlayListDelete = new System.Windows.Forms.ImageList(this.components);
            this.labelSumTrack = new System.Windows.Forms.Label();
            this.labelSumTime = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelPlayListWhole = new System.Windows.Forms.Panel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.panel3 = new System.Windows.Forms.Panel();
            this.buttonPlayListDelete = new System.Windows.Forms.Button();
            this.buttonPlayListExport = new System.Windows.Forms.Button();
            this.imageListPlayListExport = new System.Windows.Forms.ImageList(this.components);
            this.buttonPlayListImport = new System.Windows.Forms.Button();
            this.imageListPlayListImport = new System.Windows.Forms.ImageList(this.components);
            this.buttonPlayListCreate = new System.Windows.Forms.Button();
            this.imageListPlayListCreate = new System.Windows.Forms.ImageList(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.comboPlayListSearch = new System.Windows.Forms.ComboBox();
            this.dataGridPlayList = new System.Windows.Forms.DataGridView();
            this.contextPlayList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createPlayListCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importPlayListIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transportToDeviceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editInfoEToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridPlayListItem = new System.Windows.Forms.DataGridView();
            this.contextPlayListItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteDToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.printRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelTabTop40 = new System.Windows.Forms.Label();
            this.imageListTabTop40 = new System.Windows.Forms.ImageList(this.components);
            this.labelTabMyFavorite = new System.Windows.Forms.Label();
            this.imageListTabMyFavorite = new System.Windows.Forms.ImageList(this.components);
            this.labelTabPlayList = new System.Windows.Forms.Label();
            this.imageListTabPlayList = new System.Windows.Forms.ImageList(this.components);
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonSearchClear = new System.Windows.Forms.Button();
            this.imageListSearchClear = new System.Windows.Forms.ImageList(this.components);
            this.buttonSearchExec = new System.Windows.Forms.Button();
            this.imageListSearchExec = new System.Windows.Forms.ImageList(this.components);
            this.comboSearchKey2 = new System.Windows.Forms.ComboBox();
            this.comboSearchKey1 = new System.Windows.Forms.ComboBox();
            this.comboSearchType = new System.Windows.Forms.ComboBox();
            this.labelSearchSecondKey = new System.Windows.Forms.Label();
            this.labelSearchFirstKey = new System.Windows.Forms.Label();
            this.textSearchKey1 = new System.Windows.Forms.TextBox();
            this.labelSearchSecondTitle = new System.Windows.Forms.Label();
            this.textSearchKey2 = new System.Windows.Forms.TextBox();
            this.labelSearchFirstTitle = new System.Windows.Forms.Label();
            this.dataGridContent = new System.Windows.Forms.DataGridView();
            this.contextContent = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addFileToDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFolderToDatabaseFToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteDToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.addToPlayListPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transportToDeviceTToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.editID3TagEToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.autoBPMToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFileToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addFolderToDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToPlayListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transportToDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backupBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreRToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editID3TagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoBPMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportContentsToCSVFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteDToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createCToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.importIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.transportToDeviceTToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editInfoEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CreateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.singlePlayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ContinuousToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.versionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageListLBAddDevice = new System.Windows.Forms.ImageList(this.components);
            this.imageListLBTransAudio = new System.Windows.Forms.ImageList(this.components);
            this.imageListLBTransAudio2 = new System.Windows.Forms.ImageList(this.components);
            this.imageListLBCreatePlayList = new System.Windows.Forms.ImageList(this.components);
            this.imageListLBImportPlayList = new System.Windows.Forms.ImageList(this.components);
            this.buttonLBAddDevice = new System.Windows.Forms.Button();
            this.buttonLBTransAudio = new System.Windows.Forms.Button();
            this.buttonLBTransAudio2 = new System.Windows.Forms.Button();
            this.buttonLBCreatePlayList = new System.Windows.Forms.Button();
            this.buttonLBImportPlayList = new System.Windows.Forms.Button();
            this.timerPLAutoScroll = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSelectedDevice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDevice)).BeginInit();
            this.contextDevice.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panelPlayListWhole.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPlayList)).BeginInit();
            this.contextPlayList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPlayListItem)).BeginInit();
            this.contextPlayListItem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridContent)).BeginInit();
            this.contextContent.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.splitContainer1.Location = new System.Drawing.Point(79, 38);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainer1.Panel1MinSize = 280;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pictureBox2);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.dataGridContent);
            this.splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainer1.Size = new System.Drawing.Size(937, 684);
            this.splitContainer1.SplitterDistance = 280;
            this.splitContainer1.SplitterWidth = 8;
            this.splitContainer1.TabIndex = 12;
            this.splitContainer1.TabStop = false;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.pictureBox1);
            this.splitContainer2.Panel1.Controls.Add(this.panel2);
            this.splitContainer2.Panel1.Controls.Add(this.panel5);
            this.splitContainer2.Panel1.Controls.Add(this.dataGridDevice);
            this.splitContainer2.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panelFavoritesTop40);
            this.splitContainer2.Panel2.Controls.Add(this.panel4);
            this.splitContainer2.Panel2.Controls.Add(this.panelPlayListWhole);
            this.splitContainer2.Panel2.Controls.Add(this.labelTabTop40);
            this.splitContainer2.Panel2.Controls.Add(this.labelTabMyFavorite);
            this.splitContainer2.Panel2.Controls.Add(this.labelTabPlayList);
            this.splitContainer2.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainer2.Size = new System.Drawing.Size(280, 684);
            this.splitContainer2.SplitterDistance = 172;
            this.splitContainer2.SplitterWidth = 16;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(136, 20);
            this.pictureBox1.TabIndex = 19;
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add(this.buttonDatabaseCreate);
            this.panel2.Controls.Add(this.buttonDatabaseUpdate);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Location = new System.Drawing.Point(0, 145);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.panel2.Size = new System.Drawing.Size(280, 27);
            this.panel2.TabIndex = 18;
            // 
            // buttonDatabaseCreate
            // 
            this.buttonDatabaseCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDatabaseCreate.ImageIndex = 0;
            this.buttonDatabaseCreate.ImageList = this.imageListDatabaseCreate;
            this.buttonDatabaseCreate.Location = new System.Drawing.Point(222, 1);
            this.buttonDatabaseCreate.Margin = new System.Windows.Forms.Padding(0);
            this.buttonDatabaseCreate.Name = "buttonDatabaseCreate";
            this.buttonDatabaseCreate.Size = new System.Drawing.Size(26, 22);
            this.buttonDatabaseCreate.TabIndex = 6;
            this.buttonDatabaseCreate.TabStop = false;
            this.buttonDatabaseCreate.UseVisualStyleBackColor = true;
            this.buttonDatabaseCreate.Click += new System.EventHandler(this.buttonDatabaseCreate_Click);
            // 
            // imageListDatabaseCreate
            // 
            this.imageListDatabaseCreate.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDatabaseCreate.ImageStream")));
            this.imageListDatabaseCreate.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDatabaseCreate.Images.SetKeyName(0, "PlayList_DbCreateBtn_gray.bmp");
            this.imageListDatabaseCreate.Images.SetKeyName(1, "PlayList_DbCreateBtn_normal.bmp");
            this.imageListDatabaseCreate.Images.SetKeyName(2, "PlayList_DbCreateBtn_over.bmp");
            this.imageListDatabaseCreate.Images.SetKeyName(3, "PlayList_DbCreateBtn_down.bmp");
            // 
            // buttonDatabaseUpdate
            // 
            this.buttonDatabaseUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDatabaseUpdate.ImageIndex = 0;
            this.buttonDatabaseUpdate.ImageList = this.imageListDatabaseUpdate;
            this.buttonDatabaseUpdate.Location = new System.Drawing.Point(249, 1);
            this.buttonDatabaseUpdate.Margin = new System.Windows.Forms.Padding(0);
            this.buttonDatabaseUpdate.Name = "buttonDatabaseUpdate";
            this.buttonDatabaseUpdate.Size = new System.Drawing.Size(26, 22);
            this.buttonDatabaseUpdate.TabIndex = 7;
            this.buttonDatabaseUpdate.TabStop = false;
            this.buttonDatabaseUpdate.UseVisualStyleBackColor = true;
            this.buttonDatabaseUpdate.Click += new System.EventHandler(this.buttonDatabaseUpdate_Click);
            // 
            // imageListDatabaseUpdate
            // 
            this.imageListDatabaseUpdate.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDatabaseUpdate.ImageStream")));
            this.imageListDatabaseUpdate.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDatabaseUpdate.Images.SetKeyName(0, "PlayList_DbUpdateBtn_gray.bmp");
            this.imageListDatabaseUpdate.Images.SetKeyName(1, "PlayList_DbUpdateBtn_normal.bmp");
            this.imageListDatabaseUpdate.Images.SetKeyName(2, "PlayList_DbUpdateBtn_over.bmp");
            this.imageListDatabaseUpdate.Images.SetKeyName(3, "PlayList_DbUpdateBtn_down.bmp");
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this.label3.Location = new System.Drawing.Point(221, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 18);
            this.label3.TabIndex = 22;
            // 
            // panel5
            // 
            this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
            this.panel5.Controls.Add(this.panel6);
            this.panel5.Controls.Add(this.pictureSelectedDevice);
            this.panel5.Controls.Add(this.deviceNameLabel);
            this.panel5.Location = new System.Drawing.Point(0, 20);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(280, 40);
            this.panel5.TabIndex = 17;
            // 
            // panel6
            // 
            this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel6.Controls.Add(this.numSongLabel);
            this.panel6.Controls.Add(this.blankAreaLabel);
            this.panel6.Location = new System.Drawing.Point(162, 3);
            this.panel6.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(118, 34);
            this.panel6.TabIndex = 18;
            // 
            // numSongLabel
            // 
            this.numSongLabel.AutoSize = true;
            this.numSongLabel.BackColor = System.Drawing.Color.Transparent;
            this.numSongLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numSongLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.numSongLabel.Location = new System.Drawing.Point(1, 3);
            this.numSongLabel.MinimumSize = new System.Drawing.Size(0, 10);     // Mono wraps an AutoSize label at its MinimumSize width
            this.numSongLabel.Name = "numSongLabel";
            this.numSongLabel.Size = new System.Drawing.Size(10, 15);
            this.numSongLabel.TabIndex = 16;
            // 
            // blankAreaLabel
            // 
            this.blankAreaLabel.AutoSize = true;
            this.blankAreaLabel.BackColor = System.Drawing.Color.Transparent;
            this.blankAreaLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blankAreaLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.blankAreaLabel.Location = new System.Drawing.Point(1, 19);
            this.blankAreaLabel.MinimumSize = new System.Drawing.Size(0, 10);   // Mono: as numSongLabel
            this.blankAreaLabel.Name = "blankAreaLabel";
            this.blankAreaLabel.Size = new System.Drawing.Size(10, 15);
            this.blankAreaLabel.TabIndex = 17;
            // 
            // pictureSelectedDevice
            // 
            this.pictureSelectedDevice.Location = new System.Drawing.Point(0, 8);
            this.pictureSelectedDevice.Name = "pictureSelectedDevice";
            this.pictureSelectedDevice.Size = new System.Drawing.Size(64, 24);
            this.pictureSelectedDevice.TabIndex = 14;
            this.pictureSelectedDevice.TabStop = false;
            // 
            // deviceNameLabel
            // 
            this.deviceNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.deviceNameLabel.AutoEllipsis = true;
            this.deviceNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.deviceNameLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.deviceNameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.deviceNameLabel.Location = new System.Drawing.Point(69, 11);
            this.deviceNameLabel.MinimumSize = new System.Drawing.Size(10, 10);
            this.deviceNameLabel.Name = "deviceNameLabel";
            this.deviceNameLabel.Size = new System.Drawing.Size(89, 16);
            this.deviceNameLabel.TabIndex = 15;
            this.deviceNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGridDevice
            // 
            this.dataGridDevice.AllowDrop = true;
            this.dataGridDevice.AllowUserToAddRows = false;
            this.dataGridDevice.AllowUserToDeleteRows = false;
            this.dataGridDevice.AllowUserToResizeColumns = false;
            this.dataGridDevice.AllowUserToResizeRows = false;
            this.dataGridDevice.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(37)))), ((int)(((byte)(39)))));
            this.dataGridDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridDevice.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.dataGridDevice.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridDevice.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridDevice.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridDevice.ColumnHeadersVisible = false;
            this.dataGridDevice.ContextMenuStrip = this.contextDevice;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(104)))), ((int)(((byte)(104)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridDevice.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridDevice.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.dataGridDevice.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.dataGridDevice.Location = new System.Drawing.Point(0, 60);
            this.dataGridDevice.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridDevice.MultiSelect = false;
            this.dataGridDevice.Name = "dataGridDevice";
            this.dataGridDevice.ReadOnly = true;
            this.dataGridDevice.RowHeadersVisible = false;
            this.dataGridDevice.RowTemplate.Height = 24;
            this.dataGridDevice.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridDevice.Size = new System.Drawing.Size(280, 85);
            this.dataGridDevice.StandardTab = true;
            this.dataGridDevice.TabIndex = 1;
            this.dataGridDevice.TabStop = false;
            this.dataGridDevice.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.dataGridDevice_QueryContinueDrag);
            this.dataGridDevice.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridDevice_CellMouseDown);
            this.dataGridDevice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridDevice_KeyDown);
            this.dataGridDevice.DragOver += new System.Windows.Forms.DragEventHandler(this.dataGridDevice_DragOver);
            this.dataGridDevice.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGridDevice_MouseMove);
            this.dataGridDevice.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridDevice_DragDrop);
            this.dataGridDevice.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridDevice_MouseUp);
            this.dataGridDevice.SelectionChanged += new System.EventHandler(this.dataGridDevice_SelectionChanged);
            // 
            // contextDevice
            // 
            this.contextDevice.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createCToolStripMenuItem2,
            this.updateUToolStripMenuItem1,
            this.addFileToDatabaseAToolStripMenuItem,
            this.addFolderToDatabaseFToolStripMenuItem1,
            this.backupBToolStripMenuItem1,
            this.restoreRToolStripMenuItem1});
            this.contextDevice.Name = "contextDevice";
            this.contextDevice.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextDevice.Size = new System.Drawing.Size(193, 136);
            this.contextDevice.Opening += new System.ComponentModel.CancelEventHandler(this.contextDevice_Opening);
            // 
            // createCToolStripMenuItem2
            // 
            this.createCToolStripMenuItem2.Name = "createCToolStripMenuItem2";
            this.createCToolStripMenuItem2.Size = new System.Drawing.Size(192, 22);
            this.createCToolStripMenuItem2.Text = "&Create Database";
            this.createCToolStripMenuItem2.Click += new System.EventHandler(this.contextDeviceCreate_Click);
            // 
            // updateUToolStripMenuItem1
            // 
            this.updateUToolStripMenuItem1.Name = "updateUToolStripMenuItem1";
            this.updateUToolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.updateUToolStripMenuItem1.Text = "&Update Database";
            this.updateUToolStripMenuItem1.Click += new System.EventHandler(this.contextDeviceUpdate_Click);
            // 
            // addFileToDatabaseAToolStripMenuItem
            // 
            this.addFileToDatabaseAToolStripMenuItem.Name = "addFileToDatabaseAToolStripMenuItem";
            this.addFileToDatabaseAToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.addFileToDatabaseAToolStripMenuItem.Text = "&Add File to Database";
            this.addFileToDatabaseAToolStripMenuItem.Click += new System.EventHandler(this.contextDeviceAddFileToDatabase_Click);
            // 
            // addFolderToDatabaseFToolStripMenuItem1
            // 
            this.addFolderToDatabaseFToolStripMenuItem1.Name = "addFolderToDatabaseFToolStripMenuItem1";
            this.addFolderToDatabaseFToolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.addFolderToDatabaseFToolStripMenuItem1.Text = "Add &Folder to Database";
            this.addFolderToDatabaseFToolStripMenuItem1.Click += new System.EventHandler(this.contextDeviceAddFolderToDatabase_Click);
            // 
            // backupBToolStripMenuItem1
            // 
            this.backupBToolStripMenuItem1.Name = "backupBToolStripMenuItem1";
            this.backupBToolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.backupBToolStripMenuItem1.Text = "&Backup";
            this.backupBToolStripMenuItem1.Click += new System.EventHandler(this.contextDeviceBackup_Click);
            // 
            // restoreRToolStripMenuItem1
            // 
            this.restoreRToolStripMenuItem1.Name = "restoreRToolStripMenuItem1";
            this.restoreRToolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.restoreRToolStripMenuItem1.Text = "&Restore";
            this.restoreRToolStripMenuItem1.Click += new System.EventHandler(this.contextDeviceRestore_Click);
            // 
            // panelFavoritesTop40
            // 
            this.panelFavoritesTop40.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFavoritesTop40.BackColor = System.Drawing.Color.White;
            this.panelFavoritesTop40.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panelFavoritesTop40.Location = new System.Drawing.Point(0, 20);
            this.panelFavoritesTop40.Name = "panelFavoritesTop40";
            this.panelFavoritesTop40.Size = new System.Drawing.Size(280, 449);
            this.panelFavoritesTop40.TabIndex = 18;
            this.panelFavoritesTop40.Visible = false;
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel4.BackgroundImage")));
            this.panel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel4.Controls.Add(this.buttonPLItemUp);
            this.panel4.Controls.Add(this.buttonPLItemDown);
            this.panel4.Controls.Add(this.buttonPLItemAddToPL);
            this.panel4.Controls.Add(this.buttonPLItemSave);
            this.panel4.Controls.Add(this.buttonPLItemPrint);
            this.panel4.Controls.Add(this.buttonPLItemDelete);
            this.panel4.Controls.Add(this.labelSumTrack);
            this.panel4.Controls.Add(this.labelSumTime);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Location = new System.Drawing.Point(0, 469);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(280, 27);
            this.panel4.TabIndex = 16;
            // 
            // buttonPLItemUp
            // 
            this.buttonPLItemUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPLItemUp.ImageIndex = 0;
            this.buttonPLItemUp.ImageList = this.imageListPLItemUp;
            this.buttonPLItemUp.Location = new System.Drawing.Point(114, 1);
            this.buttonPLItemUp.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPLItemUp.Name = "buttonPLItemUp";
            this.buttonPLItemUp.Size = new System.Drawing.Size(26, 22);
            this.buttonPLItemUp.TabIndex = 15;
            this.buttonPLItemUp.TabStop = false;
            this.buttonPLItemUp.UseVisualStyleBackColor = true;
            this.buttonPLItemUp.Click += new System.EventHandler(this.buttonPLItemUp_Click);
            // 
            // imageListPLItemUp
            // 
            this.imageListPLItemUp.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPLItemUp.ImageStream")));
            this.imageListPLItemUp.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPLItemUp.Images.SetKeyName(0, "PlayList_UpBtn_gray.bmp");
            this.imageListPLItemUp.Images.SetKeyName(1, "PlayList_UpBtn_normal.bmp");
            this.imageListPLItemUp.Images.SetKeyName(2, "PlayList_UpBtn_over.bmp");
            this.imageListPLItemUp.Images.SetKeyName(3, "PlayList_UpBtn_down.bmp");
            // 
            // buttonPLItemDown
            // 
            this.buttonPLItemDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPLItemDown.ImageIndex = 0;
            this.buttonPLItemDown.ImageList = this.imageListPLItemDown;
            this.buttonPLItemDown.Location = new System.Drawing.Point(141, 1);
            this.buttonPLItemDown.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPLItemDown.Name = "buttonPLItemDown";
            this.buttonPLItemDown.Size = new System.Drawing.Size(26, 22);
            this.buttonPLItemDown.TabIndex = 16;
            this.buttonPLItemDown.TabStop = false;
            this.buttonPLItemDown.UseVisualStyleBackColor = true;
            this.buttonPLItemDown.Click += new System.EventHandler(this.buttonPLItemDown_Click);
            // 
            // imageListPLItemDown
            // 
            this.imageListPLItemDown.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPLItemDown.ImageStream")));
            this.imageListPLItemDown.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPLItemDown.Images.SetKeyName(0, "PlayList_DownBtn_gray.bmp");
            this.imageListPLItemDown.Images.SetKeyName(1, "PlayList_DownBtn_normal.bmp");
            this.imageListPLItemDown.Images.SetKeyName(2, "PlayList_DownBtn_over.bmp");
            this.imageListPLItemDown.Images.SetKeyName(3, "PlayList_DownBtn_down.bmp");
            // 
            // buttonPLItemAddToPL
            // 
            this.buttonPLItemAddToPL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPLItemAddToPL.ImageIndex = 0;
            this.buttonPLItemAddToPL.ImageList = this.imageListPLItemAddToPL;
            this.buttonPLItemAddToPL.Location = new System.Drawing.Point(168, 1);
            this.buttonPLItemAddToPL.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPLItemAddToPL.Name = "buttonPLItemAddToPL";
            this.buttonPLItemAddToPL.Size = new System.Drawing.Size(26, 22);
            this.buttonPLItemAddToPL.TabIndex = 17;
            this.buttonPLItemAddToPL.TabStop = false;
            this.buttonPLItemAddToPL.UseVisualStyleBackColor = true;
            this.buttonPLItemAddToPL.Click += new System.EventHandler(this.buttonPLItemAddToPL_Click);
            // 
            // imageListPLItemAddToPL
            // 
            this.imageListPLItemAddToPL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPLItemAddToPL.ImageStream")));
            this.imageListPLItemAddToPL.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPLItemAddToPL.Images.SetKeyName(0, "PlayList_AddBtn_gray.bmp");
            this.imageListPLItemAddToPL.Images.SetKeyName(1, "PlayList_AddBtn_normal.bmp");
            this.imageListPLItemAddToPL.Images.SetKeyName(2, "PlayList_AddBtn_over.bmp");
            this.imageListPLItemAddToPL.Images.SetKeyName(3, "PlayList_AddBtn_down.bmp");
            // 
            // buttonPLItemSave
            // 
            this.buttonPLItemSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPLItemSave.ImageIndex = 0;
            this.buttonPLItemSave.ImageList = this.imageListPLItemSave;
            this.buttonPLItemSave.Location = new System.Drawing.Point(195, 1);
            this.buttonPLItemSave.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPLItemSave.Name = "buttonPLItemSave";
            this.buttonPLItemSave.Size = new System.Drawing.Size(26, 22);
            this.buttonPLItemSave.TabIndex = 18;
            this.buttonPLItemSave.TabStop = false;
            this.buttonPLItemSave.UseVisualStyleBackColor = true;
            this.buttonPLItemSave.Click += new System.EventHandler(this.buttonPLItemSave_Click);
            // 
            // imageListPLItemSave
            // 
            this.imageListPLItemSave.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPLItemSave.ImageStream")));
            this.imageListPLItemSave.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPLItemSave.Images.SetKeyName(0, "PlayList_SaveBtn_gray.bmp");
            this.imageListPLItemSave.Images.SetKeyName(1, "PlayList_SaveBtn_normal.bmp");
            this.imageListPLItemSave.Images.SetKeyName(2, "PlayList_SaveBtn_over.bmp");
            this.imageListPLItemSave.Images.SetKeyName(3, "PlayList_SaveBtn_down.bmp");
            // 
            // buttonPLItemPrint
            // 
            this.buttonPLItemPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPLItemPrint.ImageIndex = 0;
            this.buttonPLItemPrint.ImageList = this.imageListPLItemPrint;
            this.buttonPLItemPrint.Location = new System.Drawing.Point(222, 1);
            this.buttonPLItemPrint.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPLItemPrint.Name = "buttonPLItemPrint";
            this.buttonPLItemPrint.Size = new System.Drawing.Size(26, 22);
            this.buttonPLItemPrint.TabIndex = 19;
            this.buttonPLItemPrint.TabStop = false;
            this.buttonPLItemPrint.UseVisualStyleBackColor = true;
            this.buttonPLItemPrint.Click += new System.EventHandler(this.buttonPLItemPrint_Click);
            // 
            // imageListPLItemPrint
            // 
            this.imageListPLItemPrint.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPLItemPrint.ImageStream")));
            this.imageListPLItemPrint.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPLItemPrint.Images.SetKeyName(0, "PlayList_PrintBtn_gray.bmp");
            this.imageListPLItemPrint.Images.SetKeyName(1, "PlayList_PrintBtn_normal.bmp");
            this.imageListPLItemPrint.Images.SetKeyName(2, "PlayList_PrintBtn_over.bmp");
            this.imageListPLItemPrint.Images.SetKeyName(3, "PlayList_PrintBtn_down.bmp");
            // 
            // buttonPLItemDelete
            // 
            this.buttonPLItemDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPLItemDelete.ImageIndex = 0;
            this.buttonPLItemDelete.ImageList = this.imageListPlayListDelete;
            this.buttonPLItemDelete.Location = new System.Drawing.Point(249, 1);
            this.buttonPLItemDelete.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPLItemDelete.Name = "buttonPLItemDelete";
            this.buttonPLItemDelete.Size = new System.Drawing.Size(26, 22);
            this.buttonPLItemDelete.TabIndex = 20;
            this.buttonPLItemDelete.TabStop = false;
            this.buttonPLItemDelete.UseVisualStyleBackColor = true;
            this.buttonPLItemDelete.Click += new System.EventHandler(this.buttonPLItemDelete_Click);
            // 
            // imageListPlayListDelete
            // 
            this.imageListPlayListDelete.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPlayListDelete.ImageStream")));
            this.imageListPlayListDelete.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPlayListDelete.Images.SetKeyName(0, "PlayList_DeleteBtn_gray.bmp");
            this.imageListPlayListDelete.Images.SetKeyName(1, "PlayList_DeleteBtn_normal.bmp");
            this.imageListPlayListDelete.Images.SetKeyName(2, "PlayList_DeleteBtn_over.bmp");
            this.imageListPlayListDelete.Images.SetKeyName(3, "PlayList_DeleteBtn_down.bmp");
            // 
            // labelSumTrack
            // 
            this.labelSumTrack.BackColor = System.Drawing.Color.Transparent;
            this.labelSumTrack.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.labelSumTrack.Location = new System.Drawing.Point(4, 7);
            this.labelSumTrack.Margin = new System.Windows.Forms.Padding(6, 0, 1, 0);
            this.labelSumTrack.Name = "labelSumTrack";
            this.labelSumTrack.Size = new System.Drawing.Size(60, 16);
            this.labelSumTrack.TabIndex = 8;
            // 
            // labelSumTime
            // 
            this.labelSumTime.BackColor = System.Drawing.Color.Transparent;
            this.labelSumTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.labelSumTime.Location = new System.Drawing.Point(66, 7);
            this.labelSumTime.Margin = new System.Windows.Forms.Padding(1, 0, 6, 0);
            this.labelSumTime.Name = "labelSumTime";
            this.labelSumTime.Size = new System.Drawing.Size(47, 16);
            this.labelSumTime.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this.label1.Location = new System.Drawing.Point(113, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(163, 18);
            this.label1.TabIndex = 21;
            // 
            // panelPlayListWhole
            // 
            this.panelPlayListWhole.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPlayListWhole.Controls.Add(this.splitContainer3);
            this.panelPlayListWhole.Location = new System.Drawing.Point(0, 20);
            this.panelPlayListWhole.Margin = new System.Windows.Forms.Padding(0);
            this.panelPlayListWhole.Name = "panelPlayListWhole";
            this.panelPlayListWhole.Size = new System.Drawing.Size(280, 449);
            this.panelPlayListWhole.TabIndex = 6;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.panel3);
            this.splitContainer3.Panel1.Controls.Add(this.comboPlayListSearch);
            this.splitContainer3.Panel1.Controls.Add(this.dataGridPlayList);
            this.splitContainer3.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.dataGridPlayListItem);
            this.splitContainer3.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainer3.Size = new System.Drawing.Size(280, 449);
            this.splitContainer3.SplitterDistance = 208;
            this.splitContainer3.SplitterWidth = 16;
            this.splitContainer3.TabIndex = 0;
            this.splitContainer3.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
            this.panel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel3.Controls.Add(this.buttonPlayListDelete);
            this.panel3.Controls.Add(this.buttonPlayListExport);
            this.panel3.Controls.Add(this.buttonPlayListImport);
            this.panel3.Controls.Add(this.buttonPlayListCreate);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Location = new System.Drawing.Point(0, 181);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(280, 27);
            this.panel3.TabIndex = 2;
            // 
            // buttonPlayListDelete
            // 
            this.buttonPlayListDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPlayListDelete.ImageIndex = 0;
            this.buttonPlayListDelete.ImageList = this.imageListPlayListDelete;
            this.buttonPlayListDelete.Location = new System.Drawing.Point(249, 1);
            this.buttonPlayListDelete.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPlayListDelete.Name = "buttonPlayListDelete";
            this.buttonPlayListDelete.Size = new System.Drawing.Size(26, 22);
            this.buttonPlayListDelete.TabIndex = 13;
            this.buttonPlayListDelete.TabStop = false;
            this.buttonPlayListDelete.UseVisualStyleBackColor = true;
            this.buttonPlayListDelete.Click += new System.EventHandler(this.buttonPlayListDelete_Click);
            // 
            // buttonPlayListExport
            // 
            this.buttonPlayListExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPlayListExport.ImageIndex = 0;
            this.buttonPlayListExport.ImageList = this.imageListPlayListExport;
            this.buttonPlayListExport.Location = new System.Drawing.Point(222, 1);
            this.buttonPlayListExport.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPlayListExport.Name = "buttonPlayListExport";
            this.buttonPlayListExport.Size = new System.Drawing.Size(26, 22);
            this.buttonPlayListExport.TabIndex = 12;
            this.buttonPlayListExport.TabStop = false;
            this.buttonPlayListExport.UseVisualStyleBackColor = true;
            this.buttonPlayListExport.Click += new System.EventHandler(this.buttonPlayListTransport_Click);
            // 
            // imageListPlayListExport
            // 
            this.imageListPlayListExport.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPlayListExport.ImageStream")));
            this.imageListPlayListExport.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPlayListExport.Images.SetKeyName(0, "PlayList_ExportBtn_gray.bmp");
            this.imageListPlayListExport.Images.SetKeyName(1, "PlayList_ExportBtn_normal.bmp");
            this.imageListPlayListExport.Images.SetKeyName(2, "PlayList_ExportBtn_over.bmp");
            this.imageListPlayListExport.Images.SetKeyName(3, "PlayList_ExportBtn_down.bmp");
            // 
            // buttonPlayListImport
            // 
            this.buttonPlayListImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPlayListImport.ImageIndex = 0;
            this.buttonPlayListImport.ImageList = this.imageListPlayListImport;
            this.buttonPlayListImport.Location = new System.Drawing.Point(195, 1);
            this.buttonPlayListImport.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPlayListImport.Name = "buttonPlayListImport";
            this.buttonPlayListImport.Size = new System.Drawing.Size(26, 22);
            this.buttonPlayListImport.TabIndex = 11;
            this.buttonPlayListImport.TabStop = false;
            this.buttonPlayListImport.UseVisualStyleBackColor = true;
            this.buttonPlayListImport.Click += new System.EventHandler(this.buttonPlayListImport_Click);
            // 
            // imageListPlayListImport
            // 
            this.imageListPlayListImport.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPlayListImport.ImageStream")));
            this.imageListPlayListImport.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPlayListImport.Images.SetKeyName(0, "PlayList_ImportBtn_gray.bmp");
            this.imageListPlayListImport.Images.SetKeyName(1, "PlayList_ImportBtn_normal.bmp");
            this.imageListPlayListImport.Images.SetKeyName(2, "PlayList_ImportBtn_over.bmp");
            this.imageListPlayListImport.Images.SetKeyName(3, "PlayList_ImportBtn_down.bmp");
            // 
            // buttonPlayListCreate
            // 
            this.buttonPlayListCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPlayListCreate.ImageIndex = 0;
            this.buttonPlayListCreate.ImageList = this.imageListPlayListCreate;
            this.buttonPlayListCreate.Location = new System.Drawing.Point(168, 1);
            this.buttonPlayListCreate.Margin = new System.Windows.Forms.Padding(0);
            this.buttonPlayListCreate.Name = "buttonPlayListCreate";
            this.buttonPlayListCreate.Size = new System.Drawing.Size(26, 22);
            this.buttonPlayListCreate.TabIndex = 10;
            this.buttonPlayListCreate.TabStop = false;
            this.buttonPlayListCreate.UseVisualStyleBackColor = true;
            this.buttonPlayListCreate.Click += new System.EventHandler(this.buttonPlayListCreate_Click);
            // 
            // imageListPlayListCreate
            // 
            this.imageListPlayListCreate.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPlayListCreate.ImageStream")));
            this.imageListPlayListCreate.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPlayListCreate.Images.SetKeyName(0, "PlayList_CreateBtn_gray.bmp");
            this.imageListPlayListCreate.Images.SetKeyName(1, "PlayList_CreateBtn_normal.bmp");
            this.imageListPlayListCreate.Images.SetKeyName(2, "PlayList_CreateBtn_over.bmp");
            this.imageListPlayListCreate.Images.SetKeyName(3, "PlayList_CreateBtn_down.bmp");
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this.label2.Location = new System.Drawing.Point(167, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 18);
            this.label2.TabIndex = 22;
            // 
            // comboPlayListSearch
            // 
            this.comboPlayListSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.comboPlayListSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPlayListSearch.FormattingEnabled = true;
            this.comboPlayListSearch.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.comboPlayListSearch.Location = new System.Drawing.Point(156, 156);
            this.comboPlayListSearch.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.comboPlayListSearch.Name = "comboPlayListSearch";
            this.comboPlayListSearch.Size = new System.Drawing.Size(121, 23);
            this.comboPlayListSearch.TabIndex = 1;
            this.comboPlayListSearch.TabStop = false;
            this.comboPlayListSearch.SelectedIndexChanged += new System.EventHandler(this.comboPlayListSearch_SelectedIndexChanged);
            this.comboPlayListSearch.TextUpdate += new System.EventHandler(this.comboPlayListSearch_TextUpdate);
            // 
            // dataGridPlayList
            // 
            this.dataGridPlayList.AllowDrop = true;
            this.dataGridPlayList.AllowUserToAddRows = false;
            this.dataGridPlayList.AllowUserToDeleteRows = false;
            this.dataGridPlayList.AllowUserToResizeRows = false;
            this.dataGridPlayList.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(248)))), ((int)(((byte)(237)))));
            this.dataGridPlayList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridPlayList.BackgroundColor = System.Drawing.Color.White;
            this.dataGridPlayList.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridPlayList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridPlayList.ContextMenuStrip = this.contextPlayList;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridPlayList.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridPlayList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.dataGridPlayList.GridColor = System.Drawing.SystemColors.Control;
            this.dataGridPlayList.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.dataGridPlayList.Location = new System.Drawing.Point(0, 0);
            this.dataGridPlayList.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridPlayList.MultiSelect = false;
            this.dataGridPlayList.Name = "dataGridPlayList";
            this.dataGridPlayList.RowHeadersVisible = false;
            this.dataGridPlayList.RowTemplate.Height = 21;
            this.dataGridPlayList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridPlayList.Size = new System.Drawing.Size(280, 154);
            this.dataGridPlayList.StandardTab = true;
            this.dataGridPlayList.TabIndex = 0;
            this.dataGridPlayList.TabStop = false;
            this.dataGridPlayList.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridPlayList_CellBeginEdit);
            this.dataGridPlayList.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridPlayList_CellMouseDown);
            this.dataGridPlayList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridPlayList_KeyDown);
            this.dataGridPlayList.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridPlayList_ColumnHeaderMouseClick);
            this.dataGridPlayList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridPlayList_CellFormatting);
            this.dataGridPlayList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridPlayList_CellEndEdit);
            this.dataGridPlayList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridPlayList_CellValueChanged);
            this.dataGridPlayList.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridPlayList_EditingControlShowing);
            this.dataGridPlayList.CurrentCellChanged += new System.EventHandler(this.dataGridPlayList_CurrentCellChanged);
            this.dataGridPlayList.SelectionChanged += new System.EventHandler(this.dataGridPlayList_SelectionChanged);
            // 
            // contextPlayList
            // 
            this.contextPlayList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createPlayListCToolStripMenuItem,
            this.importPlayListIToolStripMenuItem,
            this.transportToDeviceToolStripMenuItem1,
            this.deleteDToolStripMenuItem,
            this.editInfoEToolStripMenuItem1});
            this.contextPlayList.Name = "contextPlayList";
            this.contextPlayList.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextPlayList.Size = new System.Drawing.Size(173, 114);
            this.contextPlayList.Opening += new System.ComponentModel.CancelEventHandler(this.contextPlayList_Opening);
            // 
            // createPlayListCToolStripMenuItem
            // 
            this.createPlayListCToolStripMenuItem.Name = "createPlayListCToolStripMenuItem";
            this.createPlayListCToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.createPlayListCToolStripMenuItem.Text = "&Create Playlist";
            this.createPlayListCToolStripMenuItem.Click += new System.EventHandler(this.contextPlayListCreate_Click);
            // 
            // importPlayListIToolStripMenuItem
            // 
            this.importPlayListIToolStripMenuItem.Name = "importPlayListIToolStripMenuItem";
            this.importPlayListIToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.importPlayListIToolStripMenuItem.Text = "&Import Playlist";
            this.importPlayListIToolStripMenuItem.Click += new System.EventHandler(this.contextPlayListImport_Click);
            // 
            // transportToDeviceToolStripMenuItem1
            // 
            this.transportToDeviceToolStripMenuItem1.Name = "transportToDeviceToolStripMenuItem1";
            this.transportToDeviceToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.transportToDeviceToolStripMenuItem1.Text = "&Transport to Device";
            this.transportToDeviceToolStripMenuItem1.Click += new System.EventHandler(this.contextPlayListTransport_Click);
            // 
            // deleteDToolStripMenuItem
            // 
            this.deleteDToolStripMenuItem.Name = "deleteDToolStripMenuItem";
            this.deleteDToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.deleteDToolStripMenuItem.Text = "&Delete";
            this.deleteDToolStripMenuItem.Click += new System.EventHandler(this.contextPlayListDelete_Click);
            // 
            // editInfoEToolStripMenuItem1
            // 
            this.editInfoEToolStripMenuItem1.Name = "editInfoEToolStripMenuItem1";
            this.editInfoEToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.editInfoEToolStripMenuItem1.Text = "&Edit Info...";
            this.editInfoEToolStripMenuItem1.Click += new System.EventHandler(this.contextPlayListEdit_Click);
            // 
            // dataGridPlayListItem
            // 
            this.dataGridPlayListItem.AllowDrop = true;
            this.dataGridPlayListItem.AllowUserToAddRows = false;
            this.dataGridPlayListItem.AllowUserToDeleteRows = false;
            this.dataGridPlayListItem.AllowUserToResizeRows = false;
            this.dataGridPlayListItem.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(248)))), ((int)(((byte)(237)))));
            this.dataGridPlayListItem.BackgroundColor = System.Drawing.Color.White;
            this.dataGridPlayListItem.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridPlayListItem.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridPlayListItem.ContextMenuStrip = this.contextPlayListItem;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridPlayListItem.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridPlayListItem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridPlayListItem.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.dataGridPlayListItem.GridColor = System.Drawing.SystemColors.Control;
            this.dataGridPlayListItem.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.dataGridPlayListItem.Location = new System.Drawing.Point(0, 0);
            this.dataGridPlayListItem.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridPlayListItem.MultiSelect = false;
            this.dataGridPlayListItem.Name = "dataGridPlayListItem";
            this.dataGridPlayListItem.ReadOnly = true;
            this.dataGridPlayListItem.RowHeadersVisible = false;
            this.dataGridPlayListItem.RowTemplate.Height = 21;
            this.dataGridPlayListItem.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridPlayListItem.Size = new System.Drawing.Size(280, 225);
            this.dataGridPlayListItem.StandardTab = true;
            this.dataGridPlayListItem.TabIndex = 0;
            this.dataGridPlayListItem.TabStop = false;
            this.dataGridPlayListItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridPlayListItem_MouseDown);
            this.dataGridPlayListItem.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.dataGridPlayListItem_QueryContinueDrag);
            this.dataGridPlayListItem.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridPlayListItem_CellMouseDown);
            this.dataGridPlayListItem.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridPlayListItem_KeyDown);
            this.dataGridPlayListItem.DragOver += new System.Windows.Forms.DragEventHandler(this.dataGridPlayListItem_DragOver);
            this.dataGridPlayListItem.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGridPlayListItem_MouseMove);
            this.dataGridPlayListItem.MouseCaptureChanged += new System.EventHandler(this.dataGridPlayListItem_MouseCaptureChanged);
            this.dataGridPlayListItem.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridPlayListItem_CellFormatting);
            this.dataGridPlayListItem.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridPlayListItem_CellMouseDoubleClick);
            this.dataGridPlayListItem.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGridPlayListItem_DragEnter);
            this.dataGridPlayListItem.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridPlayListItem_DragDrop);
            this.dataGridPlayListItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridPlayListItem_MouseUp);
            this.dataGridPlayListItem.DragLeave += new System.EventHandler(this.dataGridPlayListItem_DragLeave);
            this.dataGridPlayListItem.SelectionChanged += new System.EventHandler(this.dataGridPlayListItem_SelectionChanged);
            // 
            // contextPlayListItem
            // 
            this.contextPlayListItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteDToolStripMenuItem1,
            this.printRToolStripMenuItem});
            this.contextPlayListItem.Name = "contextPlayListItem";
            this.contextPlayListItem.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextPlayListItem.Size = new System.Drawing.Size(104, 48);
            this.contextPlayListItem.Opening += new System.ComponentModel.CancelEventHandler(this.contextPlayListItem_Opening);
            // 
            // deleteDToolStripMenuItem1
            // 
            this.deleteDToolStripMenuItem1.Name = "deleteDToolStripMenuItem1";
            this.deleteDToolStripMenuItem1.Size = new System.Drawing.Size(103, 22);
            this.deleteDToolStripMenuItem1.Text = "&Delete";
            this.deleteDToolStripMenuItem1.Click += new System.EventHandler(this.contextPLItemDelete_Click);
            // 
            // printRToolStripMenuItem
            // 
            this.printRToolStripMenuItem.Name = "printRToolStripMenuItem";
            this.printRToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.printRToolStripMenuItem.Text = "&Print";
            this.printRToolStripMenuItem.Click += new System.EventHandler(this.contextPLItemPrint_Click);
            // 
            // labelTabTop40
            // 
            this.labelTabTop40.ImageIndex = 0;
            this.labelTabTop40.ImageList = this.imageListTabTop40;
            this.labelTabTop40.Location = new System.Drawing.Point(136, 0);
            this.labelTabTop40.Margin = new System.Windows.Forms.Padding(0);
            this.labelTabTop40.Name = "labelTabTop40";
            this.labelTabTop40.Size = new System.Drawing.Size(64, 20);
            this.labelTabTop40.TabIndex = 15;
            this.labelTabTop40.MouseLeave += new System.EventHandler(this.labelTabs_MouseLeave);
            this.labelTabTop40.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelTabs_MouseDown);
            this.labelTabTop40.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labelTabs_MouseMove);
            // 
            // imageListTabTop40
            // 
            this.imageListTabTop40.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabTop40.ImageStream")));
            this.imageListTabTop40.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTabTop40.Images.SetKeyName(0, "Tab-Top40_off.bmp");
            this.imageListTabTop40.Images.SetKeyName(1, "Tab-Top40_over.bmp");
            this.imageListTabTop40.Images.SetKeyName(2, "Tab-Top40_on.bmp");
            // 
            // labelTabMyFavorite
            // 
            this.labelTabMyFavorite.ImageIndex = 0;
            this.labelTabMyFavorite.ImageList = this.imageListTabMyFavorite;
            this.labelTabMyFavorite.Location = new System.Drawing.Point(56, 0);
            this.labelTabMyFavorite.Margin = new System.Windows.Forms.Padding(0);
            this.labelTabMyFavorite.Name = "labelTabMyFavorite";
            this.labelTabMyFavorite.Size = new System.Drawing.Size(80, 20);
            this.labelTabMyFavorite.TabIndex = 14;
            this.labelTabMyFavorite.MouseLeave += new System.EventHandler(this.labelTabs_MouseLeave);
            this.labelTabMyFavorite.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelTabs_MouseDown);
            this.labelTabMyFavorite.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labelTabs_MouseMove);
            // 
            // imageListTabMyFavorite
            // 
            this.imageListTabMyFavorite.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabMyFavorite.ImageStream")));
            this.imageListTabMyFavorite.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTabMyFavorite.Images.SetKeyName(0, "Tab-MyFavorite_off.bmp");
            this.imageListTabMyFavorite.Images.SetKeyName(1, "Tab-MyFavorite_over.bmp");
            this.imageListTabMyFavorite.Images.SetKeyName(2, "Tab-MyFavorite_on.bmp");
            // 
            // labelTabPlayList
            // 
            this.labelTabPlayList.ImageIndex = 0;
            this.labelTabPlayList.ImageList = this.imageListTabPlayList;
            this.labelTabPlayList.Location = new System.Drawing.Point(0, 0);
            this.labelTabPlayList.Margin = new System.Windows.Forms.Padding(0);
            this.labelTabPlayList.Name = "labelTabPlayList";
            this.labelTabPlayList.Size = new System.Drawing.Size(56, 20);
            this.labelTabPlayList.TabIndex = 13;
            this.labelTabPlayList.MouseLeave += new System.EventHandler(this.labelTabs_MouseLeave);
            this.labelTabPlayList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelTabs_MouseDown);
            this.labelTabPlayList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labelTabs_MouseMove);
            // 
            // imageListTabPlayList
            // 
            this.imageListTabPlayList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabPlayList.ImageStream")));
            this.imageListTabPlayList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTabPlayList.Images.SetKeyName(0, "Tab-PlayList_off.bmp");
            this.imageListTabPlayList.Images.SetKeyName(1, "Tab-PlayList_over.bmp");
            this.imageListTabPlayList.Images.SetKeyName(2, "Tab-PlayList_on.bmp");
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(0, 588);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(74, 20);
            this.pictureBox2.TabIndex = 13;
            this.pictureBox2.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.buttonSearchClear);
            this.panel1.Controls.Add(this.buttonSearchExec);
            this.panel1.Controls.Add(this.comboSearchKey2);
            this.panel1.Controls.Add(this.comboSearchKey1);
            this.panel1.Controls.Add(this.comboSearchType);
            this.panel1.Controls.Add(this.labelSearchSecondKey);
            this.panel1.Controls.Add(this.labelSearchFirstKey);
            this.panel1.Controls.Add(this.textSearchKey1);
            this.panel1.Controls.Add(this.labelSearchSecondTitle);
            this.panel1.Controls.Add(this.textSearchKey2);
            this.panel1.Controls.Add(this.labelSearchFirstTitle);
            this.panel1.Location = new System.Drawing.Point(0, 608);
            this.panel1.Name = "panel1";
            this.panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.panel1.Size = new System.Drawing.Size(640, 76);
            this.panel1.TabIndex = 11;
            // 
            // buttonSearchClear
            // 
            this.buttonSearchClear.FlatAppearance.BorderSize = 0;
            this.buttonSearchClear.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSearchClear.ImageIndex = 1;
            this.buttonSearchClear.ImageList = this.imageListSearchClear;
            this.buttonSearchClear.Location = new System.Drawing.Point(547, 42);
            this.buttonSearchClear.Name = "buttonSearchClear";
            this.buttonSearchClear.Size = new System.Drawing.Size(80, 28);
            this.buttonSearchClear.TabIndex = 6;
            this.buttonSearchClear.UseVisualStyleBackColor = true;
            this.buttonSearchClear.Click += new System.EventHandler(this.buttonSearchClear_Click);
            // 
            // imageListSearchClear
            // 
            this.imageListSearchClear.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSearchClear.ImageStream")));
            this.imageListSearchClear.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSearchClear.Images.SetKeyName(0, "ClearBtn_gray.bmp");
            this.imageListSearchClear.Images.SetKeyName(1, "ClearBtn_normal.bmp");
            this.imageListSearchClear.Images.SetKeyName(2, "ClearBtn_over.bmp");
            this.imageListSearchClear.Images.SetKeyName(3, "ClearBtn_down.bmp");
            this.imageListSearchClear.Images.SetKeyName(4, "Btn_TabFocus_s.png");
            // 
            // buttonSearchExec
            // 
            this.buttonSearchExec.FlatAppearance.BorderSize = 0;
            this.buttonSearchExec.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonSearchExec.ImageIndex = 1;
            this.buttonSearchExec.ImageList = this.imageListSearchExec;
            this.buttonSearchExec.Location = new System.Drawing.Point(547, 6);
            this.buttonSearchExec.Name = "buttonSearchExec";
            this.buttonSearchExec.Size = new System.Drawing.Size(80, 28);
            this.buttonSearchExec.TabIndex = 5;
            this.buttonSearchExec.UseVisualStyleBackColor = true;
            this.buttonSearchExec.Click += new System.EventHandler(this.buttonSearchExec_Click);
            // 
            // imageListSearchExec
            // 
            this.imageListSearchExec.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSearchExec.ImageStream")));
            this.imageListSearchExec.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSearchExec.Images.SetKeyName(0, "SearchBtn_gray.bmp");
            this.imageListSearchExec.Images.SetKeyName(1, "SearchBtn_normal.bmp");
            this.imageListSearchExec.Images.SetKeyName(2, "SearchBtn_over.bmp");
            this.imageListSearchExec.Images.SetKeyName(3, "SearchBtn_down.bmp");
            this.imageListSearchExec.Images.SetKeyName(4, "Btn_TabFocus_s.png");
            // 
            // comboSearchKey2
            // 
            this.comboSearchKey2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSearchKey2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboSearchKey2.FormattingEnabled = true;
            this.comboSearchKey2.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.comboSearchKey2.Items.AddRange(new object[] {
            "Title",
            "Artist",
            "Album",
            "Genre",
            "Time",
            "Year",
            "BPM",
            "FileName"});
            this.comboSearchKey2.Location = new System.Drawing.Point(207, 46);
            this.comboSearchKey2.Name = "comboSearchKey2";
            this.comboSearchKey2.Size = new System.Drawing.Size(121, 23);
            this.comboSearchKey2.TabIndex = 3;
            // 
            // comboSearchKey1
            // 
            this.comboSearchKey1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSearchKey1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboSearchKey1.FormattingEnabled = true;
            this.comboSearchKey1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.comboSearchKey1.Items.AddRange(new object[] {
            "Title",
            "Artist",
            "Album",
            "Genre",
            "Time",
            "Year",
            "BPM",
            "FileName"});
            this.comboSearchKey1.Location = new System.Drawing.Point(207, 10);
            this.comboSearchKey1.Name = "comboSearchKey1";
            this.comboSearchKey1.Size = new System.Drawing.Size(121, 23);
            this.comboSearchKey1.TabIndex = 0;
            // 
            // comboSearchType
            // 
            this.comboSearchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSearchType.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboSearchType.FormattingEnabled = true;
            this.comboSearchType.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.comboSearchType.Items.AddRange(new object[] {
            "and",
            "or"});
            this.comboSearchType.Location = new System.Drawing.Point(140, 46);
            this.comboSearchType.Name = "comboSearchType";
            this.comboSearchType.Size = new System.Drawing.Size(54, 23);
            this.comboSearchType.TabIndex = 2;
            this.comboSearchType.Tag = "and";
            // 
            // labelSearchSecondKey
            // 
            this.labelSearchSecondKey.AutoSize = true;
            this.labelSearchSecondKey.BackColor = System.Drawing.Color.Transparent;
            this.labelSearchSecondKey.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSearchSecondKey.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.labelSearchSecondKey.Location = new System.Drawing.Point(345, 49);
            this.labelSearchSecondKey.Name = "labelSearchSecondKey";
            this.labelSearchSecondKey.Size = new System.Drawing.Size(36, 15);
            this.labelSearchSecondKey.TabIndex = 13;
            this.labelSearchSecondKey.Text = "Word";
            // 
            // labelSearchFirstKey
            // 
            this.labelSearchFirstKey.AutoSize = true;
            this.labelSearchFirstKey.BackColor = System.Drawing.Color.Transparent;
            this.labelSearchFirstKey.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSearchFirstKey.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.labelSearchFirstKey.Location = new System.Drawing.Point(345, 13);
            this.labelSearchFirstKey.Name = "labelSearchFirstKey";
            this.labelSearchFirstKey.Size = new System.Drawing.Size(36, 15);
            this.labelSearchFirstKey.TabIndex = 12;
            this.labelSearchFirstKey.Text = "Word";
            // 
            // textSearchKey1
            // 
            this.textSearchKey1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textSearchKey1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.textSearchKey1.Location = new System.Drawing.Point(382, 10);
            this.textSearchKey1.Name = "textSearchKey1";
            this.textSearchKey1.Size = new System.Drawing.Size(148, 21);
            this.textSearchKey1.TabIndex = 1;
            // 
            // labelSearchSecondTitle
            // 
            this.labelSearchSecondTitle.AutoSize = true;
            this.labelSearchSecondTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelSearchSecondTitle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSearchSecondTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.labelSearchSecondTitle.Location = new System.Drawing.Point(14, 49);
            this.labelSearchSecondTitle.Name = "labelSearchSecondTitle";
            this.labelSearchSecondTitle.Size = new System.Drawing.Size(118, 15);
            this.labelSearchSecondTitle.TabIndex = 10;
            this.labelSearchSecondTitle.Text = "Second Search Item";
            // 
            // textSearchKey2
            // 
            this.textSearchKey2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textSearchKey2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.textSearchKey2.Location = new System.Drawing.Point(382, 47);
            this.textSearchKey2.Name = "textSearchKey2";
            this.textSearchKey2.Size = new System.Drawing.Size(148, 21);
            this.textSearchKey2.TabIndex = 4;
            // 
            // labelSearchFirstTitle
            // 
            this.labelSearchFirstTitle.AutoSize = true;
            this.labelSearchFirstTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelSearchFirstTitle.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSearchFirstTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.labelSearchFirstTitle.Location = new System.Drawing.Point(14, 13);
            this.labelSearchFirstTitle.Name = "labelSearchFirstTitle";
            this.labelSearchFirstTitle.Size = new System.Drawing.Size(100, 15);
            this.labelSearchFirstTitle.TabIndex = 9;
            this.labelSearchFirstTitle.Text = "First Search Item";
            // 
            // dataGridContent
            // 
            this.dataGridContent.AllowDrop = true;
            this.dataGridContent.AllowUserToAddRows = false;
            this.dataGridContent.AllowUserToDeleteRows = false;
            this.dataGridContent.AllowUserToResizeRows = false;
            this.dataGridContent.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(248)))), ((int)(((byte)(237)))));
            this.dataGridContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridContent.BackgroundColor = System.Drawing.Color.White;
            this.dataGridContent.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.dataGridContent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridContent.ContextMenuStrip = this.contextContent;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(76)))), ((int)(((byte)(76)))), ((int)(((byte)(76)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridContent.DefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridContent.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnF2;
            this.dataGridContent.GridColor = System.Drawing.SystemColors.Control;
            this.dataGridContent.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.dataGridContent.Location = new System.Drawing.Point(0, 183);
            this.dataGridContent.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridContent.Name = "dataGridContent";
            this.dataGridContent.RowHeadersVisible = false;
            this.dataGridContent.RowTemplate.Height = 21;
            this.dataGridContent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridContent.Size = new System.Drawing.Size(639, 402);
            this.dataGridContent.StandardTab = true;
            this.dataGridContent.TabIndex = 2;
            this.dataGridContent.TabStop = false;
            this.dataGridContent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridContent_MouseDown);
            this.dataGridContent.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridContent_CellBeginEdit);
            this.dataGridContent.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.dataGridContent_QueryContinueDrag);
            this.dataGridContent.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridContent_CellMouseDown);
            this.dataGridContent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridContent_KeyDown);
            this.dataGridContent.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGridContent_MouseMove);
            this.dataGridContent.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridContent_ColumnHeaderMouseClick);
            this.dataGridContent.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridContent_CellFormatting);
            this.dataGridContent.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridContent_CellEndEdit);
            this.dataGridContent.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridContent_CellValueChanged);
            this.dataGridContent.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridContent_CellMouseDoubleClick);
            this.dataGridContent.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGridContent_DragEnter);
            this.dataGridContent.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridContent_EditingControlShowing);
            this.dataGridContent.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridContent_DragDrop);
            this.dataGridContent.CurrentCellChanged += new System.EventHandler(this.dataGridContent_CurrentCellChanged);
            this.dataGridContent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridContent_MouseUp);
            this.dataGridContent.SelectionChanged += new System.EventHandler(this.dataGridContent_SelectionChanged);
            // 
            // contextContent
            // 
            this.contextContent.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFileToDatabaseToolStripMenuItem,
            this.addFolderToDatabaseFToolStripMenuItem2,
            this.deleteDToolStripMenuItem3,
            this.addToPlayListPToolStripMenuItem,
            this.transportToDeviceTToolStripMenuItem1,
            this.editID3TagEToolStripMenuItem1,
            this.autoBPMToolStripMenuItem1});
            this.contextContent.Name = "contextContent";
            this.contextContent.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextContent.Size = new System.Drawing.Size(193, 158);
            this.contextContent.Opening += new System.ComponentModel.CancelEventHandler(this.contextContent_Opening);
            // 
            // addFileToDatabaseToolStripMenuItem
            // 
            this.addFileToDatabaseToolStripMenuItem.Name = "addFileToDatabaseToolStripMenuItem";
            this.addFileToDatabaseToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.addFileToDatabaseToolStripMenuItem.Text = "&Add File to Database";
            this.addFileToDatabaseToolStripMenuItem.Click += new System.EventHandler(this.contextContentAddFileToDatabase_Click);
            // 
            // addFolderToDatabaseFToolStripMenuItem2
            // 
            this.addFolderToDatabaseFToolStripMenuItem2.Name = "addFolderToDatabaseFToolStripMenuItem2";
            this.addFolderToDatabaseFToolStripMenuItem2.Size = new System.Drawing.Size(192, 22);
            this.addFolderToDatabaseFToolStripMenuItem2.Text = "Add &Folder to Database";
            this.addFolderToDatabaseFToolStripMenuItem2.Click += new System.EventHandler(this.contextContentAddFolderToDatabase_Click);
            // 
            // deleteDToolStripMenuItem3
            // 
            this.deleteDToolStripMenuItem3.Name = "deleteDToolStripMenuItem3";
            this.deleteDToolStripMenuItem3.Size = new System.Drawing.Size(192, 22);
            this.deleteDToolStripMenuItem3.Text = "&Delete";
            this.deleteDToolStripMenuItem3.Click += new System.EventHandler(this.contextContentDelete_Click);
            // 
            // addToPlayListPToolStripMenuItem
            // 
            this.addToPlayListPToolStripMenuItem.Name = "addToPlayListPToolStripMenuItem";
            this.addToPlayListPToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
            this.addToPlayListPToolStripMenuItem.Text = "Add to &Playlist";
            this.addToPlayListPToolStripMenuItem.Click += new System.EventHandler(this.contextContentAddToPlayList_Click);
            // 
            // transportToDeviceTToolStripMenuItem1
            // 
            this.transportToDeviceTToolStripMenuItem1.Name = "transportToDeviceTToolStripMenuItem1";
            this.transportToDeviceTToolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.transportToDeviceTToolStripMenuItem1.Text = "&Transport to Device";
            this.transportToDeviceTToolStripMenuItem1.Click += new System.EventHandler(this.contextContentTransport_Click);
            // 
            // editID3TagEToolStripMenuItem1
            // 
            this.editID3TagEToolStripMenuItem1.Name = "editID3TagEToolStripMenuItem1";
            this.editID3TagEToolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.editID3TagEToolStripMenuItem1.Text = "&Edit ID3Tag...";
            this.editID3TagEToolStripMenuItem1.Click += new System.EventHandler(this.contextContentID3Edit_Click);
            // 
            // autoBPMToolStripMenuItem1
            // 
            this.autoBPMToolStripMenuItem1.Name = "autoBPMToolStripMenuItem1";
            this.autoBPMToolStripMenuItem1.Size = new System.Drawing.Size(192, 22);
            this.autoBPMToolStripMenuItem1.Text = "AutoBP&M";
            this.autoBPMToolStripMenuItem1.Click += new System.EventHandler(this.contextContentAutoBPM_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.mainMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.mainMenu.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mainMenu.GripMargin = new System.Windows.Forms.Padding(2, 2, 100, 20);
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileFToolStripMenuItem,
            this.editEToolStripMenuItem,
            this.viewVToolStripMenuItem,
            this.DatabaseToolStripMenuItem,
            this.playModeToolStripMenuItem,
            this.HelpToolStripMenuItem1});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.mainMenu.Size = new System.Drawing.Size(1016, 24);
            this.mainMenu.TabIndex = 18;
            this.mainMenu.Text = "menuStrip1";
            this.mainMenu.MenuActivate += new System.EventHandler(this.mainMenu_MenuActivate);
            // 
            // fileFToolStripMenuItem
            // 
            this.fileFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFileToToolStripMenuItem,
            this.addFolderToDatabaseToolStripMenuItem,
            this.addToPlayListToolStripMenuItem,
            this.transportToDeviceToolStripMenuItem,
            this.backupBToolStripMenuItem,
            this.restoreRToolStripMenuItem,
            this.editID3TagToolStripMenuItem,
            this.autoBPMToolStripMenuItem,
            this.exportContentsToCSVFileToolStripMenuItem,
            this.exitXToolStripMenuItem});
            this.fileFToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.fileFToolStripMenuItem.Name = "fileFToolStripMenuItem";
            this.fileFToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.fileFToolStripMenuItem.Text = "&File";
            // 
            // addFileToToolStripMenuItem
            // 
            this.addFileToToolStripMenuItem.Name = "addFileToToolStripMenuItem";
            this.addFileToToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.addFileToToolStripMenuItem.Text = "&Add File to Database";
            this.addFileToToolStripMenuItem.Click += new System.EventHandler(this.menuFileAddFileToDatabase_Click);
            // 
            // addFolderToDatabaseToolStripMenuItem
            // 
            this.addFolderToDatabaseToolStripMenuItem.Name = "addFolderToDatabaseToolStripMenuItem";
            this.addFolderToDatabaseToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.addFolderToDatabaseToolStripMenuItem.Text = "Add &Folder to Database";
            this.addFolderToDatabaseToolStripMenuItem.Click += new System.EventHandler(this.menuFileAddFolderToDatabase_Click);
            // 
            // addToPlayListToolStripMenuItem
            // 
            this.addToPlayListToolStripMenuItem.Name = "addToPlayListToolStripMenuItem";
            this.addToPlayListToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.addToPlayListToolStripMenuItem.Text = "Add to &Playlist";
            this.addToPlayListToolStripMenuItem.Click += new System.EventHandler(this.menuFileAddToPlayList_Click);
            // 
            // transportToDeviceToolStripMenuItem
            // 
            this.transportToDeviceToolStripMenuItem.Name = "transportToDeviceToolStripMenuItem";
            this.transportToDeviceToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.transportToDeviceToolStripMenuItem.Text = "&Transport to Device";
            this.transportToDeviceToolStripMenuItem.Click += new System.EventHandler(this.menuFileTransportToDevice_Click);
            // 
            // backupBToolStripMenuItem
            // 
            this.backupBToolStripMenuItem.Name = "backupBToolStripMenuItem";
            this.backupBToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.backupBToolStripMenuItem.Text = "&Backup";
            this.backupBToolStripMenuItem.Click += new System.EventHandler(this.menuFileBackup_Click);
            // 
            // restoreRToolStripMenuItem
            // 
            this.restoreRToolStripMenuItem.Name = "restoreRToolStripMenuItem";
            this.restoreRToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.restoreRToolStripMenuItem.Text = "&Restore";
            this.restoreRToolStripMenuItem.Click += new System.EventHandler(this.menuFileRestore_Click);
            // 
            // editID3TagToolStripMenuItem
            // 
            this.editID3TagToolStripMenuItem.Name = "editID3TagToolStripMenuItem";
            this.editID3TagToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.editID3TagToolStripMenuItem.Text = "&Edit ID3Tag...";
            this.editID3TagToolStripMenuItem.Click += new System.EventHandler(this.menuFileID3Edit_Click);
            // 
            // autoBPMToolStripMenuItem
            // 
            this.autoBPMToolStripMenuItem.Name = "autoBPMToolStripMenuItem";
            this.autoBPMToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.autoBPMToolStripMenuItem.Text = "AutoBP&M";
            this.autoBPMToolStripMenuItem.Click += new System.EventHandler(this.menuFileAutoBPM_Click);
            // 
            // exportContentsToCSVFileToolStripMenuItem
            // 
            this.exportContentsToCSVFileToolStripMenuItem.Name = "exportContentsToCSVFileToolStripMenuItem";
            this.exportContentsToCSVFileToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.exportContentsToCSVFileToolStripMenuItem.Text = "Export Contents to &CSV File";
            this.exportContentsToCSVFileToolStripMenuItem.Click += new System.EventHandler(this.exportContentsToCSVFileToolStripMenuItem_Click);
            // 
            // exitXToolStripMenuItem
            // 
            this.exitXToolStripMenuItem.Name = "exitXToolStripMenuItem";
            this.exitXToolStripMenuItem.Size = new System.Drawing.Size(224, 22);
            this.exitXToolStripMenuItem.Text = "E&xit";
            this.exitXToolStripMenuItem.Click += new System.EventHandler(this.menuFileExit_Click);
            // 
            // editEToolStripMenuItem
            // 
            this.editEToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteDToolStripMenuItem2,
            this.selectAllAToolStripMenuItem});
            this.editEToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.editEToolStripMenuItem.Name = "editEToolStripMenuItem";
            this.editEToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.editEToolStripMenuItem.Text = "&Edit";
            // 
            // deleteDToolStripMenuItem2
            // 
            this.deleteDToolStripMenuItem2.Name = "deleteDToolStripMenuItem2";
            this.deleteDToolStripMenuItem2.Size = new System.Drawing.Size(124, 22);
            this.deleteDToolStripMenuItem2.Text = "&Delete";
            this.deleteDToolStripMenuItem2.Click += new System.EventHandler(this.menuEditDelete_Click);
            // 
            // selectAllAToolStripMenuItem
            // 
            this.selectAllAToolStripMenuItem.Name = "selectAllAToolStripMenuItem";
            this.selectAllAToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.selectAllAToolStripMenuItem.Text = "&Select All";
            this.selectAllAToolStripMenuItem.Click += new System.EventHandler(this.menuEditSelectAll_Click);
            // 
            // viewVToolStripMenuItem
            // 
            this.viewVToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createCToolStripMenuItem1,
            this.importIToolStripMenuItem,
            this.transportToDeviceTToolStripMenuItem,
            this.editInfoEToolStripMenuItem,
            this.printPToolStripMenuItem});
            this.viewVToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.viewVToolStripMenuItem.Name = "viewVToolStripMenuItem";
            this.viewVToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.viewVToolStripMenuItem.Text = "&Playlist";
            // 
            // createCToolStripMenuItem1
            // 
            this.createCToolStripMenuItem1.Name = "createCToolStripMenuItem1";
            this.createCToolStripMenuItem1.Size = new System.Drawing.Size(180, 22);
            this.createCToolStripMenuItem1.Text = "&Create";
            this.createCToolStripMenuItem1.Click += new System.EventHandler(this.menuPlayListCreate_Click);
            // 
            // importIToolStripMenuItem
            // 
            this.importIToolStripMenuItem.Name = "importIToolStripMenuItem";
            this.importIToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.importIToolStripMenuItem.Text = "&Import";
            this.importIToolStripMenuItem.Click += new System.EventHandler(this.menuPlayListImport_Click);
            // 
            // transportToDeviceTToolStripMenuItem
            // 
            this.transportToDeviceTToolStripMenuItem.Name = "transportToDeviceTToolStripMenuItem";
            this.transportToDeviceTToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.transportToDeviceTToolStripMenuItem.Text = "&Transport to Device";
            this.transportToDeviceTToolStripMenuItem.Click += new System.EventHandler(this.menuPlayListTransport_Click);
            // 
            // editInfoEToolStripMenuItem
            // 
            this.editInfoEToolStripMenuItem.Name = "editInfoEToolStripMenuItem";
            this.editInfoEToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.editInfoEToolStripMenuItem.Text = "&Edit Info...";
            this.editInfoEToolStripMenuItem.Click += new System.EventHandler(this.menuPlayListEdit_Click);
            // 
            // printPToolStripMenuItem
            // 
            this.printPToolStripMenuItem.Name = "printPToolStripMenuItem";
            this.printPToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.printPToolStripMenuItem.Text = "&Print";
            this.printPToolStripMenuItem.Click += new System.EventHandler(this.menuPlayListPrint_Click);
            // 
            // DatabaseToolStripMenuItem
            // 
            this.DatabaseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CreateToolStripMenuItem,
            this.UpdateToolStripMenuItem});
            this.DatabaseToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.DatabaseToolStripMenuItem.Name = "DatabaseToolStripMenuItem";
            this.DatabaseToolStripMenuItem.Size = new System.Drawing.Size(73, 20);
            this.DatabaseToolStripMenuItem.Text = "&Database";
            // 
            // CreateToolStripMenuItem
            // 
            this.CreateToolStripMenuItem.Name = "CreateToolStripMenuItem";
            this.CreateToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.CreateToolStripMenuItem.Text = "&Create";
            this.CreateToolStripMenuItem.Click += new System.EventHandler(this.menuDatabaseCreate_Click);
            // 
            // UpdateToolStripMenuItem
            // 
            this.UpdateToolStripMenuItem.Name = "UpdateToolStripMenuItem";
            this.UpdateToolStripMenuItem.Size = new System.Drawing.Size(114, 22);
            this.UpdateToolStripMenuItem.Text = "&Update";
            this.UpdateToolStripMenuItem.Click += new System.EventHandler(this.menuDatabaseUpdate_Click);
            // 
            // playModeToolStripMenuItem
            // 
            this.playModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.singlePlayToolStripMenuItem,
            this.ContinuousToolStripMenuItem});
            this.playModeToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.playModeToolStripMenuItem.Name = "playModeToolStripMenuItem";
            this.playModeToolStripMenuItem.Size = new System.Drawing.Size(75, 20);
            this.playModeToolStripMenuItem.Text = "Play &Mode";
            // 
            // singlePlayToolStripMenuItem
            // 
            this.singlePlayToolStripMenuItem.Checked = true;
            this.singlePlayToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.singlePlayToolStripMenuItem.Name = "singlePlayToolStripMenuItem";
            this.singlePlayToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.singlePlayToolStripMenuItem.Text = "&Single Play";
            this.singlePlayToolStripMenuItem.Click += new System.EventHandler(this.singlePlayToolStripMenuItem_Click);
            // 
            // ContinuousToolStripMenuItem
            // 
            this.ContinuousToolStripMenuItem.Name = "ContinuousToolStripMenuItem";
            this.ContinuousToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.ContinuousToolStripMenuItem.Text = "&Continuous Play";
            this.ContinuousToolStripMenuItem.Click += new System.EventHandler(this.ContinuousToolStripMenuItem_Click);
            // 
            // HelpToolStripMenuItem1
            // 
            this.HelpToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.versionToolStripMenuItem});
            this.HelpToolStripMenuItem1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(159)))), ((int)(((byte)(63)))));
            this.HelpToolStripMenuItem1.Name = "HelpToolStripMenuItem1";
            this.HelpToolStripMenuItem1.Size = new System.Drawing.Size(45, 20);
            this.HelpToolStripMenuItem1.Text = "&Help";
            // 
            // versionToolStripMenuItem
            // 
            this.versionToolStripMenuItem.Name = "versionToolStripMenuItem";
            this.versionToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.versionToolStripMenuItem.Text = "&Version Info";
            this.versionToolStripMenuItem.Click += new System.EventHandler(this.menuHelpVersion_Click);
            // 
            // imageListLBAddDevice
            // 
            this.imageListLBAddDevice.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLBAddDevice.ImageStream")));
            this.imageListLBAddDevice.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLBAddDevice.Images.SetKeyName(0, "LettBtn5_gray.bmp");
            this.imageListLBAddDevice.Images.SetKeyName(1, "LettBtn5_normal.bmp");
            this.imageListLBAddDevice.Images.SetKeyName(2, "LettBtn5_over.bmp");
            this.imageListLBAddDevice.Images.SetKeyName(3, "LettBtn5_down.bmp");
            // 
            // imageListLBTransAudio
            // 
            this.imageListLBTransAudio.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLBTransAudio.ImageStream")));
            this.imageListLBTransAudio.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLBTransAudio.Images.SetKeyName(0, "LettBtn1_gray.bmp");
            this.imageListLBTransAudio.Images.SetKeyName(1, "LettBtn1_normal.bmp");
            this.imageListLBTransAudio.Images.SetKeyName(2, "LettBtn1_over.bmp");
            this.imageListLBTransAudio.Images.SetKeyName(3, "LettBtn1_down.bmp");
            // 
            // imageListLBTransAudio2
            // 
            this.imageListLBTransAudio2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLBTransAudio2.ImageStream")));
            this.imageListLBTransAudio2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLBTransAudio2.Images.SetKeyName(0, "LettBtn2_gray.bmp");
            this.imageListLBTransAudio2.Images.SetKeyName(1, "LettBtn2_normal.bmp");
            this.imageListLBTransAudio2.Images.SetKeyName(2, "LettBtn2_over.bmp");
            this.imageListLBTransAudio2.Images.SetKeyName(3, "LettBtn2_down.bmp");
            // 
            // imageListLBCreatePlayList
            // 
            this.imageListLBCreatePlayList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLBCreatePlayList.ImageStream")));
            this.imageListLBCreatePlayList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLBCreatePlayList.Images.SetKeyName(0, "LettBtn3_gray.bmp");
            this.imageListLBCreatePlayList.Images.SetKeyName(1, "LettBtn3_normal.bmp");
            this.imageListLBCreatePlayList.Images.SetKeyName(2, "LettBtn3_over.bmp");
            this.imageListLBCreatePlayList.Images.SetKeyName(3, "LettBtn3_down.bmp");
            // 
            // imageListLBImportPlayList
            // 
            this.imageListLBImportPlayList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLBImportPlayList.ImageStream")));
            this.imageListLBImportPlayList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLBImportPlayList.Images.SetKeyName(0, "LettBtn4_gray.bmp");
            this.imageListLBImportPlayList.Images.SetKeyName(1, "LettBtn4_normal.bmp");
            this.imageListLBImportPlayList.Images.SetKeyName(2, "LettBtn4_over.bmp");
            this.imageListLBImportPlayList.Images.SetKeyName(3, "LettBtn4_down.bmp");
            // 
            // buttonLBAddDevice
            // 
            this.buttonLBAddDevice.FlatAppearance.BorderSize = 0;
            this.buttonLBAddDevice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLBAddDevice.ImageIndex = 1;
            this.buttonLBAddDevice.ImageList = this.imageListLBAddDevice;
            this.buttonLBAddDevice.Location = new System.Drawing.Point(8, 34);
            this.buttonLBAddDevice.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLBAddDevice.Name = "buttonLBAddDevice";
            this.buttonLBAddDevice.Size = new System.Drawing.Size(64, 72);
            this.buttonLBAddDevice.TabIndex = 24;
            this.buttonLBAddDevice.TabStop = false;
            this.buttonLBAddDevice.UseVisualStyleBackColor = true;
            this.buttonLBAddDevice.Click += new System.EventHandler(this.buttonDatabaseCreate_Click);
            // 
            // buttonLBTransAudio
            // 
            this.buttonLBTransAudio.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonLBTransAudio.FlatAppearance.BorderSize = 0;
            this.buttonLBTransAudio.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLBTransAudio.ImageIndex = 1;
            this.buttonLBTransAudio.ImageList = this.imageListLBTransAudio;
            this.buttonLBTransAudio.Location = new System.Drawing.Point(8, 106);
            this.buttonLBTransAudio.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLBTransAudio.Name = "buttonLBTransAudio";
            this.buttonLBTransAudio.Size = new System.Drawing.Size(64, 72);
            this.buttonLBTransAudio.TabIndex = 25;
            this.buttonLBTransAudio.TabStop = false;
            this.buttonLBTransAudio.UseVisualStyleBackColor = true;
            this.buttonLBTransAudio.Click += new System.EventHandler(this.buttonLBTransAudio_Click);
            // 
            // buttonLBTransAudio2
            // 
            this.buttonLBTransAudio2.FlatAppearance.BorderSize = 0;
            this.buttonLBTransAudio2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLBTransAudio2.ImageIndex = 1;
            this.buttonLBTransAudio2.ImageList = this.imageListLBTransAudio2;
            this.buttonLBTransAudio2.Location = new System.Drawing.Point(8, 178);
            this.buttonLBTransAudio2.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLBTransAudio2.Name = "buttonLBTransAudio2";
            this.buttonLBTransAudio2.Size = new System.Drawing.Size(64, 72);
            this.buttonLBTransAudio2.TabIndex = 26;
            this.buttonLBTransAudio2.TabStop = false;
            this.buttonLBTransAudio2.UseVisualStyleBackColor = true;
            this.buttonLBTransAudio2.Click += new System.EventHandler(this.buttonLBTransAudio2_Click);
            // 
            // buttonLBCreatePlayList
            // 
            this.buttonLBCreatePlayList.FlatAppearance.BorderSize = 0;
            this.buttonLBCreatePlayList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLBCreatePlayList.ImageIndex = 1;
            this.buttonLBCreatePlayList.ImageList = this.imageListLBCreatePlayList;
            this.buttonLBCreatePlayList.Location = new System.Drawing.Point(8, 250);
            this.buttonLBCreatePlayList.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLBCreatePlayList.Name = "buttonLBCreatePlayList";
            this.buttonLBCreatePlayList.Size = new System.Drawing.Size(64, 72);
            this.buttonLBCreatePlayList.TabIndex = 27;
            this.buttonLBCreatePlayList.TabStop = false;
            this.buttonLBCreatePlayList.UseVisualStyleBackColor = true;
            this.buttonLBCreatePlayList.Click += new System.EventHandler(this.buttonPlayListCreate_Click);
            // 
            // buttonLBImportPlayList
            // 
            this.buttonLBImportPlayList.FlatAppearance.BorderSize = 0;
            this.buttonLBImportPlayList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonLBImportPlayList.ImageIndex = 1;
            this.buttonLBImportPlayList.ImageList = this.imageListLBImportPlayList;
            this.buttonLBImportPlayList.Location = new System.Drawing.Point(8, 322);
            this.buttonLBImportPlayList.Margin = new System.Windows.Forms.Padding(0);
            this.buttonLBImportPlayList.Name = "buttonLBImportPlayList";
            this.buttonLBImportPlayList.Size = new System.Drawing.Size(64, 72);
            this.buttonLBImportPlayList.TabIndex = 28;
            this.buttonLBImportPlayList.TabStop = false;
            this.buttonLBImportPlayList.UseVisualStyleBackColor = true;
            this.buttonLBImportPlayList.Click += new System.EventHandler(this.buttonPlayListImport_Click);
            // 
            // timerPLAutoScroll
            // 
            this.timerPLAutoScroll.Tick += new System.EventHandler(this.timerPLAutoScroll_Tick);
            // 
            // MMAN
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.buttonLBTransAudio);
            this.Controls.Add(this.buttonLBTransAudio2);
            this.Controls.Add(this.buttonLBCreatePlayList);
            this.Controls.Add(this.buttonLBAddDevice);
            this.Controls.Add(this.buttonLBImportPlayList);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.mainMenu);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.KeyPreview = true;
            this.MainMenuStrip = this.mainMenu;
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "MMAN";
            this.Text = "RALRALIX DJ Music Manager";
            this.Resize += new System.EventHandler(this.MMAN_Resize);
            this.Move += new System.EventHandler(this.MMAN_Move);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MMAN_FormClosing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MMAN_KeyUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MMAN_KeyDown);
            this.Load += new System.EventHandler(this.MMAN_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSelectedDevice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDevice)).EndInit();
            this.contextDevice.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panelPlayListWhole.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPlayList)).EndInit();
            this.contextPlayList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPlayListItem)).EndInit();
            this.contextPlayListItem.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridContent)).EndInit();
            this.contextContent.ResumeLayout(false);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonDatabaseCreate;
        private System.Windows.Forms.ImageList imageListDatabaseCreate;
        private System.Windows.Forms.Button buttonDatabaseUpdate;
        private System.Windows.Forms.ImageList imageListDatabaseUpdate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label numSongLabel;
        private System.Windows.Forms.Label blankAreaLabel;
        private System.Windows.Forms.PictureBox pictureSelectedDevice;
        private System.Windows.Forms.Label deviceNameLabel;
        private System.Windows.Forms.DataGridView dataGridDevice;
        private System.Windows.Forms.ContextMenuStrip contextDevice;
        private System.Windows.Forms.ToolStripMenuItem createCToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem updateUToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem addFileToDatabaseAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFolderToDatabaseFToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem backupBToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem restoreRToolStripMenuItem1;
        private System.Windows.Forms.Panel panelFavoritesTop40;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button buttonPLItemUp;
        private System.Windows.Forms.ImageList imageListPLItemUp;
        private System.Windows.Forms.Button buttonPLItemDown;
        private System.Windows.Forms.ImageList imageListPLItemDown;
        private System.Windows.Forms.Button buttonPLItemAddToPL;
        private System.Windows.Forms.ImageList imageListPLItemAddToPL;
        private System.Windows.Forms.Button buttonPLItemSave;
        private System.Windows.Forms.ImageList imageListPLItemSave;
        private System.Windows.Forms.Button buttonPLItemPrint;
        private System.Windows.Forms.ImageList imageListPLItemPrint;
        private System.Windows.Forms.Button buttonPLItemDelete;
        private System.Windows.Forms.ImageList imageListPlayListDelete;
        private System.Windows.Forms.Label labelSumTrack;
        private System.Windows.Forms.Label labelSumTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelPlayListWhole;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button buttonPlayListDelete;
        private System.Windows.Forms.Button buttonPlayListExport;
        private System.Windows.Forms.ImageList imageListPlayListExport;
        private System.Windows.Forms.Button buttonPlayListImport;
        private System.Windows.Forms.ImageList imageListPlayListImport;
        private System.Windows.Forms.Button buttonPlayListCreate;
        private System.Windows.Forms.ImageList imageListPlayListCreate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboPlayListSearch;
        private System.Windows.Forms.DataGridView dataGridPlayList;
        private System.Windows.Forms.ContextMenuStrip contextPlayList;
        private System.Windows.Forms.ToolStripMenuItem createPlayListCToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importPlayListIToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transportToDeviceToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem deleteDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editInfoEToolStripMenuItem1;
        private System.Windows.Forms.DataGridView dataGridPlayListItem;
        private System.Windows.Forms.ContextMenuStrip contextPlayListItem;
        private System.Windows.Forms.ToolStripMenuItem deleteDToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem printRToolStripMenuItem;
        private System.Windows.Forms.Label labelTabTop40;
        private System.Windows.Forms.ImageList imageListTabTop40;
        private System.Windows.Forms.Label labelTabMyFavorite;
        private System.Windows.Forms.ImageList imageListTabMyFavorite;
        private System.Windows.Forms.Label labelTabPlayList;
        private System.Windows.Forms.ImageList imageListTabPlayList;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonSearchClear;
        private System.Windows.Forms.ImageList imageListSearchClear;
        private System.Windows.Forms.Button buttonSearchExec;
        private System.Windows.Forms.ImageList imageListSearchExec;
        private System.Windows.Forms.ComboBox comboSearchKey2;
        private System.Windows.Forms.ComboBox comboSearchKey1;
        private System.Windows.Forms.ComboBox comboSearchType;
        private System.Windows.Forms.Label labelSearchSecondKey;
        private System.Windows.Forms.Label labelSearchFirstKey;
        private System.Windows.Forms.TextBox textSearchKey1;
        private System.Windows.Forms.Label labelSearchSecondTitle;
        private System.Windows.Forms.TextBox textSearchKey2;
        private System.Windows.Forms.Label labelSearchFirstTitle;
        private System.Windows.Forms.DataGridView dataGridContent;
        private System.Windows.Forms.ContextMenuStrip contextContent;
        private System.Windows.Forms.ToolStripMenuItem addFileToDatabaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFolderToDatabaseFToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem deleteDToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem addToPlayListPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transportToDeviceTToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem editID3TagEToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem autoBPMToolStripMenuItem1;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFileToToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addFolderToDatabaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addToPlayListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transportToDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backupBToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreRToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editID3TagToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoBPMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportContentsToCSVFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteDToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem selectAllAToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createCToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem importIToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem transportToDeviceTToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editInfoEToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DatabaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CreateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem playModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem singlePlayToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ContinuousToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem HelpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem versionToolStripMenuItem;
        private System.Windows.Forms.ImageList imageListLBAddDevice;
        private System.Windows.Forms.ImageList imageListLBTransAudio;
        private System.Windows.Forms.ImageList imageListLBTransAudio2;
        private System.Windows.Forms.ImageList imageListLBCreatePlayList;
        private System.Windows.Forms.ImageList imageListLBImportPlayList;
        private System.Windows.Forms.Button buttonLBAddDevice;
        private System.Windows.Forms.Button buttonLBTransAudio;
        private System.Windows.Forms.Button buttonLBTransAudio2;
        private System.Windows.Forms.Button buttonLBCreatePlayList;
        private System.Windows.Forms.Button buttonLBImportPlayList;
        private System.Windows.Forms.Timer timerPLAutoScroll;
    }
}

/*
 * A modal dialog that asks for a playlist name and a category, builds its controls in code, and
 * checks the name against the .dpf files in the playlist folder. The constructor lays out the form
 * and calls SetInfo, which can be called again to show another playlist while the dialog stays
 * open. OK confirms only when OperateCreatePLFileExist accepts the name, then closes with
 * DialogResult.OK. Prev and Next copy the input into fileName and category without closing. The
 * static check is public, so other code can apply the same name rule.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrameVo;
using DDJString;

namespace RENNORIO
{
    /*! \brief プレイリストの作成/編集ダイアログ\n
     * ファイル名(プレイリスト名)とカテゴリを入力させ、fileName、category に返す\n
     * 編集時は前後のプレイリストへ移る buttonNext、buttonPrev を表示する\n
     */
    public class CreatePlayList : Form
    {
        /*! \brief プレイリスト名(OK、Next、Prevで確定した値)*/
        public string fileName = "";
        /*! \brief カテゴリ(OK、Next、Prevで確定した値)*/
        public string category = "";

        /// <summary>
        /// Public so code outside the dialog can reach the controls; buttonMove_Click's doc expects
        /// a caller to add its own Click handler after this one.
        /// </summary>
        public TextBox textFileName;
        public ComboBox comboCategory;
        public Button buttonOK;
        public Button buttonCancel;
        public Button buttonNext;
        public Button buttonPrev;

        /*! \brief プレイリストのフォルダ*/
        private string folder;
        /*! \brief 開いた時のプレイリスト名(編集時、同名はOK)*/
        private string fileNameOrg = "";

        /*! \brief コンストラクタ\n
         * \param (folder) プレイリストのフォルダ\n
         * \param (name) プレイリスト名\n
         * \param (categoryName) カテゴリ\n
         * \param (categoryTable) 登録済みのカテゴリ\n
         * \param (edit) 編集ならtrue、新規作成ならfalse\n
         */
        public CreatePlayList(string folder, string name, string categoryName, List<ByteString> categoryTable, bool edit)
        {
            this.folder = folder;

            // One form serves both modes; edit also shows the Prev and Next buttons below.
            this.Text = edit ? "Edit Playlist" : "Create Playlist";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 132);

            Label labelName = new Label();
            labelName.Text = "Name";
            labelName.Location = new Point(12, 16);
            labelName.Size = new Size(70, 20);
            this.textFileName = new TextBox();
            this.textFileName.Location = new Point(88, 12);
            this.textFileName.Size = new Size(260, 20);
            // The input boxes cap names at 30 characters and categories at 49.
            this.textFileName.MaxLength = 30;
            Label labelCategory = new Label();
            labelCategory.Text = "Category";
            labelCategory.Location = new Point(12, 48);
            labelCategory.Size = new Size(70, 20);
            this.comboCategory = new ComboBox();
            this.comboCategory.Location = new Point(88, 44);
            this.comboCategory.Size = new Size(260, 20);
            this.comboCategory.MaxLength = 49;

            this.buttonPrev = new Button();
            this.buttonPrev.Text = "< Prev";
            this.buttonPrev.Location = new Point(12, 94);
            this.buttonPrev.Size = new Size(70, 26);
            // Both move buttons share buttonMove_Click and set no DialogResult, so clicking them
            // leaves the dialog open.
            this.buttonPrev.Visible = edit;
            this.buttonPrev.Click += buttonMove_Click;
            this.buttonNext = new Button();
            this.buttonNext.Text = "Next >";
            this.buttonNext.Location = new Point(88, 94);
            this.buttonNext.Size = new Size(70, 26);
            this.buttonNext.Visible = edit;
            this.buttonNext.Click += buttonMove_Click;
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(198, 94);
            this.buttonOK.Size = new Size(72, 26);
            this.buttonOK.Click += buttonOK_Click;
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Location = new Point(276, 94);
            this.buttonCancel.Size = new Size(72, 26);
            // Cancel closes through its DialogResult alone, without touching fileName or category.
            this.buttonCancel.DialogResult = DialogResult.Cancel;

            this.Controls.Add(labelName);
            this.Controls.Add(this.textFileName);
            this.Controls.Add(labelCategory);
            this.Controls.Add(this.comboCategory);
            this.Controls.Add(this.buttonPrev);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            // Enter runs buttonOK_Click, and Esc presses Cancel.
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;

            SetInfo(name, categoryName, categoryTable);
        }

        /*! \brief 表示するプレイリスト名、カテゴリ、カテゴリ一覧を設定する\n
         */
        public void SetInfo(string name, string categoryName, List<ByteString> categoryTable)
        {
            // The shown name becomes the one that may be kept unchanged, so moving to another
            // playlist moves the same-name exemption with it.
            this.fileNameOrg = name;
            this.comboCategory.Items.Clear();
            if (categoryTable != null)
            {
                // Empty texts and duplicates are skipped: a table of "Rock", "", "Rock", "Jazz"
                // lists only Rock and Jazz.
                foreach (ByteString item in categoryTable)
                {
                    string text = item.GetString();
                    if (text.Length > 0 && !this.comboCategory.Items.Contains(text))
                    {
                        this.comboCategory.Items.Add(text);
                    }
                }
            }
            this.textFileName.Text = name;
            this.comboCategory.Text = categoryName;
            // fileName and category start as the shown values, so a Cancel returns what was passed
            // in.
            this.fileName = name;
            this.category = categoryName;
            this.textFileName.Focus();
        }

        /*! \brief 入力したプレイリスト名で保存できるか調べる\n
         * 名前が空、または別のプレイリストのファイルが既にある時はメッセージを出してfalse\n
         * \param (folder) プレイリストのフォルダ\n
         * \param (name) 入力したプレイリスト名\n
         * \param (nameOld) 元のプレイリスト名(同じ名前ならOK)\n
         */
        public static bool OperateCreatePLFileExist(string folder, string name, string nameOld)
        {
            // A blank or whitespace-only name is refused here without showing a message; only a
            // clash with an existing file shows PL_EXIST.
            if (name == null || name.Trim().Length == 0)
            {
                return false;
            }
            // Case is ignored, so renaming "Mix" to "MIX" while editing is allowed without the
            // file check.
            if (nameOld != null && name.Equals(nameOld, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            // The playlist file is the name plus .dpf in folder; for example, "Mix" is checked as
            // folder\Mix.dpf. A file found under another playlist's name blocks the save.
            if (File.Exists(Path.Combine(folder, name + ".dpf")))
            {
                BELVELIOMessageDialog.Error(DLG_RENNORIO.ReturnMSG(MSG_RENNORIO.PL_EXIST));
                return false;
            }
            return true;
        }

        /*! \brief Next、Prev: 他のプレイリストが使っていない名前なら入力値を fileName、category に確定する\n
         * 呼び出し側のハンドラ(この後に登録される)は OperateCreatePLFileExist(folder, 入力値, fileName) で確かめ、\n
         * 使われている名前は PL_EXIST で断る\n
         */
        private void buttonMove_Click(object sender, EventArgs e)
        {
            // Accepts the unchanged name in any case, or a name with no .dpf file in folder.
            // Otherwise fileName and category keep their earlier values, and no message is shown
            // here.
            if (this.textFileName.Text.Equals(this.fileNameOrg, StringComparison.OrdinalIgnoreCase)
                || !File.Exists(Path.Combine(this.folder, this.textFileName.Text + ".dpf")))
            {
                this.fileName = this.textFileName.Text;
                this.category = this.comboCategory.Text;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // On refusal the dialog stays open with the input as typed, so the user can correct
            // it.
            if (OperateCreatePLFileExist(this.folder, this.textFileName.Text, this.fileNameOrg))
            {
                this.fileName = this.textFileName.Text;
                this.category = this.comboCategory.Text;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}

/*
 * A modal list of drive paths taken from the device manager and filtered by two flags; the user
 * picks one with OK or a double-click. The choice is copied into device, and the dialog closes
 * with DialogResult.OK; on Cancel, device stays null. When no device passes the filters, OK is
 * disabled and only Cancel is left.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DDJDevice;

namespace RENNORIO
{
    /*! \brief 転送先/バックアップ先のデバイスを選ぶダイアログ\n
     * 選んだデバイスのパスを device に返す\n
     */
    public class DeviceSelectDialog : Form
    {
        /*! \brief 選択されたデバイスのパス*/
        public string device = null;

        private ListBox listDevice;
        private Button buttonOK;
        private Button buttonCancel;

        /*! \brief コンストラクタ\n
         * \param (drivePath) 選択中のデバイス\n
         * \param (deviceManager) デバイス管理\n
         * \param (allowInvalid) データベースのないデバイスも選べる\n
         * \param (allowSame) 選択中のデバイスも選べる\n
         */
        public DeviceSelectDialog(string drivePath, DeviceManager deviceManager, bool allowInvalid, bool allowSame)
        {
            this.Text = "Select Device";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(320, 240);

            this.listDevice = new ListBox();
            this.listDevice.Location = new Point(12, 12);
            this.listDevice.Size = new Size(296, 180);
            this.listDevice.DoubleClick += listDevice_DoubleClick;
            this.buttonOK = new Button();
            this.buttonOK.Text = "OK";
            this.buttonOK.Location = new Point(146, 204);
            this.buttonOK.Size = new Size(78, 26);
            this.buttonOK.Click += buttonOK_Click;
            this.buttonCancel = new Button();
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Location = new Point(230, 204);
            this.buttonCancel.Size = new Size(78, 26);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(this.listDevice);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;

            // Filters in order: null entries, devices that do not exist or have no drive path,
            // devices that are not Valid unless allowInvalid is set, and the current drive unless
            // allowSame is set.
            foreach (Device dev in deviceManager.deviceArray)
            {
                if (dev == null || !dev.Exist || string.IsNullOrEmpty(dev.DrivePath))
                {
                    continue;
                }
                if (!allowInvalid && !dev.Valid)
                {
                    continue;
                }
                // The match ignores case, and a null drivePath turns this filter off, so every
                // drive that passes the other filters is listed.
                if (!allowSame && drivePath != null && dev.DrivePath.Equals(drivePath, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                this.listDevice.Items.Add(dev.DrivePath);
            }
            // Preselects the first entry so OK works at once.
            if (this.listDevice.Items.Count > 0)
            {
                this.listDevice.SelectedIndex = 0;
            }
            this.buttonOK.Enabled = this.listDevice.Items.Count > 0;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Guards against an empty selection, which can also reach here from a double-click,
            // since listDevice_DoubleClick routes through this handler.
            if (this.listDevice.SelectedItem == null)
            {
                return;
            }
            this.device = (string)this.listDevice.SelectedItem;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void listDevice_DoubleClick(object sender, EventArgs e)
        {
            buttonOK_Click(sender, e);
        }
    }
}

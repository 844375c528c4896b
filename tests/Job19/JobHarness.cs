using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RENNORIO.Tests.JalreLorTests;

namespace RENNORIO.Tests.Job19
{
    // The main window on a bind-mounted folder holding WAV files, its database made through Database > Create (Yes: add all files).
    // Message boxes are answered Yes (or Answer, OK by default) where they ask, else closed; their texts are kept.
    internal sealed class JobHarness : IDisposable
    {
        /// <summary>
        /// One id names the folder, mount point and settings folder of this harness.
        /// </summary>
        private readonly string id = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Captured before the constructor overwrites it, so Dispose can restore it.
        /// </summary>
        private readonly string oldSettings = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly Timer timer = new Timer { Interval = 50 };
        public readonly string Folder, MountPoint, Settings;
        public readonly MMAN Window;
        public string Messages = "";
        public string Answer = "OK";     // the button pressed where a box offers no Yes

        public static void Run(string command, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(command, args) { UseShellExecute = false }))
                p.WaitForExit();
        }

        public JobHarness(params string[] wavNames) : this(false, wavNames)
        {
        }

        // fatDrive: the folder mounted through the FAT drive's stand-in (stubs/fatdrive: 8.3 aliases), else bind-mounted
        public JobHarness(bool fatDrive, params string[] wavNames)
        {
            Folder = Path.Combine(Path.GetTempPath(), "rennorio-dev-" + id);
            MountPoint = Path.Combine(Path.GetTempPath(), "rennorio-mnt-" + id);
            Settings = Path.Combine(Path.GetTempPath(), "rennorio-cfg-" + id);
            Directory.CreateDirectory(Folder);
            Directory.CreateDirectory(MountPoint);
            // 176400 = 44100 × 4, and the last argument grows by that step: 352800 for the first
            // file, 529200 for the second. This gives each file a different size.
            for (int i = 0; i < wavNames.Length; i++)
                File.WriteAllBytes(Path.Combine(Folder, wavNames[i]), MusicHeaderInfoTests.Wav(1, 2, 44100, 16, 176400 * (i + 2)));
            // This is set before the window is made, so its settings land in the temporary folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Settings);
            if (fatDrive)
                Run("/usr/bin/python3", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fatdrive.py") + " " + Folder + " " + MountPoint);
            else
                Run("mount", "--bind " + Folder + " " + MountPoint);
            // One box is handled per tick, and then it returns, because a click or close changes
            // OpenForms while it is being enumerated.
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name != "MessageBoxForm" && !(form is FileDeleteDialog))   // Yes: the file leaves the drive too
                        continue;
                    // The box's text is read through reflection. Forms without the field, such as
                    // FileDeleteDialog, log their title instead.
                    FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Messages += (field != null ? field.GetValue(form) : form.Text) + "\n";
                    foreach (Control c in form.Controls)
                        if (c is Button && (c.Text.Replace("&", "") == "Yes" || c.Text == Answer)) { ((Button)c).PerformClick(); return; }
                    form.Close();
                    return;
                }
            };
            timer.Start();
            Window = new MMAN();
            Window.Show();
            Application.DoEvents();
            DataGridView devices = Grid("dataGridDevice");
            // If several rows match, the last one stays current.
            foreach (DataGridViewRow row in devices.Rows)
                if (MountPoint.Equals(row.Cells["Path"].Value as string))
                    devices.CurrentCell = row.Cells["Path"];
            Application.DoEvents();
            // Create's questions are answered by the timer above, with Yes adding all files.
            Click("CreateToolStripMenuItem");
        }

        // a click on a grid's cell as the mouse gives it (xdotool, with these keys); Mono reads the keys only while events are pumped
        public static void ClickCell(DataGridView grid, int column, int row, string keys)
        {
            // The 5-pixel offset puts the pointer inside the cell rather than on its border.
            Mouse(grid.PointToScreen(grid.GetCellDisplayRectangle(column, row, false).Location + new System.Drawing.Size(5, 5)), keys);
        }

        // clicks on the right arrow of a grid's horizontal scroll bar (Mono's is among the grid's controls)
        public static void ScrollRight(DataGridView grid, int clicks)
        {
            HScrollBar bar = grid.Controls.OfType<HScrollBar>().Single();
            // A point 5 pixels from the right edge falls on the right arrow, and the clicks are
            // spaced 100 ms apart.
            Mouse(bar.PointToScreen(new System.Drawing.Point(bar.Width - 5, bar.Height / 2)), "click --repeat " + clicks + " --delay 100 1");
            Application.DoEvents();
        }

        private static void Mouse(System.Drawing.Point p, string keys)
        {
            // Events are pumped while xdotool runs, so the window receives the input before this
            // returns.
            using (Process x = Process.Start(new ProcessStartInfo("xdotool", "mousemove " + p.X + " " + p.Y + " " + keys) { UseShellExecute = false }))
                while (!x.HasExited) Application.DoEvents();
        }

        // answers each Create Playlist dialog with this name and category
        public Timer NamePlayLists(string name, string category = "")
        {
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += delegate
            {
                // Only a visible dialog is answered, one per tick.
                CreatePlayList dialog = Application.OpenForms.OfType<CreatePlayList>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                dialog.textFileName.Text = name;
                dialog.comboCategory.Text = category;
                dialog.buttonOK.PerformClick();
            };
            answer.Start();
            return answer;
        }

        // answers each DeviceSelectDialog with this device
        public static Timer PickDevice(string device)
        {
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += delegate
            {
                Form dialog = Application.OpenForms.OfType<DeviceSelectDialog>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                dialog.Controls.OfType<ListBox>().Single().SelectedItem = device;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
            };
            answer.Start();
            return answer;
        }

        public T Field<T>(string name)
        {
            // GetField returns null for an unknown name, and GetValue then throws
            // NullReferenceException.
            return (T)typeof(MMAN).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Window);
        }

        public DataGridView Grid(string name)
        {
            return Field<DataGridView>(name);
        }

        public void Click(string menuItem)
        {
            Field<ToolStripMenuItem>(menuItem).PerformClick();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Cleanup sits in finally, so the unmount and the deletions run even if closing the
            // window throws.
            try
            {
                Window.Close();
                Window.Dispose();
            }
            finally
            {
                timer.Dispose();
                if (Array.Exists(DriveInfo.GetDrives(), d => d.Name == MountPoint)) Run("umount", MountPoint);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldSettings);
                // This runs after the unmount, since a folder that is still mounted could not be
                // deleted.
                Directory.Delete(MountPoint);
                Directory.Delete(Folder, true);
                if (Directory.Exists(Settings)) Directory.Delete(Settings, true);
            }
        }
    }
}

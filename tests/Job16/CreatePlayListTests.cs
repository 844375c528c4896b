using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RENNORIO.Tests.Dialogs;
using RENNORIO.Tests.Job19;
using Xunit;

namespace RENNORIO.Tests.Job16
{
    [Collection("Dialogs")]
    public class CreatePlayListTests
    {
        // Playlist > Create makes a playlist file and row, Edit Info renames both, the context menu's Delete (OK) takes them away
        [Fact]
        public void CreateRenameAndDeleteAPlayListThroughTheMenus()
        {
            using (JobHarness job = new JobHarness("a.wav"))
            using (Timer answer = new Timer { Interval = 50 })
            {
                Queue<string> names = new Queue<string>(new[] { "Party", "Chill", "Dance" });
                answer.Tick += delegate
                {
                    CreatePlayList dialog = Application.OpenForms.OfType<CreatePlayList>().FirstOrDefault(f => f.Visible);
                    if (dialog == null) return;
                    dialog.textFileName.Text = names.Dequeue();
                    dialog.buttonOK.PerformClick();
                };
                answer.Start();
                string folder = Path.Combine(job.MountPoint, "RALRALIX_DJ", "PLAYLISTS");
                Func<string[]> lists = () => Directory.GetFiles(folder).Select(Path.GetFileName).Except(new[] { "Favorites.dpf", "Top 40.dpf" }).ToArray();
                DataGridView grid = job.Grid("dataGridPlayList");

                job.Click("createCToolStripMenuItem1");
                job.Click("createCToolStripMenuItem1");
                Assert.Equal(new[] { "Chill.dpf", "Party.dpf" }, lists().OrderBy(n => n));
                job.Click("editInfoEToolStripMenuItem");
                Assert.Equal(new[] { "Dance.dpf", "Party.dpf" }, lists().OrderBy(n => n));
                Assert.Equal("Dance", grid.SelectedRows[0].Cells["Name"].Value);
                job.Click("deleteDToolStripMenuItem");
                Assert.Equal(new[] { "Party.dpf" }, lists());
                Assert.Equal("Party", grid.Rows.Cast<DataGridViewRow>().Single().Cells["Name"].Value);
            }
        }

        // Create/Edit Info: a name whose playlist file is already on the device is refused with PL_EXIST; the playlist's own name and a free name pass, an empty one does not
        [Fact]
        public void NameInUseIsRefusedWithPlExist()
        {
            string folder = Path.Combine(Path.GetTempPath(), "job16-pl-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "Party.dpf"), new byte[0]);
            var catcher = new MessageBoxCatcher();
            try
            {
                Assert.False(CreatePlayList.OperateCreatePLFileExist(folder, "Party", "Chill"));
                Assert.Contains(BrameVo.DLG_RENNORIO.ReturnMSG(BrameVo.MSG_RENNORIO.PL_EXIST), catcher.Text);
                catcher.Text = "";
                Assert.True(CreatePlayList.OperateCreatePLFileExist(folder, "Party", "Party"));
                Assert.True(CreatePlayList.OperateCreatePLFileExist(folder, "Calm", "Party"));
                Assert.False(CreatePlayList.OperateCreatePLFileExist(folder, " ", ""));
                Assert.Equal("", catcher.Text);
            }
            finally
            {
                catcher.Dispose();
                Directory.Delete(folder, true);
            }
        }
    }
}

using System;
using System.IO;
using RENNORIO.Tests.Dialogs;
using Xunit;

namespace RENNORIO.Tests.Job16
{
    [Collection("Dialogs")]
    public class CreatePlayListTests
    {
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

/*
 * Tests for the error-file list behind FileNameListDlg. The first test fills an ErrFNTable and
 * checks how each row's reason text is chosen: from the content error when the message code is
 * CONT_INVALID_FILE, and from the message code itself otherwise. The second test fills the
 * dialog's own table, shows it and checks the grid and the count label. It then calls the private
 * SaveLog through reflection and reads the CSV it writes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using BrameVo;
using DDJContents;
using DDJFileNameListDlg;
using Xunit;

namespace RENNORIO.Tests.Dialogs
{
    /// <summary>
    /// Shares the "Dialogs" collection, so it never runs at the same time as the other form tests.
    /// </summary>
    [Collection("Dialogs")]
    public class FileNameListDlgTests
    {
        [Fact]
        public void ReasonComesFromTheContentErrorOnlyForAnInvalidMusicFile()
        {
            // Rows keep the order they were added in, so row i is checked against expected[i].
            var table = new ErrFNTable();
            var expected = new[]
            {
                Tuple.Create(ContentTypeErrorEnum.CTE_FILE_EXISTS, "The file does not exist."),
                Tuple.Create(ContentTypeErrorEnum.CTE_FILE_OPEN, "Failed to open the file."),
                Tuple.Create(ContentTypeErrorEnum.CTE_NULL_DATA, "The file is NULL."),
                Tuple.Create(ContentTypeErrorEnum.CTE_INVALID_BUFFER, "There are not enough data regions."),
                Tuple.Create(ContentTypeErrorEnum.CTE_INVALID_EXTENTION, "The file extension does not match with its contents."),
                Tuple.Create(ContentTypeErrorEnum.CTE_NOSUPORTED_MEDIA, "This file is not supported."),
                Tuple.Create(ContentTypeErrorEnum.CTE_INVALID_FREQUENCY, "Sampling rate of the file is not 44.1KHz."),
                Tuple.Create(ContentTypeErrorEnum.CTE_INVALID_BITRATE, "The file is beyond the limits of bit rate."),
                Tuple.Create(ContentTypeErrorEnum.CTE_INVALID_CHANEL, "The file is not a stereo format."),
                Tuple.Create(ContentTypeErrorEnum.CTE_INVALID_BITDEPTH, "The file is not 16bit Wave format."),
                Tuple.Create(ContentTypeErrorEnum.CTE_AENCORD, "The file is encrypted MP3."),
                Tuple.Create(ContentTypeErrorEnum.CTE_BLANK_TAG, "A zero-sized frame is found."),
                Tuple.Create(ContentTypeErrorEnum.CTE_EXCEPTION, "A fatal error occurred. : CTE_EXCEPTION"),
            };
            foreach (var e in expected)
                table.Add("p", "f", (ushort)MSG_RENNORIO.CONT_INVALID_FILE, e.Item1);
            // any other message code gives its own message, whatever the content error
            table.Add("p", "f", (ushort)MSG_RENNORIO.CONT_ADD_ALREADY, ContentTypeErrorEnum.CTE_FILE_OPEN);

            Assert.Equal(expected.Length + 1, table.GetItemCnt());
            for (int i = 0; i < expected.Length; i++)
                Assert.Equal(expected[i].Item2, table.Get(i).errReason);
            // With CONT_ADD_ALREADY the reason is that message's own text, and the CTE_FILE_OPEN
            // passed with it is ignored.
            Assert.Equal("A file with the same names already exist.", table.Get(expected.Length).errReason);
        }

        [Fact]
        public void LogIsACsvOfTheListedFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fnlist-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var dlg = new FileNameListDlg();
            try
            {
                // GetErrFNListDB gives the table the dialog shows, so rows added here appear in
                // the grid once the form is shown.
                dlg.GetErrFNListDB().Add("/music/a", "one.mp3", (ushort)MSG_RENNORIO.CONT_INVALID_FILE, ContentTypeErrorEnum.CTE_INVALID_FREQUENCY);
                // With REG_CONT_NOT_EXIST the reason comes from the message code: CTE_NONE gives
                // no text of its own.
                dlg.GetErrFNListDB().Add("/music/b", "two.wav", (ushort)MSG_RENNORIO.REG_CONT_NOT_EXIST, ContentTypeErrorEnum.CTE_NONE);
                dlg.SetSuccessCnt(3);
                dlg.SetFailCnt(2);
                // Show builds the controls, so the grid and the label are only checked after it.
                dlg.Show();
                var grid = (DataGridView)dlg.Controls["dataGridView1"];
                Assert.Equal(2, grid.RowCount);
                Assert.Equal("two.wav", grid.Rows[1].Cells[2].Value);
                // The counts come from SetSuccessCnt and SetFailCnt and are padded to five digits:
                // 3 becomes 00003.
                Assert.Equal("Success  00003  /  Fail  00002", dlg.Controls["label2"].Text);

                string log = Path.Combine(dir, "DB_ERR_" + DateTime.Today.ToString("yyMMdd") + "01.csv");
                // SaveLog is private, so it is found by reflection; it takes the full path and
                // returns true when the file is written.
                MethodInfo save = typeof(FileNameListDlg).GetMethod("SaveLog", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.True((bool)save.Invoke(dlg, new object[] { log }));
                // Each value, the header included, is quoted; rows are numbered from 1, and the
                // file is read back as Windows-1252.
                Assert.Equal(new[]
                {
                    "\"No.\",\"Pathname\",\"Filename\",\"Reason\"",
                    "\"1\",\"/music/a\",\"one.mp3\",\"Sampling rate of the file is not 44.1KHz.\"",
                    "\"2\",\"/music/b\",\"two.wav\",\"The file does not exist.\"",
                }, File.ReadAllLines(log, Encoding.GetEncoding(1252)));
            }
            finally
            {
                dlg.Dispose();
                Directory.Delete(dir, true);
            }
        }
    }
}

/*
 * Tests for the Database class, built around real WAV files: each test instance gets its own temp
 * folder, and the Wav helper writes a file there, registers it through the shared ContentsManager
 * and sets its tags. AddTwo puts two such contents into a Database so that the one added second
 * sorts first. The tests then check that contents survive Save and Load, that edits and deletes
 * leave the other content whole, and that Load reports a changed checksum in its debug output. The
 * last tests fill tables to their limits and clear them, first through the Database and then
 * through the table classes on their own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using BrameVo;
using DDJContents;
using DDJDatabase;
using Xunit;

namespace RENNORIO.Tests.DDJDatabaseTests
{
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder; Dispose
        /// deletes it recursively with every WAV and database file written there.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ddjdb-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Shared by every Wav call in one test; GetLast after AddList is how Wav gets hold of the
        /// content it just added.
        /// </summary>
        private readonly ContentsManager files = new ContentsManager();

        public DatabaseTests() { Directory.CreateDirectory(root); }

        public void Dispose() { Directory.Delete(root, true); }

        // a one-second WAV in root/<folder>, read in as a Content, with its tags set
        private Content Wav(string folder, string name, string title, string artist, string album, string genre, short year, int bpm)
        {
            string path = Path.Combine(root, folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, JalreLorTests.MusicHeaderInfoTests.Wav(1, 2, 44100, 16, 44100 * 4));
            // Asserting the result makes sure GetLast below returns this file and not a content
            // added earlier.
            Assert.True(files.AddList(path));
            Content c = files.GetLast();
            c.MusicName.SetString(title);
            c.Artist.SetString(artist);
            c.Album.SetString(album);
            c.MusicGenre.SetString(genre);
            c.RecYearN = year;
            c.Bpm = bpm;
            return c;
        }

        private static Content Find(ContentsManager m, Content c)
        {
            // Single throws when no content or more than one content carries the ID, so each
            // lookup also checks that master IDs are unique.
            return m.Single(x => x.masterID == c.masterID);
        }

        /// <summary>
        /// Contents read back from a database are new objects, so they are compared field by field,
        /// Duration included.
        /// </summary>
        private static void AssertSame(Content expected, Content actual)
        {
            Assert.Equal(expected.pathName, actual.pathName);
            Assert.Equal(expected.fileName, actual.fileName);
            Assert.Equal(expected.fileNameOrg, actual.fileNameOrg);
            Assert.Equal(expected.MusicName.GetString(), actual.MusicName.GetString());
            Assert.Equal(expected.Artist.GetString(), actual.Artist.GetString());
            Assert.Equal(expected.Album.GetString(), actual.Album.GetString());
            Assert.Equal(expected.MusicGenre.GetString(), actual.MusicGenre.GetString());
            Assert.Equal(expected.RecYearN, actual.RecYearN);
            Assert.Equal(expected.Bpm, actual.Bpm);
            Assert.Equal(expected.Duration, actual.Duration);
        }

        // the second content sorts before the first in every table, so the first one's IDs must follow
        private Content[] AddTwo(Database db)
        {
            Content z = Wav("zz", "Z.WAV", "Zulu", "Zed", "Same Album", "My Genre", 2001, 1280);
            Content a = Wav("aa", "A.WAV", "Alpha", "Abba", "Same Album", "Rock", 1999, -1);
            // AddContent returns the ID it assigned; writing it back to masterID lets Find,
            // EditContent and DeleteContent identify the content later.
            z.masterID = db.AddContent(z);
            a.masterID = db.AddContent(a);
            // IDs follow the order of adding: z gets 0 and a gets 1, although a sorts before z in
            // every table.
            Assert.Equal(new ushort[] { 0, 1 }, new[] { z.masterID, a.masterID });
            return new[] { z, a };
        }

        [Fact]
        public void ContentsComeBackFromTheSavedFile()
        {
            string file = Path.Combine(root, "DDJ_DTBS.ddb");
            Content[] added;
            using (Database db = new Database())
            {
                added = AddTwo(db);
                // The second Database below starts empty, so everything it returns comes from this
                // file alone.
                db.Save(file);
            }
            using (Database db = new Database())
            {
                db.Load(file);
                ContentsManager got = new ContentsManager();
                // GetContents fills the manager and returns how many contents it put in.
                Assert.Equal(2, db.GetContents(got));
                foreach (Content c in added)
                {
                    AssertSame(c, Find(got, c));
                }
            }
        }

        [Fact]
        public void EditedAndDeletedContentsKeepTheOthersIntact()
        {
            using (Database db = new Database())
            {
                Content[] added = AddTwo(db);
                Content z = added[0], a = added[1];

                z.Artist.SetString("Aaron");        // now sorts first among the artists
                z.MusicName.SetString("Beta");
                // EditContent returns the content's ID, and the ID stays the same even though the
                // new artist moves z to the front of the artist table.
                Assert.Equal(z.masterID, db.EditContent(z));
                ContentsManager got = new ContentsManager();
                Assert.Equal(2, db.GetContents(got));
                AssertSame(z, Find(got, z));
                AssertSame(a, Find(got, a));

                Assert.Equal(z.masterID, db.DeleteContent(z));
                Assert.Equal(1, db.GetContentsCnt());
                // The same manager is reused; after the delete only a is expected, at index 0.
                Assert.Equal(1, db.GetContents(got));
                AssertSame(a, got[0]);
                // The ID freed by the delete is the next one the database hands out, so z's 0
                // comes back.
                Assert.Equal(z.masterID, db.GetNextContentID());
            }
        }

        /// <summary>
        /// Collects everything written to a listener into one string so a test can search the Debug
        /// output of Load.
        /// </summary>
        private class Lines : TraceListener
        {
            public readonly StringBuilder Text = new StringBuilder();
            public override void Write(string message) { Text.Append(message); }
            public override void WriteLine(string message) { Text.AppendLine(message); }
        }

        private static string LoadLog(string file)
        {
            Lines lines = new Lines();
            // Debug.Listeners is shared by the whole process, so the listener is removed in
            // finally even when Load throws.
            Debug.Listeners.Add(lines);
            try
            {
                using (Database db = new Database())
                {
                    db.Load(file);
                }
            }
            finally
            {
                Debug.Listeners.Remove(lines);
            }
            return lines.Text.ToString();
        }

        // Database.Load compares the sum of the tables with the one saved at the end of the file
        [Fact]
        public void LoadTellsAWrongChecksum()
        {
            string file = Path.Combine(root, "DDJ_DTBS.ddb");
            using (Database db = new Database())
            {
                AddTwo(db);
                db.Save(file);
            }
            // A file saved untouched loads with the OK message, which gives the baseline for the
            // NG case below.
            Assert.Contains("Database::Load : OK", LoadLog(file));

            byte[] data = File.ReadAllBytes(file);
            byte[] title = Encoding.ASCII.GetBytes("Zulu");
            // Scans for the first place the four ASCII bytes of "Zulu" appear; the search relies
            // on the title being stored as those bytes.
            int at = 0;
            while (data[at] != title[0] || data[at + 1] != title[1] || data[at + 2] != title[2] || data[at + 3] != title[3]) at++;
            // Changing one byte of the title changes the sum of the tables but not the checksum
            // stored at the end, so Load logs NG.
            data[at] = (byte)'X';
            File.WriteAllBytes(file, data);
            Assert.Contains("Database::Load : NG", LoadLog(file));
        }

        [Fact]
        public void FullTablesRefuseNewValuesWithTheirMessage()
        {
            using (Database db = new Database())
            {
                // path table (5000): the content's own folder stays usable, a new folder is refused
                for (int i = 0; i < 4999; i++)
                {
                    DDJString.ByteString path = new DDJString.ByteString();
                    path.SetString("P" + i.ToString("D4"));
                    db.pathNameTable.Add(path);
                }
                // After the 4999 paths above, this content's folder fills the 5000th and last
                // slot, and its add still succeeds with ID 0.
                Content first = Wav("in", "ONE.WAV", "One", "X", "Y", "", -1, -1);
                Assert.Equal(0, db.AddContent(first));
                Assert.Equal(MSG_RENNORIO.NONE, db.GetErrorCode());
                // The second file is in the same folder, so it reuses that path entry and needs no
                // new slot.
                Assert.Equal(1, db.AddContent(Wav("in", "TWO.WAV", "Two", "X", "Y", "", -1, -1)));
                // The folder "out" would need a 5001st path, so the add is refused with 0xFFFE and
                // the error code becomes PT_ERROR.
                Assert.Equal(0xFFFE, db.AddContent(Wav("out", "THREE.WAV", "Three", "X", "Y", "", -1, -1)));
                Assert.Equal(MSG_RENNORIO.PT_ERROR, db.GetErrorCode());
                Assert.Equal(2, db.GetContentsCnt());

                // playlist table (1000)
                PlayListInfo list = null;
                // Runs 1001 times: the first 1000 lists get IDs and only the last add is refused
                // with 0xFFFF.
                for (int i = 0; i <= 1000; i++)
                {
                    list = new PlayListInfo();
                    list.fileName.SetString("LIST" + i.ToString("D4") + ".M3U");
                    list.category.SetString("Mine");
                    ushort id = db.AddPlayList(list);
                    Assert.True(i < 1000 ? id != 0xFFFF : id == 0xFFFF);
                }
                Assert.Equal(MSG_RENNORIO.PL_ERROR, db.GetErrorCode());
                // The error code maps to the user-facing text through DLG_RENNORIO.ReturnMSG.
                Assert.Equal("Playlist table's data reached limitation.", DLG_RENNORIO.ReturnMSG(db.GetErrorCode()));
            }
        }

        // a full table gives no ID (0xFFFF) to a new value and keeps the ones it holds
        [Fact]
        public void FullTablesGiveNoIDToANewValue()
        {
            // Built with room for one value, so the second add finds the table full.
            StrTable artists = new StrTable(1, 31);
            Assert.Equal(0, artists.AddEx(Content.GetBytes("Abba"), 3).id);
            Assert.Equal(0xFFFF, artists.AddEx(Content.GetBytes("Zed"), 4).id);

            CTTable categories = new CTTable(1);
            Assert.Equal(0, categories.Add(Content.GetBytes("Mine")).id);
            Assert.Equal(0xFFFF, categories.Add(Content.GetBytes("Yours")).id);
            // The refused add leaves the value already held in slot 0 unchanged.
            Assert.Equal("Mine", categories.Get(0).GetString());
        }

        // Clear leaves each table as a new one: empty slots that take values again
        [Fact]
        public void ClearedTablesTakeValuesAgain()
        {
            // Each table is built with room for two values and gets one before Clear.
            IntTable years = new IntTable(2);
            IDStrTable files = new IDStrTable(2, 68);
            MGTable genres = new MGTable(2);
            PNTable lists = new PNTable(2);
            MTTable master = new MTTable(2);
            years.Add(1999);
            files.Add(Content.GetBytes("Old Song.wav"), Content.GetBytes("OLDSON~1.WAV"), 0);
            genres.Add(Content.GetBytes("Rock"), 1);
            lists.Add(Content.GetBytes("OLD.M3U"), new ID(), 0);
            master.Add(new ContentID(), 1000, 0);

            years.Clear();
            files.Clear();
            genres.Clear();
            lists.Clear();
            master.Clear();

            Assert.Equal(0, years.Add(2001).id);
            Assert.Equal(0, files.AddEx(Content.GetBytes("New Song.wav"), Content.GetBytes("NEWSON~1.WAV"), 1).id);
            Assert.Equal(0, genres.AddEx(Content.GetBytes("Jazz"), 1, 1).id);
            Assert.Equal(0, lists.Add(Content.GetBytes("NEW.M3U"), new ID(), 1).id);
            // The master table is not refilled: SearchInsPos gives 0, and its item count stays 0
            // after Clear.
            Assert.Equal(0, master.SearchInsPos());
            Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { years.GetItemCnt(), files.GetItemCnt(), genres.GetItemCnt(), lists.GetItemCnt(), master.GetItemCnt() });
        }
    }
}

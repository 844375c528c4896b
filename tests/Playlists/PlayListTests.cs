/*
 * Tests playlists end to end on temporary device folders. They cover saving and loading a .dpf
 * file with its byte layout, and exporting to a .tmp file. They also cover importing on another
 * device, where content is matched by folder and name rather than by masterID, and reordering with
 * MoveContent. IDs turns any list into its masterIDs in order, so lists can be compared as arrays.
 * Dispose removes the whole root after each test.
 */
using System;
using System.IO;
using System.Linq;
using DDJContents;
using DDJDatabase;
using GarvoNix;
using Xunit;

namespace RENNORIO.Tests.Playlists
{
    public class PlayListTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "playlists_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        /// <summary>
        /// Creates both subfolders that save, export and import write into; the test appends file
        /// names directly to plPath and tempPath.
        /// </summary>
        private string Device(string name)
        {
            string drive = Path.Combine(root, name);
            Directory.CreateDirectory(Path.Combine(drive, PlayList.plPath));
            Directory.CreateDirectory(Path.Combine(drive, PlayList.tempPath));
            return drive;
        }

        private static Content Track(string path, string name, ushort masterID)
        {
            Content c = new Content(path, name);
            c.masterID = masterID;
            return c;
        }

        /// <summary>
        /// The list is read back through a new ContentsManager, so each check covers GetContents as
        /// well as the order kept in the list.
        /// </summary>
        private static ushort[] IDs(PlayList list)
        {
            ContentsManager cm = new ContentsManager();
            list.GetContents(cm);
            return cm.ConvertAll(c => c.masterID).ToArray();
        }

        [Fact]
        public void SavedListLoadsAndCarriesToAnotherDeviceByPathDroppingMissingContent()
        {
            string devA = Device("A"), devB = Device("B");
            ContentsManager cmA = new ContentsManager();
            cmA.Add(Track("MUSIC", "ONE.MP3", 0));
            cmA.Add(Track("MUSIC/SUB", "TWO.WAV", 1));
            cmA.Add(Track("MUSIC", "THREE.MP3", 2));

            PlayList list = new PlayList(99);
            // The items are added out of masterID order, as 2, 0, 1, so that save and load can
            // show the order is kept.
            foreach (Content c in new[] { cmA[2], cmA[0], cmA[1] })
                list.AddContent(c);
            string dpfA = Path.Combine(devA, PlayList.plPath + "Mix.dpf");
            list.Save(dpfA, true);

            // big-endian: version 0x00090000, type 0, count 3, then the items starting with masterID 2
            byte[] bytes = File.ReadAllBytes(dpfA);
            Assert.Equal(new byte[] { 0, 9, 0, 0, 0, 0, 0, 0, 0, 0, 0, 3, 0, 2 }, bytes.Take(14));

            PlayList loaded = new PlayList(99);
            loaded.Load(dpfA);
            // Load restores the order the items were added in, not masterID order.
            Assert.Equal(new ushort[] { 2, 0, 1 }, IDs(loaded));

            PlayListInfo info = new PlayListInfo();
            info.fileName.SetString("Mix");
            info.category.SetString("House");
            // A fresh PlayList exports from the device and the info naming Mix and House, with
            // cmA; the Mix.tmp it writes is what device B receives.
            new PlayList(99).Export(devA, info, cmA);

            // device B holds ONE and THREE under other masterIDs, TWO is missing
            ContentsManager cmB = new ContentsManager();
            cmB.Add(Track("MUSIC", "THREE.MP3", 7));
            // A lower-case folder and name still match ONE.MP3, since the table below keeps two
            // items.
            cmB.Add(Track("music", "one.mp3", 5));
            File.Copy(Path.Combine(devA, PlayList.tempPath + "Mix.tmp"), Path.Combine(devB, PlayList.tempPath + "Mix.tmp"));

            using (BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(devB, PlayList.tempPath + "Mix.tmp"))))
            {
                // Skips the 60 bytes that the test treats as the header in front of the item
                // table.
                br.ReadBytes(8 + 52);
                PLTable table = new PLTable(99);
                // With TWO.WAV absent on B, Import returns false but keeps the two items it could
                // match.
                Assert.False(table.Import(br, cmB));
                Assert.Equal(2, table.GetCnt());
            }

            PlayListInfo infoB = new PlayListInfo();
            infoB.fileName.SetString("Mix");
            // The returned info carries the category read from the temp file, although infoB set
            // only the name.
            PlayListInfo result = new PlayList(99).Import(devB, infoB, cmB);
            Assert.Equal("House", result.category.GetString());

            PlayList onB = new PlayList(99);
            onB.Load(Path.Combine(devB, PlayList.plPath + "Mix.dpf"));
            // THREE.MP3 becomes 7 and ONE.MP3 becomes 5, while TWO.WAV is dropped, leaving two of
            // the three items.
            Assert.Equal(new ushort[] { 7, 5 }, IDs(onB));
        }

        [Fact]
        public void MoveContentReturnsWhereAnItemMovedDownLands()
        {
            PlayList list = new PlayList(99);
            for (ushort id = 0; id < 3; id++)
                list.AddContent(Track("MUSIC", "T" + id + ".MP3", id));

            // the first item moved before the third lands second
            Assert.Equal(1, list.MoveContent(2, 0));
            // MoveContent(2, 0) takes the item at index 0 to just before index 2. Removing it
            // first shifts the target down by one, which gives the returned 1 and the order 1, 0,
            // 2.
            Assert.Equal(new ushort[] { 1, 0, 2 }, IDs(list));
        }
    }
}

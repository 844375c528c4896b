/*
 * Tests FileManager on a small folder tree built in the constructor: files at several depths, a
 * dot file, a dot folder and a folder with the System attribute. The instance and static
 * enumerations, and file counting, are checked against that tree with and without a depth limit
 * and a pattern. Further tests cover the end event of an asynchronous search with nothing to find,
 * a tree of more than 65535 files, CopyAll and its log, and RestoreAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GarriZo;
using Xunit;

namespace RENNORIO.Tests.GarriZoTests
{
    public class FileManagerTests : IDisposable
    {
        private readonly string root;

        // root/a.mp3 root/b.txt root/.c.mp3 root/sub/d.mp3 root/sub/deep/e.mp3 root/.hide/f.mp3 root/sys/g.mp3
        public FileManagerTests()
        {
            root = Path.Combine(Path.GetTempPath(), "garrizo-" + Guid.NewGuid().ToString("N"));
            foreach (string f in new[] { "a.mp3", "b.txt", ".c.mp3", "sub/d.mp3", "sub/deep/e.mp3", ".hide/f.mp3", "sys/g.mp3" })
            {
                string p = Path.Combine(root, f);
                Directory.CreateDirectory(Path.GetDirectoryName(p));
                File.WriteAllText(p, f);
            }
            DirectoryInfo sys = new DirectoryInfo(Path.Combine(root, "sys"));
            // Marks "sys" as a system folder; SysMarked tells the tests whether the mark held, and
            // the expected results change with it.
            sys.Attributes |= FileAttributes.System;
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        // Mono does not keep FileAttributes.System: there "sys" is walked like any folder
        private bool SysMarked()
        {
            return FileManager.IsSystemDir(Path.Combine(root, "sys"));
        }

        [Fact]
        public void EnumerationKeepsToDepthLimitAndSkipsDotAndSystemFolders()
        {
            FileManager fm = new FileManager();
            // The limit is root's own depth + 1, so root and its direct subfolders are walked and
            // sub/deep is not.
            fm.dirDepthMax = (uint)FileManager.GetDirDepth(root) + 1u;
            fm.EnumFiles(root, "*.mp3");
            List<string> expected = new List<string> { Path.Combine(root, "a.mp3"), Path.Combine(root, "sub", "d.mp3") };
            // .c.mp3 and .hide/f.mp3 are skipped as dot entries, and b.txt does not match the
            // pattern.
            if (!SysMarked()) expected.Add(Path.Combine(root, "sys", "g.mp3"));
            expected.Sort();
            // Both lists are sorted because the walk does not fix the order of the files.
            fm.Sort();
            Assert.Equal(expected, fm);
            // folders walked: root, sub (+ sys); all of them hold a match
            Assert.Equal((uint)expected.Count, fm.GetFolderCountTotal());
            Assert.Equal(fm.GetFolderCountTotal(), fm.GetFolderCountFiles());

            // A null pattern takes every file, and depth 0 sets no limit, so deeper files and
            // non-MP3 files are included.
            string[] all = FileManager.EnumFiles(root, null, 0);
            Assert.Contains(Path.Combine(root, "sub", "deep", "e.mp3"), all);
            Assert.Contains(Path.Combine(root, "b.txt"), all);
        }

        [Fact]
        public void CountFollowsTheSameRules()
        {
            FileManager fm = new FileManager();
            uint sys = SysMarked() ? 0u : 1u;
            // With no limit and no pattern the count is a.mp3, b.txt, sub/d.mp3 and
            // sub/deep/e.mp3; dot entries are skipped, and g.mp3 is counted when sys is not
            // marked.
            Assert.Equal(4u + sys, fm.GetFilesCount(root, null));
            fm.getFilesDirDepthMax = (uint)FileManager.GetDirDepth(root) + 1u;
            // The depth limit drops sub/deep/e.mp3, so the count goes from 4 to 3.
            Assert.Equal(3u + sys, fm.GetFilesCount(root, null));

            // a pattern counts only the files it matches, in every folder
            File.WriteAllText(Path.Combine(root, "sub", "h.txt"), "h");
            fm.getFilesDirDepthMax = 0u;
            // Depth 0 takes the limit off again; *.mp3 counts a, d and e, and the new h.txt is not
            // counted.
            Assert.Equal(3u + sys, fm.GetFilesCount(root, "*.mp3"));
        }

        // a missing or empty root finds nothing, and the search ends with its end event
        [Fact]
        public void AsyncEnumerationOfAMissingOrEmptyRootEnds()
        {
            foreach (string start in new[] { Path.Combine(root, "none"), "" })
            {
                FileManager fm = new FileManager();
                int ended = 0;
                fm.enumEnd += (sender, e) => ended++;
                fm.EnumFilesAsync(start, null);
                // Waits up to 100 × 20 ms for enumEnd, and exactly one end event is expected.
                for (int i = 0; i < 100 && ended == 0; i++) Thread.Sleep(20);
                Assert.Equal(1, ended);
                Assert.False(fm.IsSearch());
                Assert.Empty(fm);
            }
        }

        // a tree of more than 65535 files: none lost
        [Fact]
        public void StaticEnumerationKeepsMoreThan65535Files()
        {
            string big = Path.Combine(root, "big");
            for (int d = 0; d < 257; d++)
            {
                Directory.CreateDirectory(Path.Combine(big, d.ToString()));
                for (int f = 0; f < 256; f++) File.WriteAllText(Path.Combine(big, d.ToString(), f + ".mp3"), "");
            }
            // 257 × 256 = 65792 files, 257 more than 65535, so the length matches only if no count
            // stops at 16 bits.
            Assert.Equal(257 * 256, FileManager.EnumFiles(big, "*.mp3", 0).Length);
        }

        [Fact]
        public void CopyAllCopiesIntoNewFolderAndRefusesAnExistingOne()
        {
            string dest = Path.Combine(root, "copy");
            string a = Path.Combine(root, "a.mp3");
            string d = Path.Combine(root, "sub", "d.mp3");
            string missing = Path.Combine(root, "none.mp3");
            FileManager fm = new FileManager();
            // The missing file shows that one failed copy is logged without making CopyAll return
            // false.
            fm.AddRange(new[] { a, d, missing });

            Assert.True(fm.CopyAll(dest));
            // Each file lands under dest at its path with the root part taken off, so the folder
            // layout is kept.
            Assert.Equal("a.mp3", File.ReadAllText(Path.Combine(dest, FileManager.GetFileWithOutPathRoot(a))));
            Assert.Equal("sub/d.mp3", File.ReadAllText(Path.Combine(dest, FileManager.GetFileWithOutPathRoot(d))));
            Assert.Equal(new[] { new KeyValuePair<string, FFResult>(missing, FFResult.FFR_COPY_FAILED) }, fm.ffLogList);

            // dest now exists, so the second call is refused; the log is replaced and holds a
            // single entry keyed by the folder name "copy".
            Assert.False(fm.CopyAll(dest));
            Assert.Equal(new[] { new KeyValuePair<string, FFResult>("copy", FFResult.FFR_CREATE_DIR_FAILED) }, fm.ffLogList);
            Assert.False(fm.CopyAll(""));
            Assert.Equal(FFResult.FFR_INVALID_PATH, fm.ffLogList[0].Value);
        }

        [Fact]
        public void RestoreCopiesThroughATempFolderThenMovesAndCleansUp()
        {
            string src = Path.Combine(root, "sub");
            string drv = Path.Combine(root, "drv");
            Directory.CreateDirectory(drv);
            FileManager fm = new FileManager();
            // RestoreAsync logs into ffLogList, so a fresh log is set before the call.
            fm.ffLogList = new FFLogList();
            fm.AddRange(FileManager.EnumFiles(src, "*.mp3", 0));
            // The source ends with a separator, and files keep their paths relative to it:
            // sub/deep/e.mp3 lands at drv/deep/e.mp3.
            Assert.True(fm.RestoreAsync(src + Path.DirectorySeparatorChar, drv));
            // Waits up to 500 × 20 ms, until the restore has ended and the temp folder "dr" is
            // gone as well.
            for (int i = 0; i < 500 && (fm.IsRestore() || Directory.Exists(Path.Combine(drv, "dr"))); i++) Thread.Sleep(20); // the end event cleans up after IsRestore() turns false

            Assert.False(fm.IsRestore());
            Assert.True(fm.IsRestoreMove());
            Assert.Equal("sub/d.mp3", File.ReadAllText(Path.Combine(drv, "d.mp3")));
            Assert.Equal("sub/deep/e.mp3", File.ReadAllText(Path.Combine(drv, "deep", "e.mp3")));
            string[] left = Array.ConvertAll(Directory.GetFileSystemEntries(drv), Path.GetFileName);
            Array.Sort(left, StringComparer.Ordinal);
            // An ordinal sort puts the names in a fixed order, so the list holds only the moved
            // file and folder.
            Assert.Equal(new[] { "d.mp3", "deep" }, left); // temp folder "dr" removed
        }
    }
}

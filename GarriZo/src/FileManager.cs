/*
 * Keeps a list of full file paths, fills it by walking a directory tree, and then copies, deletes,
 * sizes or restores the listed files. Every walk recurses into subdirectories but skips names
 * starting with a dot, directories with the System attribute and paths that fail the IsBELVELIO
 * length checks; a depth limit of zero means no limit. Each Async method stores its arguments in
 * fields, sets a start flag and starts a thread whose DoWork method reads those fields, clears the
 * flag and raises an end event. Callers poll the Is methods and stop work through Cancel methods,
 * which set flags checked between directories or files. A restore chains three steps: RestoreAsync
 * copies the list into a new temporary folder on the target, the copy-end handler starts a thread
 * that moves the files into place, and the restore-end handler deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BrameVo;

namespace GarriZo
{
	public partial class FileManager : List<string>, IDisposable
	{
		/// <summary>
		/// Depth limit for the instance enumeration walks, compared with GetDirDepth: a directory's
		/// subdirectories are searched only while its depth is below this value, and 0 searches
		/// without limit. With 2, files in C:\ (depth 1) and C:\a (depth 2) are listed, but C:\a\b
		/// is never opened.
		/// </summary>
		public uint dirDepthMax;

		/// <summary>
		/// Raised by EnumFilesDoWork on the worker thread; the constructor attaches
		/// CheckEnumEndEvent. These are public delegate fields, not events, so outside code must
		/// add handlers with +=; assigning with = drops the handlers attached here.
		/// </summary>
		public EventHandler enumEnd;

		/// <summary>
		/// Raised by CopyDoWork when the copy thread ends; the attached CheckCopyAllEndEvent is
		/// what carries a restore on to its move step.
		/// </summary>
		public EventHandler copyEnd;

		/// <summary>
		/// Raised by RestoreDoWork after the move step; the attached CheckRestoreEndEvent deletes
		/// the temporary folder.
		/// </summary>
		public EventHandler restoreEnd;

		/// <summary>
		/// Raised by GetFilesCountDoWork, also after a failure; no handler is attached in this
		/// class.
		/// </summary>
		public EventHandler getFileCountEnd;

		/// <summary>
		/// Passed to File.Copy: while false, a file that already exists at the destination makes
		/// Copy fail and record FFR_COPY_FAILED for that entry.
		/// </summary>
		public bool copyOverwrite;

		/// <summary>
		/// Per-run result log: CopyAll, CopyAllAsync and RestoreAsync each replace it with a new
		/// FFLogList, and Copy and Move add one entry for every file that fails. A restore that
		/// reaches its copy step therefore keeps only the entries from that copy and the later
		/// move.
		/// </summary>
		public FFLogList ffLogList;

		/// <summary>
		/// Depth limit for the count walks, with the same meaning as dirDepthMax, checked as "stop
		/// when the depth is at or above this value".
		/// </summary>
		public uint getFilesDirDepthMax;

		private bool enumFilesStart;

		/// <summary>
		/// Set by CancelEnumFiles and reset when every enumeration starts; each recursive
		/// EnumFilesFunc call checks it on entry, so a cancel takes effect at the next directory.
		/// </summary>
		private bool enumFilesCancel;

		/// <summary>
		/// Root and pattern string handed from EnumFilesAsync to the worker thread.
		/// </summary>
		private string enumFilesRoot;

		private string enumFilesSearch;

		private bool copyAllStart;

		/// <summary>
		/// Checked once per file in Copy; CancelRestore sets it as well.
		/// </summary>
		private bool copyAllCancel;

		/// <summary>
		/// Destination folder that CopyDoWork passes to Copy.
		/// </summary>
		private string newPath;

		/// <summary>
		/// Must be true before the copy thread ends, so that CheckCopyAllEndEvent goes on to the
		/// move step instead of stopping.
		/// </summary>
		private bool restoreStart;

		private bool restoreCancel;

		/// <summary>
		/// Turns true once RestoreDoWork begins moving.
		/// </summary>
		private bool restoreMove;

		/// <summary>
		/// Prefix removed from each listed path when Move builds its destination.
		/// </summary>
		private string restorePath;

		/// <summary>
		/// Temporary folder on the target that holds the copied tree between the copy and move
		/// steps.
		/// </summary>
		private string tempPath;

		/// <summary>
		/// Target root that moved files are placed under.
		/// </summary>
		private string newDrv;

		private bool getFilesCountStart;

		private bool getFilesCountCancel;

		private string getFilesCountRoot;

		private string getFilesCountSearch;

		/// <summary>
		/// Result of the last count, read by GetFileCountResult.
		/// </summary>
		private uint filesCount;

		/// <summary>
		/// Directories visited, and directories that gave at least one file; only the pattern
		/// overload of the instance EnumFilesFunc updates them, and each enumeration start resets
		/// them.
		/// </summary>
		private uint folderCountTotal;

		private uint folderCountFiles;

		/// <summary>
		/// Attaches the internal end-event handlers; Dispose detaches them again through Cleanup.
		/// </summary>
		public FileManager()
		{
			this.dirDepthMax = 0u;
			this.copyOverwrite = false;
			this.getFilesDirDepthMax = 0u;
			this.AddEvent();
		}

		private void Cleanup()
		{
			this.RemoveEvent();
		}

		/// <summary>
		/// Adds to the list every file in rootPath and its allowed subdirectories whose name
		/// matches any pattern, and counts the directories visited. Thread.Sleep(1) yields the
		/// thread once per directory. A file matching two patterns is added once for each.
		/// </summary>
		private void EnumFilesFunc(string rootPath, string[] searchPatternList)
		{
			Thread.Sleep(1);
			if (!this.enumFilesCancel)
			{
				try
				{
					if (Directory.Exists(rootPath))
					{
						DirectoryInfo directoryInfo = new DirectoryInfo(rootPath);
						uint hasFiles = 0u;
						// Each pattern is trimmed, so "*.txt | *.doc" works; blank patterns are
						// skipped, so a pattern string of only "|" lists no files.
						for (int i = 0; i < searchPatternList.Length; i++)
						{
							string pattern = searchPatternList[i].Trim();
							if (pattern != null)
							{
								if (pattern != "")
								{
									// as Windows does, the pattern matches without regard to case (Mono on Linux matches with case)
									FileInfo[] files = Array.FindAll(directoryInfo.GetFiles(), f => Regex.IsMatch(f.Name, "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
									// files holds the names matched by the anchored regex built
									// above: for "*.txt", Regex.Escape gives \*\.txt and the
									// replacements turn it into ^.*\.txt$, while ? becomes any
									// single character.
									for (int j = 0; j < files.Length; j++)
									{
										FileInfo fileInfo = files[j];
										// A file is kept only if it passes IsBELVELIOPathLength
										// and its name has no leading dot; hasFiles stays 0 or 1,
										// so folderCountFiles counts directories, not files.
										if (FileManager.IsBELVELIOPathLength(fileInfo.FullName) && !fileInfo.Name.Substring(0, 1).Equals("."))
										{
											base.Add(fileInfo.FullName);
											hasFiles = 1u;
										}
									}
								}
							}
						}
						this.folderCountFiles += hasFiles;
						this.folderCountTotal += 1u;
						if (this.dirDepthMax == 0u || FileManager.GetDirDepth(rootPath) < this.dirDepthMax)
						{
							DirectoryInfo[] directories = directoryInfo.GetDirectories();
							for (int k = 0; k < directories.Length; k++)
							{
								DirectoryInfo subDir = directories[k];
								// Skips system directories, dot-named directories and directories
								// whose parent path is 238 characters or longer.
								if (!FileManager.IsSystemDir(subDir) && !subDir.Name.Substring(0, 1).Equals(".") && FileManager.IsBELVELIODirPathLength(subDir.FullName))
								{
									this.EnumFilesFunc(subDir.FullName, searchPatternList);
								}
							}
						}
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					// Only an access failure is caught; since every recursive call has its own
					// try, an unreadable subdirectory is logged and its siblings are still walked,
					// while other exceptions end the whole walk.
					string msg = "EnumFilesFunc\n 1";
					msg += ex.Message;
					ApplicationLog.Trace.WriteRawLine(msg);
				}
			}
		}

		/// <summary>
		/// Same walk without patterns: every file passing the length and dot checks is added, and
		/// the folder counters stay unchanged.
		/// </summary>
		private void EnumFilesFunc(string rootPath)
		{
			Thread.Sleep(1);
			if (!this.enumFilesCancel)
			{
				try
				{
					if (!Directory.Exists(rootPath))
					{
						return;
					}
					DirectoryInfo directoryInfo = new DirectoryInfo(rootPath);
					FileInfo[] files = directoryInfo.GetFiles();
					for (int i = 0; i < files.Length; i++)
					{
						FileInfo fileInfo = files[i];
						if (FileManager.IsBELVELIOPathLength(fileInfo.FullName) && !fileInfo.Name.Substring(0, 1).Equals("."))
						{
							base.Add(fileInfo.FullName);
						}
					}
					if (this.dirDepthMax == 0u || FileManager.GetDirDepth(rootPath) < this.dirDepthMax)
					{
						DirectoryInfo[] directories = directoryInfo.GetDirectories();
						for (int j = 0; j < directories.Length; j++)
						{
							DirectoryInfo subDir = directories[j];
							if (!FileManager.IsSystemDir(subDir) && !subDir.Name.Substring(0, 1).Equals(".") && FileManager.IsBELVELIODirPathLength(subDir.FullName))
							{
								this.EnumFilesFunc(subDir.FullName);
							}
						}
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					string text = "EnumFilesFunc 2\n";
					text += ex.Message;
					ApplicationLog.Trace.WriteRawLine(text);
				}
			}
		}

		/// <summary>
		/// Static walk returning a new array instead of filling this list. An empty pattern list
		/// takes every file; otherwise each trimmed pattern goes to Directory.GetFiles, so matching
		/// follows the platform's wildcard rules, not the regex of the instance walk. On an access
		/// failure the files gathered so far at this level are returned, so this method never
		/// returns null.
		/// </summary>
		public static string[] EnumFilesFunc(string rootPath, string[] searchPatternList, ushort maxDirectory)
		{
			string[] paths = null;
			Thread.Sleep(1);
			paths = new string[0];
			try
			{
				if (searchPatternList.Length == 0)
				{
					string[] files = Directory.GetFiles(rootPath);
					if (files != null)
					{
						for (int i = 0; i < files.Length; i++)
						{
							if (FileManager.IsBELVELIOPathLength(files[i]) && !Path.GetFileName(files[i]).Substring(0, 1).Equals("."))
							{
								// The array grows by one slot per accepted file, and Array.Copy
								// fills that last slot.
								Array.Resize<string>(ref paths, paths.Length + 1);
								Array.Copy(files, i, paths, paths.Length - 1, 1);
							}
						}
					}
				}
				for (int j = 0; j < searchPatternList.Length; j++)
				{
					string pattern = searchPatternList[j].Trim();
					if (pattern != null)
					{
						if (pattern != "")
						{
							string[] files = Directory.GetFiles(rootPath, pattern);
							if (files != null)
							{
								for (int k = 0; k < files.Length; k++)
								{
									if (FileManager.IsBELVELIOPathLength(files[k]) && !Path.GetFileName(files[k]).Substring(0, 1).Equals("."))
									{
										Array.Resize<string>(ref paths, paths.Length + 1);
										Array.Copy(files, k, paths, paths.Length - 1, 1);
									}
								}
							}
						}
					}
				}
				// maxDirectory works like dirDepthMax, with 0 meaning no limit.
				if (maxDirectory == 0 || FileManager.GetDirDepth(rootPath) < maxDirectory)
				{
					string[] subDirs = Directory.GetDirectories(rootPath);
					for (int l = 0; l < subDirs.Length; l++)
					{
						if (!FileManager.IsSystemDir(subDirs[l]))
						{
							if (!Path.GetFileName(subDirs[l]).Substring(0, 1).Equals("."))
							{
								if (FileManager.IsBELVELIODirPathLength(subDirs[l]))
								{
									string[] subPaths = FileManager.EnumFilesFunc(subDirs[l], searchPatternList, maxDirectory);
									if (subPaths != null)
									{
										// The subdirectory's results are appended after the files
										// already gathered.
										int count = paths.Length;
										Array.Resize<string>(ref paths, subPaths.Length + count);
										Array.Copy(subPaths, 0, paths, count, subPaths.Length);
									}
								}
							}
						}
					}
				}
				return paths;
			}
			catch (UnauthorizedAccessException ex)
			{
				string msg = "FileManager::EnumFilesFunc";
				msg += ex.Message;
				ApplicationLog.Trace.WriteRawLine(msg);
			}
			return paths;
		}

		/// <summary>
		/// Synchronous enumeration into this list. Results are appended to any entries already
		/// present, so Clear it first for a fresh list. A null or empty sPattern lists every file;
		/// otherwise sPattern is split on '|'. Any exception is logged and leaves the partial list,
		/// and enumFilesStart is cleared in finally either way.
		/// </summary>
		public void EnumFiles(string rootPath, string sPattern)
		{
			try
			{
				try
				{
					this.enumFilesStart = true;
					this.enumFilesCancel = false;
					this.folderCountTotal = 0u;
					this.folderCountFiles = 0u;
					if (sPattern == null)
					{
						this.EnumFilesFunc(rootPath);
					}
					else
					{
						if (sPattern == "")
						{
							this.EnumFilesFunc(rootPath);
						}
						else
						{
							string[] patterns = sPattern.Split(new char[]
							{
								'|'
							});
							if (patterns.Length != 0)
							{
								this.EnumFilesFunc(rootPath, patterns);
							}
							else
							{
								this.EnumFilesFunc(rootPath);
							}
						}
					}
				}
				catch (Exception e)
				{
					global::ExceptionTrace.WriteFileManagerError(e, "GarriZo.dll" + " [FileManager::EnumFiles]");
				}
			}
			finally
			{
				this.enumFilesStart = false;
			}
		}

		/// <summary>
		/// Static form that never touches an instance list; a null or empty sPattern means all
		/// files. It returns null only when an exception other than an access failure escapes the
		/// walk.
		/// </summary>
		public static string[] EnumFiles(string rootPath, string sPattern, ushort maxDirectory)
		{
			try
			{
				if (sPattern == null)
				{
					return FileManager.EnumFilesFunc(rootPath, new string[0], maxDirectory);
				}
				if (sPattern == "")
				{
					return FileManager.EnumFilesFunc(rootPath, new string[0], maxDirectory);
				}
				return FileManager.EnumFilesFunc(rootPath, sPattern.Split(new char[]
				{
					'|'
				}), maxDirectory);
			}
			catch (Exception e)
			{
				global::ExceptionTrace.WriteFileManagerError(e, "GarriZo.dll" + " [FileManager::EnumFiles]");
			}
			return null;
		}

		/// <summary>
		/// Counts path levels, with the drive root as depth 1: for C:\a\b the loop climbs C:\a\b,
		/// C:\a, C:\ and returns 3. A path that is not an existing directory, such as a file, is
		/// measured from its parent, so C:\a\f.txt gives 2. A trailing separator adds a level,
		/// since GetDirectoryName of C:\a\ is C:\a. On an access failure ushort.MaxValue is
		/// returned, which stops descent under any nonzero limit.
		/// </summary>
		public static ushort GetDirDepth(string path)
		{
			try
			{
				ushort depth = 1;
				DirectoryInfo directoryInfo = new DirectoryInfo(path);
				string dir = (!directoryInfo.Exists) ? Path.GetDirectoryName(path) : path;
				while (dir != directoryInfo.Root.ToString())
				{
					dir = Path.GetDirectoryName(dir);
					depth += 1;
				}
				return depth;
			}
			catch (UnauthorizedAccessException ex)
			{
				string msg = "GetDirDepth\n";
				msg = msg + path + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(msg);
			}
			return ushort.MaxValue;
		}

		public static bool IsSystemDir(DirectoryInfo dirInfo)
		{
			try
			{
				// A drive root is never counted as a system directory, so GetFilesCount can start
				// at one; an access failure counts as not system.
				return dirInfo.FullName != dirInfo.Root.FullName && (dirInfo.Attributes & FileAttributes.System) == FileAttributes.System;
			}
			catch (UnauthorizedAccessException ex)
			{
				string text = "IsSystemDir 2\n";
				text = text + dirInfo.FullName + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
			return false;
		}

		/// <summary>
		/// Same test built from a path string, used by the static walk, GetFilesCount and the count
		/// walks.
		/// </summary>
		public static bool IsSystemDir(string path)
		{
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(path);
				if (directoryInfo.FullName == directoryInfo.Root.FullName)
				{
					return false;
				}
				return (directoryInfo.Attributes & FileAttributes.System) == FileAttributes.System;
			}
			catch (UnauthorizedAccessException ex)
			{
				string text = "IsSystemDir 1\n";
				text = text + path + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
			return false;
		}

		// the root of a path: the drive holding it (on Linux its mount point, not "/"), as DirectoryInfo.Root is on Windows
		public static string GetDriveRoot(string path)
		{
			// Starts from Path.GetPathRoot, then takes the longest drive name, ending in a
			// separator, that prefixes the path plus a separator, compared without case. For
			// /media/usb/a.txt with drives / and /media/usb this gives /media/usb/, while C:\a.txt
			// stays C:\. When the path is the drive itself without its separator, such as
			// /media/usb, the path is returned as it is.
			string root = Path.GetPathRoot(path);
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				string name = drive.Name.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				if (name.Length > root.Length && (path + Path.DirectorySeparatorChar).StartsWith(name, StringComparison.OrdinalIgnoreCase))
				{
					root = (path.Length < name.Length) ? path : name;
				}
			}
			return root;
		}

		/// <summary>
		/// Strips the drive root from a directory path, after replacing a path that is not an
		/// existing directory by its parent: C:\a\b\f.txt gives a\b. A relative path with no root
		/// comes back unchanged, and an access failure gives "".
		/// </summary>
		public static string GetDirectoryWithOutPathRoot(string path)
		{
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(path);
				string dir = (!directoryInfo.Exists) ? Path.GetDirectoryName(path) : path;
				string root = GetDriveRoot(dir);
				return (root == "") ? dir : dir.Substring(root.Length, dir.Length - root.Length);
			}
			catch (UnauthorizedAccessException ex)
			{
				string msg = "GetDirectoryWithOutPathRoot\n";
				msg = msg + path + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(msg);
			}
			return "";
		}

		/// <summary>
		/// Returns the path minus its drive root, so C:\docs\f.txt gives docs\f.txt; Copy and Move
		/// combine this relative part with another folder to rebuild the source tree there. An
		/// existing directory gives "".
		/// </summary>
		public static string GetFileWithOutPathRoot(string path)
		{
			try
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(path);
				if (directoryInfo.Exists)
				{
					return "";
				}
				string root = GetDriveRoot(path);
				return (root == "") ? path : path.Substring(root.Length, path.Length - root.Length);
			}
			catch (UnauthorizedAccessException ex)
			{
				string msg = "GetFileWithOutPathRoot\n";
				msg = msg + path + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(msg);
			}
			return "";
		}

		/// <summary>
		/// Three limits on a file path: its directory without the drive root at most 238
		/// characters, its name at most 255, and the whole path at most 249. Under C:\ a
		/// 246-character name passes (3 + 246 = 249) and a 247-character one fails.
		/// </summary>
		public static bool IsBELVELIOPathLength(string path)
		{
			try
			{
				int dirLength = FileManager.GetDirectoryWithOutPathRoot(Path.GetDirectoryName(path)).ToCharArray().Length;
				int nameLength = Path.GetFileName(path).ToCharArray().Length;
				int pathLength = path.ToCharArray().Length;
				return dirLength <= 238 && nameLength <= 255 && pathLength <= 249;
			}
			catch (UnauthorizedAccessException ex)
			{
				string text = "IsBELVELIOPathLength\n";
				text = text + path + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
			return false;
		}

		/// <summary>
		/// Measures the parent of the given directory, root included, and accepts it under 238
		/// characters; the directory's own name is not counted, and its files face the file limits
		/// separately.
		/// </summary>
		public static bool IsBELVELIODirPathLength(string path)
		{
			try
			{
				return Path.GetDirectoryName(path).ToCharArray().Length < 238;
			}
			catch (UnauthorizedAccessException ex)
			{
				string text = "IsBELVELIODirPathLength\n";
				text = text + path + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
			return false;
		}

		public static long GetDirFreeSpace(string path)
		{
			try
			{
				// A directory that does not exist gives 0, so RestoreAsync then reports no free
				// space for any list with a nonzero total size.
				return (!Directory.Exists(path)) ? 0L : new DriveInfo(Directory.GetDirectoryRoot(path)).TotalFreeSpace;
			}
			catch (UnauthorizedAccessException ex)
			{
				string text = "GetDirFreeSpace\n";
				text = text + path + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
			return 0L;
		}

		/// <summary>
		/// Clears read-only on the directory and every file below it, recursively, so a recursive
		/// Directory.Delete can remove them. Attributes are replaced by Normal, so the other flags
		/// on those items go too. An access failure stops only the directory where it happens.
		/// </summary>
		public static void RemoveReadonlyAttribute(DirectoryInfo infoDir)
		{
			try
			{
				if ((infoDir.Attributes & FileAttributes.ReadOnly) != 0)
				{
					infoDir.Attributes = FileAttributes.Normal;
				}
				FileInfo[] files = infoDir.GetFiles();
				for (int i = 0; i < files.Length; i++)
				{
					FileInfo fileInfo = files[i];
					if ((fileInfo.Attributes & FileAttributes.ReadOnly) != 0)
					{
						fileInfo.Attributes = FileAttributes.Normal;
					}
				}
				DirectoryInfo[] directories = infoDir.GetDirectories();
				for (int j = 0; j < directories.Length; j++)
				{
					FileManager.RemoveReadonlyAttribute(directories[j]);
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				string text = "RemoveReadonlyAttribute\n";
				text = text + infoDir.FullName + "\n" + ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
		}

		/// <summary>
		/// Fields and flags are set before Start, so IsSearch is already true when this returns; as
		/// with EnumFiles, the list is not cleared first.
		/// </summary>
		public void EnumFilesAsync(string rootPath, string sPattern)
		{
			try
			{
				Thread thread = new Thread(new ParameterizedThreadStart(this.EnumFilesDoWork));
				this.enumFilesStart = true;
				this.enumFilesCancel = false;
				this.enumFilesRoot = rootPath;
				this.enumFilesSearch = sPattern;
				this.folderCountTotal = 0u;
				this.folderCountFiles = 0u;
				thread.Start();
			}
			catch (Exception e)
			{
				global::ExceptionTrace.WriteFileManagerError(e, "GarriZo.dll" + " [FileManager::EnumFiles]");
			}
		}

		/// <summary>
		/// Returns null, not an empty array, when the list is empty.
		/// </summary>
		public string[] GetArrayList()
		{
			if (base.Count == 0)
			{
				return null;
			}
			string[] array = new string[base.Count];
			int i = 0;
			if (0 < array.Length)
			{
				do
				{
					array[i] = base[i];
					i++;
				}
				while (i < array.Length);
			}
			return array;
		}

		public string[] GetFileNameArrayList()
		{
			if (base.Count == 0)
			{
				return null;
			}
			string[] array = new string[base.Count];
			int i = 0;
			if (0 < array.Length)
			{
				do
				{
					array[i] = Path.GetFileName(base[i]);
					i++;
				}
				while (i < array.Length);
			}
			return array;
		}

		/// <summary>
		/// Appends in order and ignores a null argument, where the inherited List.AddRange would
		/// throw.
		/// </summary>
		public void AddRange(List<string> items)
		{
			if (items != null)
			{
				int i = 0;
				if (0 < items.Count)
				{
					do
					{
						base.Add(items[i]);
						i++;
					}
					while (i < items.Count);
				}
			}
		}

		public void AddRange(string[] items)
		{
			if (items != null)
			{
				int i = 0;
				if (0 < items.Length)
				{
					do
					{
						base.Add(items[i]);
						i++;
					}
					while (i < items.Length);
				}
			}
		}

		/// <summary>
		/// Drops the entry when its file is gone after File.Delete or was missing already; an index
		/// at or past Count does nothing. Removal is by value, so with duplicate paths the first
		/// equal entry goes. Only access failures are caught; other errors, such as a file in use,
		/// reach the caller.
		/// </summary>
		public void DeleteFile(int index)
		{
			if (index < base.Count)
			{
				try
				{
					if (!File.Exists(base[index]))
					{
						base.Remove(base[index]);
					}
					else
					{
						File.Delete(base[index]);
						if (!File.Exists(base[index]))
						{
							base.Remove(base[index]);
						}
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					string text = "DeleteFile\n";
					text = text + base[index] + "\n" + ex.Message;
					ApplicationLog.Trace.WriteRawLine(text);
				}
			}
		}

		/// <summary>
		/// Rebuilds the list from the files still present after File.Delete and returns true when
		/// none remain, which includes an empty list. An entry whose deletion throws an access
		/// failure is logged and not kept.
		/// </summary>
		public bool DeleteFileAll()
		{
			List<string> notDeleted = new List<string>();
			int i = 0;
			while (i < base.Count)
			{
				try
				{
					if (File.Exists(base[i]))
					{
						File.Delete(base[i]);
						if (File.Exists(base[i]))
						{
							notDeleted.Add(base[i]);
						}
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					string text = "DeleteFileAll\n";
					text = text + base[i] + "\n" + ex.Message;
					ApplicationLog.Trace.WriteRawLine(text);
				}
				i++;
			}
			base.Clear();
			int j = 0;
			if (0 < notDeleted.Count)
			{
				do
				{
					base.Add(notDeleted[j]);
					j++;
				}
				while (j < notDeleted.Count);
			}
			return base.Count <= 0;
		}

		public void CancelEnumFiles()
		{
			// The walk stops at its next directory, and the async worker then clears the list;
			// since EnumFiles and EnumFilesAsync reset the flag, a cancel before a start has no
			// effect.
			this.enumFilesCancel = true;
		}

		public bool IsSearch()
		{
			return this.enumFilesStart;
		}

		public bool IsCancel()
		{
			return this.enumFilesCancel;
		}

		/// <summary>
		/// Copies every listed file into newDir, rebuilding each file's path below its drive root.
		/// newDir must not exist yet: an existing one is logged as FFR_CREATE_DIR_FAILED and
		/// nothing is copied. Returns true once the loop ends even if files failed; those failures
		/// appear only in ffLogList.
		/// </summary>
		public bool CopyAll(string newDir)
		{
			bool result;
			try
			{
				this.ffLogList = new FFLogList();
				if (newDir == "")
				{
					this.ffLogList.AddResult("copy", FFResult.FFR_INVALID_PATH);
					result = false;
				}
				else
				{
					if (Directory.Exists(newDir))
					{
						this.ffLogList.AddResult("copy", FFResult.FFR_CREATE_DIR_FAILED);
						result = false;
					}
					else
					{
						this.copyAllStart = true;
						this.copyAllCancel = false;
						for (int i = 0; i < base.Count; i++)
						{
							this.Copy(newDir, i);
						}
						result = true;
					}
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				this.ffLogList.AddResult("copy", FFResult.FFR_ACCESS_EXCEPTION);
				string msg = "CopyAll\n" + ex.Message;
				global::ExceptionTrace.WriteAccessDenied(ex, msg);
				result = false;
			}
			finally
			{
				this.copyAllStart = false;
			}
			return result;
		}

		/// <summary>
		/// Same checks as CopyAll, then copies on a new thread; true means only that the thread
		/// started, and the outcome arrives through copyEnd and ffLogList.
		/// </summary>
		public bool CopyAllAsync(string newDir)
		{
			bool result;
			try
			{
				this.ffLogList = new FFLogList();
				if (newDir == "")
				{
					this.ffLogList.AddResult("copy", FFResult.FFR_INVALID_PATH);
					result = false;
				}
				else
				{
					if (Directory.Exists(newDir))
					{
						this.ffLogList.AddResult("copy", FFResult.FFR_CREATE_DIR_FAILED);
						result = false;
					}
					else
					{
						Thread thread = new Thread(new ParameterizedThreadStart(this.CopyDoWork));
						this.copyAllCancel = false;
						this.copyAllStart = true;
						this.newPath = newDir;
						thread.Start();
						result = true;
					}
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				this.ffLogList.AddResult("copy", FFResult.FFR_ACCESS_EXCEPTION);
				string text = "CopyAllAsync\n";
				text += ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
				result = false;
			}
			return result;
		}

		public bool IsCopyAll()
		{
			return this.copyAllStart;
		}

		public bool IsCopyAllCancel()
		{
			return this.copyAllCancel;
		}

		public void CancelCopyAll()
		{
			this.copyAllCancel = true;
		}

		/// <summary>
		/// Skips missing files; the ulong total is cast to long on return.
		/// </summary>
		public long CalcAllFileSize()
		{
			ulong total = 0uL;
			for (int i = 0; i < base.Count; i++)
			{
				try
				{
					if (File.Exists(base[i]))
					{
						FileInfo fileInfo = new FileInfo(base[i]);
						total += (ulong)fileInfo.Length;
					}
				}
				catch (UnauthorizedAccessException)
				{
					string msg = "FileName : " + base[i] + "\n";
					ApplicationLog.Trace.WriteRawLine(msg);
				}
			}
			return (long)total;
		}

		/// <summary>
		/// Restores the list onto drvLetter through a temporary folder, after requiring free space
		/// of at least GetTotalFileSize. The flags and paths are stored before CopyAllAsync, so the
		/// copy-end handler finds restoreStart set and starts the move.
		/// </summary>
		public bool RestoreAsync(string restoreRoot, string drvLetter)
		{
			bool result = false;
			try
			{
				this.ffLogList = new FFLogList();
				if (drvLetter == null)
				{
					this.ffLogList.AddResult("restore", FFResult.FFR_INVALID_PATH);
					result = false;
				}
				else
				{
					if (drvLetter == "")
					{
						this.ffLogList.AddResult("restore", FFResult.FFR_INVALID_PATH);
						result = false;
					}
					else
					{
						if (FileManager.GetDirFreeSpace(drvLetter) < this.GetTotalFileSize())
						{
							this.ffLogList.AddResult("restore", FFResult.FFR_NO_FREE_SPACE);
							result = false;
						}
						else
						{
							int serialNo = 0;
							this.tempPath = Path.Combine(drvLetter, "dr");
							while (Directory.Exists(this.tempPath))
							{
								if (serialNo > 999)
								{
									this.ffLogList.AddResult("restore", FFResult.FFR_CREATE_DIR_FAILED);
									return false;
								}
								// The first free name wins: with dr taken, serialNo 0 yields dr0;
								// after dr999 is tried serialNo is 1000, so if that name exists
								// too, all 1001 names are taken and the restore fails.
								this.tempPath = Path.Combine(drvLetter, "dr" + serialNo.ToString());
								serialNo++;
							}
							this.restoreCancel = false;
							this.restoreStart = true;
							this.restoreMove = false;
							this.newDrv = drvLetter;
							this.restorePath = restoreRoot;
							result = this.CopyAllAsync(this.tempPath);
						}
					}
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				this.ffLogList.AddResult("restore", FFResult.FFR_ACCESS_EXCEPTION);
				string text = "RestoreAsync\n";
				text += ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
			return result;
		}

		public bool IsRestore()
		{
			return this.restoreStart;
		}

		public bool IsRestoreMove()
		{
			return this.restoreMove;
		}

		public bool IsRestoreCancel()
		{
			return this.restoreCancel;
		}

		public void CancelRestore()
		{
			// Setting both flags also stops the running copy at its next file; the copy-end
			// handler then sees the cancel and deletes the temporary folder instead of moving.
			this.restoreCancel = true;
			this.copyAllCancel = true;
		}

		public long GetTotalFileSize()
		{
			long total = 0L;
			for (int i = 0; i < base.Count; i++)
			{
				try
				{
					FileInfo fileInfo = new FileInfo(base[i]);
					if (fileInfo.Exists)
					{
						total += fileInfo.Length;
					}
				}
				catch (UnauthorizedAccessException)
				{
					string msg = "GarriZo.dll" + " [FileManager::GetTotalSize]";
					ApplicationLog.Trace.WriteRawLine(msg);
				}
			}
			return total;
		}

		/// <summary>
		/// Counts matching files without adding them to the list, using getFilesDirDepthMax. The
		/// root is skipped when it is a system directory or when the whole path string begins with
		/// a dot, so a relative root such as .\data gives 0. getFilesCountCancel is not reset here,
		/// so after CancelGetFilesCount this returns 0 until GetFilesCountAsync runs. An exception
		/// is logged and leaves the result at 0.
		/// </summary>
		public uint GetFilesCount(string rootPath, string sPattern)
		{
			this.getFilesCountStart = true;
			this.filesCount = 0u;
			this.getFilesCountRoot = rootPath;
			this.getFilesCountSearch = sPattern;
			try
			{
				if (!FileManager.IsSystemDir(this.getFilesCountRoot) && !this.getFilesCountRoot.Substring(0, 1).Equals("."))
				{
					if (this.getFilesCountSearch == null)
					{
						this.filesCount = this.GetFilesCountFunc(this.getFilesCountRoot);
					}
					else
					{
						if (this.getFilesCountSearch == "")
						{
							this.filesCount = this.GetFilesCountFunc(this.getFilesCountRoot);
						}
						else
						{
							string[] patterns = this.getFilesCountSearch.Split(new char[]
							{
								'|'
							});
							if (patterns.Length != 0)
							{
								this.filesCount = this.GetFilesCountFunc(this.getFilesCountRoot, patterns);
							}
							else
							{
								this.filesCount = this.GetFilesCountFunc(this.getFilesCountRoot);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				global::ExceptionTrace.WriteFileManagerError(e, "GarriZo.dll" + " [FileManager::GetFilesCount]");
			}
			finally
			{
				this.getFilesCountStart = false;
			}
			return this.filesCount;
		}

		/// <summary>
		/// Fields are set before Start; read the result with GetFileCountResult once
		/// getFileCountEnd fires.
		/// </summary>
		public void GetFilesCountAsync(string rootPath, string sPattern)
		{
			try
			{
				Thread thread = new Thread(new ParameterizedThreadStart(this.GetFilesCountDoWork));
				this.filesCount = 0u;
				this.getFilesCountStart = true;
				this.getFilesCountCancel = false;
				this.getFilesCountRoot = rootPath;
				this.getFilesCountSearch = sPattern;
				thread.Start();
			}
			catch (Exception e)
			{
				global::ExceptionTrace.WriteFileManagerError(e, "GarriZo.dll" + " [FileManager::GetFilesCountAsync]");
			}
		}

		public bool IsGetFilesCount()
		{
			return this.getFilesCountStart;
		}

		public bool IsGetFilesCountCancel()
		{
			return this.getFilesCountCancel;
		}

		public void CancelGetFilesCount()
		{
			this.getFilesCountCancel = true;
		}

		public uint GetFileCountResult()
		{
			return this.filesCount;
		}

		/// <summary>
		/// Only a pattern enumeration fills these; a walk without patterns leaves both at 0.
		/// </summary>
		public uint GetFolderCountTotal()
		{
			return this.folderCountTotal;
		}

		public uint GetFolderCountFiles()
		{
			return this.folderCountFiles;
		}

		private void AddEvent()
		{
			this.enumEnd += new EventHandler(this.CheckEnumEndEvent);
			this.copyEnd += new EventHandler(this.CheckCopyAllEndEvent);
			this.restoreEnd += new EventHandler(this.CheckRestoreEndEvent);
		}

		private void RemoveEvent()
		{
			// Removing with a new delegate still detaches, because delegates compare equal by
			// target and method.
			this.enumEnd -= new EventHandler(this.CheckEnumEndEvent);
			this.copyEnd -= new EventHandler(this.CheckCopyAllEndEvent);
			this.restoreEnd -= new EventHandler(this.CheckRestoreEndEvent);
		}

		/// <summary>
		/// An empty root skips the walk but still raises enumEnd, and a cancel clears the partial
		/// list so a cancelled run ends empty. enumEnd runs on this worker thread, so a handler
		/// touching Windows Forms controls has to marshal to the UI thread.
		/// </summary>
		private void EnumFilesDoWork(object obj)
		{
			this.enumFilesStart = true;
			this.enumFilesCancel = false;
			if (!(this.enumFilesRoot == ""))
			{
				if (this.enumFilesSearch == null)
				{
					this.EnumFilesFunc(this.enumFilesRoot);
				}
				else
				{
					if (this.enumFilesSearch == "")
					{
						this.EnumFilesFunc(this.enumFilesRoot);
					}
					else
					{
						string[] patterns = this.enumFilesSearch.Split(new char[]
						{
							'|'
						});
						if (patterns.Length != 0)
						{
							this.EnumFilesFunc(this.enumFilesRoot, patterns);
						}
						else
						{
							this.EnumFilesFunc(this.enumFilesRoot);
						}
					}
				}
			}
			if (this.enumFilesCancel)
			{
				base.Clear();
			}
			this.enumFilesStart = false;
			if (this.enumEnd != null)
			{
				this.enumEnd(obj, new EventArgs());
			}
		}

		/// <summary>
		/// Attached first in the constructor, so it runs before handlers added later.
		/// </summary>
		private void CheckEnumEndEvent(object sender, EventArgs e)
		{
			if (this.IsCancel())
			{
				base.Clear();
			}
			this.enumFilesStart = false;
		}

		private void CopyDoWork(object obj)
		{
			this.copyAllStart = true;
			this.copyAllCancel = false;
			// The loop runs unless enumFilesRoot is the empty string; a null value, as before any
			// EnumFilesAsync call, still runs it.
			if (!(this.enumFilesRoot == ""))
			{
				for (int i = 0; i < base.Count; i++)
				{
					this.Copy(this.newPath, i);
				}
			}
			this.copyAllStart = false;
			if (this.copyEnd != null)
			{
				this.copyEnd(obj, new EventArgs());
			}
		}

		/// <summary>
		/// Copies one entry to newDir plus its path without drive root: C:\docs\f.txt with newDir
		/// E:\dr becomes E:\dr\docs\f.txt. Entries that are directories are skipped, and the cancel
		/// flag is checked once per file, so a file already being copied finishes.
		/// </summary>
		private void Copy(string newDir, int index)
		{
			Thread.Sleep(1);
			if (!this.copyAllCancel && index < base.Count)
			{
				try
				{
					if (!new DirectoryInfo(base[index]).Exists)
					{
						string destPath = Path.Combine(newDir, FileManager.GetFileWithOutPathRoot(base[index]));
						string directoryName = Path.GetDirectoryName(destPath);
						if (!Directory.Exists(directoryName))
						{
							string pathRoot = Path.GetPathRoot(destPath);
							if (pathRoot == "")
							{
								return;
							}
							// Missing folders are gathered from the innermost up to the path root,
							// then created from the outermost down: for E:\dr\docs\a the list is
							// E:\dr\docs\a, E:\dr\docs, E:\dr, and E:\dr is made first.
							List<string> list = new List<string>();
							while (directoryName != pathRoot && directoryName != "")
							{
								list.Add(directoryName);
								directoryName = Path.GetDirectoryName(directoryName);
							}
							int count = list.Count;
							while (count > 0)
							{
								int i = count - 1;
								if (!Directory.Exists(list[i]))
								{
									Directory.CreateDirectory(list[i]);
								}
								count = i;
							}
						}
						File.Copy(base[index], destPath, this.copyOverwrite);
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					// Each failure is logged and recorded as FFR_COPY_FAILED, and the caller's
					// loop moves on; derived exception types come before their base types because
					// C# rejects a base catch placed ahead of a derived one.
					this.FileAccessExceptionMSG(ex.ToString(), "GarriZo.dll" + "::Copy");
					this.ffLogList.AddResult(base[index], FFResult.FFR_COPY_FAILED);
				}
				catch (ArgumentNullException ex2)
				{
					this.FileAccessExceptionMSG(ex2.ToString(), "GarriZo.dll" + "::Copy");
					this.ffLogList.AddResult(base[index], FFResult.FFR_COPY_FAILED);
				}
				catch (ArgumentException ex3)
				{
					this.FileAccessExceptionMSG(ex3.ToString(), "GarriZo.dll" + "::Copy");
					this.ffLogList.AddResult(base[index], FFResult.FFR_COPY_FAILED);
				}
				catch (PathTooLongException ex4)
				{
					this.FileAccessExceptionMSG(ex4.ToString(), "GarriZo.dll" + "::Copy");
					this.ffLogList.AddResult(base[index], FFResult.FFR_COPY_FAILED);
				}
				catch (DirectoryNotFoundException ex5)
				{
					this.FileAccessExceptionMSG(ex5.ToString(), "GarriZo.dll" + "::Copy");
					this.ffLogList.AddResult(base[index], FFResult.FFR_COPY_FAILED);
				}
				catch (FileNotFoundException ex6)
				{
					this.FileAccessExceptionMSG(ex6.ToString(), "GarriZo.dll" + "::Copy");
					this.ffLogList.AddResult(base[index], FFResult.FFR_COPY_FAILED);
				}
				catch (IOException ex7)
				{
					this.FileAccessExceptionMSG(ex7.ToString(), "GarriZo.dll" + "::Copy");
					this.ffLogList.AddResult(base[index], FFResult.FFR_COPY_FAILED);
				}
				catch (NotSupportedException ex8)
				{
					this.FileAccessExceptionMSG(ex8.ToString(), "GarriZo.dll" + "::Copy");
					this.ffLogList.AddResult(base[index], FFResult.FFR_COPY_FAILED);
				}
			}
		}

		private void CheckCopyAllEndEvent(object sender, EventArgs e)
		{
			// Runs on the copy thread; outside a restore it only clears copyAllStart, while in a
			// restore it cleans up at once after a cancel or starts the move step on a new thread.
			this.copyAllStart = false;
			if (this.restoreStart)
			{
				if (this.IsRestoreCancel())
				{
					this.CheckRestoreEndEvent(sender, e);
				}
				else
				{
					new Thread(new ParameterizedThreadStart(this.RestoreDoWork)).Start(sender);
				}
			}
		}

		/// <summary>
		/// If a cancel came first, nothing is moved and restoreEnd is not raised; Move checks no
		/// cancel flag, so once the loop starts every entry is tried.
		/// </summary>
		private void RestoreDoWork(object obj)
		{
			this.restoreStart = true;
			if (!this.IsRestoreCancel())
			{
				this.restoreMove = true;
				int i = 0;
				if (0 < base.Count)
				{
					do
					{
						this.Move(this.tempPath, this.newDrv, i);
						i++;
					}
					while (i < base.Count);
				}
				this.restoreStart = false;
				if (this.restoreEnd != null)
				{
					this.restoreEnd(obj, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Source is the copy made by Copy, tempPath plus the entry without drive root; destination
		/// is newDrv plus the entry minus restorePath and leading separators. For
		/// C:\backup\docs\f.txt, restorePath C:\backup, newDrv D:\ and tempPath D:\dr, the file
		/// moves from D:\dr\backup\docs\f.txt to D:\docs\f.txt. Each entry must begin with
		/// restorePath for the cut to land correctly.
		/// </summary>
		private void Move(string oldDir, string newDir, int index)
		{
			string srcPath = null;
			Thread.Sleep(1);
			if (index < base.Count)
			{
				try
				{
					srcPath = Path.Combine(oldDir, FileManager.GetFileWithOutPathRoot(base[index]));
					string path = Path.Combine(newDir, base[index].Substring(this.restorePath.Length).TrimStart(new char[]
					{
						Path.DirectorySeparatorChar
					}));
					if (!new DirectoryInfo(srcPath).Exists)
					{
						string directoryName = Path.GetDirectoryName(path);
						if (!Directory.Exists(directoryName))
						{
							string pathRoot = Path.GetPathRoot(path);
							if (pathRoot == "")
							{
								return;
							}
							List<string> list = new List<string>();
							while (directoryName != pathRoot && directoryName != "")
							{
								list.Add(directoryName);
								directoryName = Path.GetDirectoryName(directoryName);
							}
							int count = list.Count;
							while (count > 0)
							{
								int i = count - 1;
								if (!Directory.Exists(list[i]))
								{
									Directory.CreateDirectory(list[i]);
								}
								count = i;
							}
						}
						// File.Move does not overwrite, so an existing destination file is deleted
						// first.
						if (File.Exists(path))
						{
							File.Delete(path);
						}
						File.Move(srcPath, path);
					}
				}
				catch (UnauthorizedAccessException ex)
				{
					// Failures, including a source missing because its copy failed, are recorded
					// as FFR_MOVE_FAILED under the source path.
					this.FileAccessExceptionMSG(ex.ToString(), "GarriZo.dll" + "::Move");
					this.ffLogList.AddResult(srcPath, FFResult.FFR_MOVE_FAILED);
				}
				catch (ArgumentNullException ex2)
				{
					this.FileAccessExceptionMSG(ex2.ToString(), "GarriZo.dll" + "::Move");
					this.ffLogList.AddResult(srcPath, FFResult.FFR_MOVE_FAILED);
				}
				catch (ArgumentException ex3)
				{
					this.FileAccessExceptionMSG(ex3.ToString(), "GarriZo.dll" + "::Move");
					this.ffLogList.AddResult(srcPath, FFResult.FFR_MOVE_FAILED);
				}
				catch (PathTooLongException ex4)
				{
					this.FileAccessExceptionMSG(ex4.ToString(), "GarriZo.dll" + "::Move");
					this.ffLogList.AddResult(srcPath, FFResult.FFR_MOVE_FAILED);
				}
				catch (DirectoryNotFoundException ex5)
				{
					this.FileAccessExceptionMSG(ex5.ToString(), "GarriZo.dll" + "::Move");
					this.ffLogList.AddResult(srcPath, FFResult.FFR_MOVE_FAILED);
				}
				catch (FileNotFoundException ex6)
				{
					this.FileAccessExceptionMSG(ex6.ToString(), "GarriZo.dll" + "::Move");
					this.ffLogList.AddResult(srcPath, FFResult.FFR_MOVE_FAILED);
				}
				catch (IOException ex7)
				{
					this.FileAccessExceptionMSG(ex7.ToString(), "GarriZo.dll" + "::Move");
					this.ffLogList.AddResult(srcPath, FFResult.FFR_MOVE_FAILED);
				}
				catch (NotSupportedException ex8)
				{
					this.FileAccessExceptionMSG(ex8.ToString(), "GarriZo.dll" + "::Move");
					this.ffLogList.AddResult(srcPath, FFResult.FFR_MOVE_FAILED);
				}
			}
		}

		private void CheckRestoreEndEvent(object sender, EventArgs e)
		{
			try
			{
				// Read-only is cleared first so the recursive delete can remove the temporary
				// folder together with anything that was not moved.
				if (Directory.Exists(this.tempPath))
				{
					FileManager.RemoveReadonlyAttribute(new DirectoryInfo(this.tempPath));
					Directory.Delete(this.tempPath, true);
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				string text = "CheckRestoreEndEvent\n";
				text += ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
			this.restoreStart = false;
		}

		/// <summary>
		/// getFileCountEnd is raised in finally, so it fires on this thread even after an
		/// exception, with the result left at 0.
		/// </summary>
		private void GetFilesCountDoWork(object obj)
		{
			this.filesCount = 0u;
			this.getFilesCountStart = true;
			this.getFilesCountCancel = false;
			try
			{
				if (!FileManager.IsSystemDir(this.getFilesCountRoot) && !this.getFilesCountRoot.Substring(0, 1).Equals("."))
				{
					if (this.getFilesCountSearch == null)
					{
						this.filesCount = this.GetFilesCountFunc(this.getFilesCountRoot);
					}
					else
					{
						if (this.getFilesCountSearch == "")
						{
							this.filesCount = this.GetFilesCountFunc(this.getFilesCountRoot);
						}
						else
						{
							string[] patterns = this.getFilesCountSearch.Split(new char[]
							{
								'|'
							});
							if (patterns.Length != 0)
							{
								this.filesCount = this.GetFilesCountFunc(this.getFilesCountRoot, patterns);
							}
							else
							{
								this.filesCount = this.GetFilesCountFunc(this.getFilesCountRoot);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				global::ExceptionTrace.WriteFileManagerError(e, "GarriZo.dll" + " [FileManager::GetFilesCountDoWork]");
			}
			finally
			{
				this.getFilesCountStart = false;
				if (this.getFileCountEnd != null)
				{
					this.getFileCountEnd(obj, new EventArgs());
				}
			}
		}

		/// <summary>
		/// A file counts only if its name has no leading dot and it passes IsBELVELIOPathLength; a
		/// file matching two patterns counts twice. After a cancel each later call returns 0, so
		/// the total stops growing; a missing root counts 0.
		/// </summary>
		private uint GetFilesCountFunc(string rootPath, string[] searchPatternList)
		{
			uint count = 0u;
			if (this.getFilesCountCancel)
			{
				return 0u;
			}
			try
			{
				if (!Directory.Exists(rootPath))
				{
					return 0u;
				}
				Thread.Sleep(1);
				DirectoryInfo directoryInfo = new DirectoryInfo(rootPath);
				for (int i = 0; i < searchPatternList.Length; i++)
				{
					string pattern = searchPatternList[i].Trim();
					if (pattern != null)
					{
						if (pattern != "")
						{
							FileInfo[] files = directoryInfo.GetFiles(pattern);
							for (int j = 0; j < files.Length; j++)
							{
								FileInfo fileInfo = files[j];
								if (!fileInfo.Name.Substring(0, 1).Equals("."))
								{
									count += (uint)(FileManager.IsBELVELIOPathLength(fileInfo.FullName) ? 1 : 0);
								}
							}
						}
					}
				}
				// With getFilesDirDepthMax 2, C:\ (depth 1) still descends and C:\a (depth 2) does
				// not.
				if (this.getFilesDirDepthMax != 0u && FileManager.GetDirDepth(rootPath) >= this.getFilesDirDepthMax)
				{
					return count;
				}
				DirectoryInfo[] directories = directoryInfo.GetDirectories();
				for (int l = 0; l < directories.Length; l++)
				{
					DirectoryInfo dirInfo = directories[l];
					if (!FileManager.IsSystemDir(dirInfo))
					{
						if (!dirInfo.Name.Substring(0, 1).Equals("."))
						{
							if (!FileManager.IsBELVELIODirPathLength(dirInfo.FullName))
							{
								continue;
							}
							count += this.GetFilesCountFunc(dirInfo.FullName, searchPatternList);
						}
					}
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				string msg = "GetFilesCountFunc 2\n";
				msg += ex.Message;
				ApplicationLog.Trace.WriteRawLine(msg);
			}
			return count;
		}

		/// <summary>
		/// No existence check: a missing root makes GetFiles throw an exception not caught here,
		/// which the caller logs, leaving the count at 0.
		/// </summary>
		private uint GetFilesCountFunc(string rootPath)
		{
			uint count = 0u;
			if (this.getFilesCountCancel)
			{
				return 0u;
			}
			try
			{
				Thread.Sleep(1);
				DirectoryInfo directoryInfo = new DirectoryInfo(rootPath);
				FileInfo[] files = directoryInfo.GetFiles();
				for (int i = 0; i < files.Length; i++)
				{
					FileInfo fileInfo = files[i];
					if (!fileInfo.Name.Substring(0, 1).Equals("."))
					{
						count += (uint)(FileManager.IsBELVELIOPathLength(fileInfo.FullName) ? 1 : 0);
					}
				}
				if (this.getFilesDirDepthMax != 0u && FileManager.GetDirDepth(rootPath) >= this.getFilesDirDepthMax)
				{
					return count;
				}
				DirectoryInfo[] directories = directoryInfo.GetDirectories();
				for (int j = 0; j < directories.Length; j++)
				{
					DirectoryInfo subDir = directories[j];
					if (!FileManager.IsSystemDir(subDir.FullName))
					{
						if (!subDir.Name.Substring(0, 1).Equals("."))
						{
							if (!FileManager.IsBELVELIODirPathLength(subDir.FullName))
							{
								continue;
							}
							count += this.GetFilesCountFunc(subDir.FullName);
						}
					}
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				string text = "GetFilesCountFunc 1\n";
				text += ex.Message;
				ApplicationLog.Trace.WriteRawLine(text);
			}
			return count;
		}

		private void FileAccessExceptionMSG(string msg, string title)
		{
			string str = title + "\n";
			str += msg;
			ApplicationLog.Trace.WriteRawLine(str);
		}

		/// <summary>
		/// Detaches only the internal handlers; threads already started keep running.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Cleanup();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

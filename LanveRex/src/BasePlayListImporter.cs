/*
 * Base for playlist readers: a subclass's Read fills filePathList with MusicFilePathInfo entries,
 * and the getters here look them up by index. Init has to run before Read, since it creates the
 * list and clears playListPath. Dispose empties the list and sets it to null, after which the
 * getters return null or 0 until Init runs again.
 */
using System;
using System.Collections.Generic;

namespace LanveRex
{
    /// <summary>
    /// 再生リストファイル読み込みクラスの基底クラス
    /// 読み込んだ曲のパスを保持します
    /// </summary>
    public abstract class BasePlayListImporter : IDisposable
    {
        #region フィールドなど
        /// <summary>読み込んだ曲のパスのリスト</summary>
        protected List<MusicFilePathInfo> filePathList;

        /// <summary>再生リストファイルのパス</summary>
        protected string playListPath;
        #endregion

        #region 公開メソッド
        /// <summary> 
        /// 読み込み前の初期化を行います。
        /// </summary> 
        /// <returns>true：成功 false：失敗</returns>
        public bool Init()
        {
            // A new empty list is made each time, so calling Init again drops earlier results.
            filePathList = new List<MusicFilePathInfo>();
            playListPath = null;
            return true;
        }

        /// <summary> 
        /// 再生リストファイルを読み込みます。
        /// </summary> 
        /// <param name="filePath">PlayListのファイルパス</param> 
        /// <returns>true：成功 false：失敗</returns>
        public abstract bool Read(string filePath);

        /// <summary> 
        /// Indexに対応するフルパスを取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetFilePath(int index)
        {
            // Out-of-range indexes, and calls made before Init or after Dispose, return null
            // rather than throwing.
            if (filePathList != null && index >= 0 && index < filePathList.Count)
            {
                // Example: dirPath C:\Music and fileName a.mp3 on Windows give C:\Music\a.mp3.
                return filePathList[index].dirPath + System.IO.Path.DirectorySeparatorChar + filePathList[index].fileName;
            }
            return null;
        }

        /// <summary> 
        /// Indexに対応するディレクトリパスを取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetDirectoryPath(int index)
        {
            if (filePathList != null && index >= 0 && index < filePathList.Count)
            {
                return filePathList[index].dirPath;
            }
            return null;
        }

        /// <summary> 
        /// Indexに対応するファイル名を取得します
        /// </summary>
        /// <param name="Index">インデックス</param>
        public string GetFileName(int index)
        {
            if (filePathList != null && index >= 0 && index < filePathList.Count)
            {
                return filePathList[index].fileName;
            }
            return null;
        }

        /// <summary>
        /// PlayListのパスを取得
        /// </summary>
        public string PlayListPath
        {
            get
            {
                return playListPath;
            }
        }

        /// <summary>
        /// 読み込んだ曲の総曲数を取得
        /// </summary>
        public int AllFileCount
        {
            get
            {
                return filePathList != null ? filePathList.Count : 0;
            }
        }

        /// <summary>
        /// 全ファイルのパスリストを取得
        /// </summary>
        public List<MusicFilePathInfo> AllFilePathList
        {
            get
            {
                // Returns the list itself, not a copy, so changes made by the caller show in every
                // getter; it is null before Init and after Dispose.
                return filePathList;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 使用中のすべてのリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            if (filePathList != null)
            {
                // Clearing before dropping the reference also empties the list for anyone who took
                // it from AllFilePathList.
                filePathList.Clear();
                filePathList = null;
            }
        }
        #endregion
    }
}

using System;

namespace LanveRex
{
    /// <summary>
    /// 再生リストから読み込んだ曲ファイル1件のパス情報
    /// </summary>
    public class MusicFilePathInfo
    {
        /// <summary>ディレクトリパス</summary>
        public string dirPath;

        /// <summary>ファイル名</summary>
        public string fileName;

        /// <summary>ファイルが存在するか</summary>
        public bool exist_Flg;
    }
}

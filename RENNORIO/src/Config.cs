/*
 * Keeps the program's settings in an XML file. ConfigParams holds the values as public fields, and
 * Config reads them with Load and writes them with Save through XmlSerializer. Config keeps the
 * result in configParams as an object, so callers cast it to the same type they pass to Load and
 * Save. Load leaves configParams set on every path, falling back to a fresh instance when the file
 * is missing or unreadable, so a later Save always has something to write.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace RENNORIO
{
    /*! \brief 設定値(終了時に保存し、起動時に読み込む)\n
     * 一覧の列幅、選択していたデバイスとプレイリスト、ウィンドウの位置とサイズ\n
     */
    public class ConfigParams
    {
        /*! \brief コンテンツ一覧の列幅*/
        public ushort AFCellTitleWidth = 200;
        public ushort AFCellArtistWidth = 150;
        public ushort AFCellAlbumWidth = 150;
        public ushort AFCellGenreWidth = 100;
        public ushort AFCellTimeWidth = 50;
        public ushort AFCellYearWidth = 45;
        public ushort AFCellBpmWidth = 45;
        /*! \brief プレイリスト一覧、プレイリスト項目一覧の列幅*/
        public ushort PLCellNameWidth = 150;
        public ushort PLICellTitleArtistWidth = 250;
        /*! \brief 選択していたデバイス(ドライブのパス)*/
        public string SelectDevice = "";
        /*! \brief 選択していたプレイリスト名*/
        public string SelectPlayList = "";
        /*! \brief ウィンドウの位置とサイズ(サイズが0なら既定)*/
        public Point FormPoint = Point.Empty;
        /// <summary>
        /// XmlSerializer writes every public field, so a new field here becomes a new element in
        /// the file. An older file without that element keeps the field's initializer value.
        /// </summary>
        public Size FormSize = Size.Empty;
    }

    /*! \brief 設定ファイル(XML)\n
     * configParams をユーザ毎の設定ファイルへ保存し、読み込む\n
     */
    public class Config
    {
        /*! \brief 設定値*/
        public object configParams = null;
        /*! \brief 設定ファイルのパス*/
        private string filePath;

        /*! \brief ユーザ毎の設定ファイル(ApplicationData\RENNORIO\RENNORIO.config.xml)を使う*/
        public Config()
            : this(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RENNORIO"), "RENNORIO.config.xml"))
        {
        }

        /// <summary>
        /// Only stores the path; nothing is read or created until Load or Save is called.
        /// </summary>
        public Config(string filePath)
        {
            this.filePath = filePath;
        }

        /*! \brief 設定ファイルを読み込む\n
         * ファイルが無い、読めない時は既定値(typeの新しいインスタンス)\n
         * \return 読み込めたらtrue\n
         */
        public bool Load(Type type)
        {
            try
            {
                // A missing file is not an error: control drops to the default instance below, and
                // Load returns false.
                if (File.Exists(this.filePath))
                {
                    using (FileStream stream = new FileStream(this.filePath, FileMode.Open, FileAccess.Read))
                    {
                        this.configParams = new XmlSerializer(type).Deserialize(stream);
                    }
                    // A file that deserializes to null also falls through to the defaults.
                    if (this.configParams != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                BrameVo.ApplicationLog.Trace.WriteLine(ex.Message);
            }
            // Activator.CreateInstance needs a public parameterless constructor on type;
            // ConfigParams has the implicit one, so its field initializers become the defaults.
            this.configParams = Activator.CreateInstance(type);
            return false;
        }

        /*! \brief configParams を設定ファイルに保存する\n
         */
        public void Save(Type type)
        {
            try
            {
                // Creates the per-user folder on the first save; CreateDirectory does nothing when
                // the folder already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(this.filePath));
                // FileMode.Create truncates an existing file, so a shorter document leaves no old
                // bytes behind.
                using (FileStream stream = new FileStream(this.filePath, FileMode.Create, FileAccess.Write))
                {
                    new XmlSerializer(type).Serialize(stream, this.configParams);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller gets no sign that the settings were not
                // written.
                BrameVo.ApplicationLog.Trace.WriteLine(ex.Message);
            }
        }
    }
}

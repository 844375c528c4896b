/*
 * Holds one failed file for the error list: its path, the message code, and the content-type error
 * as a second detail. The constructor only copies the three values.
 */
using BrameVo;
using DDJContents;

namespace RENNORIO
{
    /*! \brief 処理できなかったファイルとエラーコード\n
     * エラー一覧ダイアログ(DisplayErrorMsg)に表示する1件分\n
     */
    public class MMANErrorCode
    {
        /*! \brief ファイルのフルパス*/
        public string path;
        /*! \brief エラーコード(MSG_RENNORIOの値)*/
        public MSG_RENNORIO code;
        /*! \brief コンテンツ種別のエラー*/
        public ContentTypeErrorEnum codeSub;

        public MMANErrorCode(string path, MSG_RENNORIO code, ContentTypeErrorEnum codeSub)
        {
            this.path = path;
            this.code = code;
            this.codeSub = codeSub;
        }
    }
}

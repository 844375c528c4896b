/*
 * Holds one file that failed, with its name, its path, a reason text and two error codes.
 */
using System;
using DDJContents;

namespace DDJFileNameListDlg
{
    public class ErrFNItem
    {
        public string fileName;
        public string pathName;
        public string errReason;
        public UInt16 errCode1;
        public ContentTypeErrorEnum errCode2;
    }
}

/*
 * Stores failed files as ErrFNItem records in the order they are added, and gives each one a
 * readable reason text when it is added. Add picks that text from one of two codes. The first code
 * is compared with MSG_RENNORIO.CONT_INVALID_FILE; unless it matches, DLG_RENNORIO.ReturnMSG turns
 * it into text. On a match, GetReason maps the second code instead. Get and GetItemCnt expose the
 * list by position, and the dialog uses those positions for its row numbers.
 */
using System;
using System.Collections.Generic;
using BrameVo;
using DDJContents;

namespace DDJFileNameListDlg
{
    public class ErrFNTable:
        IDisposable
    {
        public List<ErrFNItem> table;

        public ErrFNTable()
        {
            table = new List<ErrFNItem>();
        }

        public void Clear()
        {
            table.Clear();
        }

        public void Add(string _pathName, string _fileName, UInt16 _errCode1, ContentTypeErrorEnum _errCode2)
        {
            ErrFNItem item = new ErrFNItem();

            item.fileName = _fileName;
            item.pathName = _pathName;

            // Only when the first code equals CONT_INVALID_FILE does the second code decide the
            // text. Any other first code is looked up by ReturnMSG, and the second code plays no
            // part in the text.
            if (MSG_RENNORIO.CONT_INVALID_FILE != (MSG_RENNORIO)_errCode1)
            {
                item.errReason = DLG_RENNORIO.ReturnMSG((MSG_RENNORIO)_errCode1);
            }
            else
            {
                item.errReason = GetReason(_errCode2);
            }

            // Both raw codes are stored, whichever one produced errReason.
            item.errCode1 = _errCode1;
            item.errCode2 = _errCode2;

            this.table.Add(item);
        }

        public ErrFNItem Get(int _index)
        {
            // An index outside 0 to GetItemCnt()-1 throws ArgumentOutOfRangeException from the
            // list indexer.
            return this.table[_index];
        }

        public int GetItemCnt()
        {
            return this.table.Count;
        }

        public String GetReason(ContentTypeErrorEnum _errCode)
        {
            switch (_errCode)
            {
                case ContentTypeErrorEnum.CTE_FILE_EXISTS:
                    return "The file does not exist.";
                case ContentTypeErrorEnum.CTE_FILE_OPEN:
                    return "Failed to open the file.";
                case ContentTypeErrorEnum.CTE_NULL_DATA:
                    return "The file is NULL.";
                case ContentTypeErrorEnum.CTE_INVALID_BUFFER:
                    return "There are not enough data regions.";
                case ContentTypeErrorEnum.CTE_INVALID_EXTENTION:
                    return "The file extension does not match with its contents.";
                case ContentTypeErrorEnum.CTE_NOSUPORTED_MEDIA:
                    return "This file is not supported.";
                case ContentTypeErrorEnum.CTE_INVALID_FREQUENCY:
                    return "Sampling rate of the file is not 44.1KHz.";
                case ContentTypeErrorEnum.CTE_INVALID_BITRATE:
                    return "The file is beyond the limits of bit rate.";
                case ContentTypeErrorEnum.CTE_INVALID_CHANEL:
                    return "The file is not a stereo format.";
                case ContentTypeErrorEnum.CTE_INVALID_BITDEPTH:
                    return "The file is not 16bit Wave format.";
                case ContentTypeErrorEnum.CTE_AENCORD:
                    return "The file is encrypted MP3.";
                case ContentTypeErrorEnum.CTE_BLANK_TAG:
                    return "A zero-sized frame is found.";
                // Any value without a case falls back to a generic message, including a number
                // outside the enum. The message ends with the enum's ToString text, which is the
                // member name or, for an undefined value, its number.
                default:
                    return "A fatal error occurred. : " + _errCode.ToString();
            }
        }


        #region IDisposable メンバ

        protected virtual void Dispose(bool fDisposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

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

            if (MSG_RENNORIO.IDS_COMMON_ERROR_SOUND_CONTENTS != (MSG_RENNORIO)_errCode1)
            {
                item.errReason = DLG_RENNORIO.ReturnMSG((MSG_RENNORIO)_errCode1);
            }
            else
            {
                item.errReason = GetReason(_errCode2);
            }

            item.errCode1 = _errCode1;
            item.errCode2 = _errCode2;

            this.table.Add(item);
        }

        public ErrFNItem Get(int _index)
        {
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
                case ContentTypeErrorEnum.CONTENTS_ERROR_FILE_NOT_EXIST:
                    return "The file does not exist.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_OPEN_FILE:
                    return "Failed to open the file.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_FILE_NULL:
                    return "The file is NULL.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_NO_DATA_REGION:
                    return "There are not enough data regions.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_INVALID_EXTENSION:
                    return "The file extension does not match with its contents.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_NOT_SUPPORT_FORMAT:
                    return "This file is not supported.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_MP3_NOT_44KHZ:
                    return "Sampling rate of the file is not 44.1KHz.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_BIT_RATE_OUT_OF_RANGE:
                    return "The file is beyond the limits of bit rate.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_WAV_NOT_STEREO:
                    return "The file is not a stereo format.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_WAV_NOT_16BIT:
                    return "The file is not 16bit Wave format.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_MPEG_ENCRYPTED:
                    return "The file is encrypted MP3.";
                case ContentTypeErrorEnum.CONTENTS_ERROR_ZERO_SIZED_FRAME:
                    return "A zero-sized frame is found.";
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

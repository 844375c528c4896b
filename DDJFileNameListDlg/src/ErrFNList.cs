/*
 * Wraps an ErrFNTable and passes each add, indexed get and count request straight through to it.
 * The table field is public, so callers such as the dialog also read it directly.
 */
using System;
using DDJContents;

namespace DDJFileNameListDlg
{
    public class ErrFNList:
        IDisposable
    {
        public ErrFNTable errFNTable;

        public ErrFNList()
        {
            errFNTable = new ErrFNTable();
        }

        public void Add(string _pathName, string _fileName, UInt16 _errCode1, ContentTypeErrorEnum _errCode2)
        {
            errFNTable.Add(_pathName, _fileName, _errCode1, _errCode2);
        }

        public ErrFNItem Get(int _index)
        {
            return errFNTable.Get(_index);
        }

        public int GetItemCnt()
        {
            return errFNTable.GetItemCnt();
        }

        #region IDisposable メンバ

        protected virtual void Dispose(bool fDisposing)
        {
        }

        public void Dispose()
        {
            // Dispose(bool) has nothing to release, so disposing this wrapper has no effect on the
            // wrapped table or its items.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}

/*
 * Holds per-playlist details (ID, file name and category string) in PlayListInfo objects,
 * collected in a list that can be searched by playlist ID. Dispose on both classes does nothing
 * beyond suppressing finalization.
 */
using System;
using DDJString;
using System.Collections.Generic;

namespace DDJDatabase
{
	public class PlayListInfoManager : List<PlayListInfo>, IDisposable
	{
		public PlayListInfoManager() : base() { }

		#region デストラクタ
		protected virtual void Dispose(bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region メソッド
		/// <summary>
		/// プレイリスト名情報取得
		/// </summary>
		/// <param name="_playListID"></param>
		/// <returns></returns>
		public PlayListInfo GetPlayListInfo(ushort _playListID)
		{
			// Linear search that returns the first entry whose playListID matches. An empty list,
			// the 0xffff sentinel or no match gives null.
			if (this.Count > 0 && _playListID != 0xffff)
			{
				foreach (PlayListInfo pi in this)
				{
					if (pi.playListID == _playListID)
					{
						return pi;
					}
				}
			}
			return null;
		}
		#endregion

	}
	public class PlayListInfo : IDisposable
	{
		public ushort playListID;
		public ByteString fileName;
		public ByteString category;

		public PlayListInfo()
		{
			// 0xffff is the no-playlist sentinel, which GetPlayListInfo also rejects.
			playListID = 0xffff;
			fileName = new DDJString.ByteString();
			category = new DDJString.ByteString();
		}

		#region デストラクタ
		protected virtual void Dispose(bool disposing)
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

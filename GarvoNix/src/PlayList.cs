using System;
using DDJString;
using DDJContents;
using DDJDatabase;
using BrameVo;
using GarvoNix;

namespace GarvoNix
{
	/// <summary>
	/// .dpfファイルのプレイリストの情報を保持するクラス
	/// </summary>
	/// <remarks>
	/// <h3>  [ PlayListクラス ]  </h3>
	///   プレイリストの情報を保持する
	///   クラス
	///   PLTableクラスを管理
	/// <h4>  [ メソッド概略説明 ]  </h4>
	/// <table border=1>
	///   <tr>
	///     <th>メソッド名<br>戻り値</th>
	///     <th>機能　：　引数の説明</th>
	///     <th>補足</th>
	///   </tr>
	///   <tr>
	///     <th>PlayList_</th>
	///     <td>コンストラクタ
	///         ：[IN] _itemMax プレイリストで使用できるアイテム数</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Destroy</th>
	///     <td>デストラクタ</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Load</th>
	///     <td>プレイリストファイルの読込み
	///         ：[IN] fileName ロードするファイルの完全パス</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Save</th>
	///     <td>プレイリストファイルの保存
	///         ：[IN] fileName セーブするファイルの完全パス  
	///         ：[IN] resetFlg 登録時に古いファイルを削除する場合はtrue</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Import</th>
	///     <td>プレイリストファイルの取込み
	///         ：[IN] drive 取込むドライブの完全パス　XXX:\RALRALIX_DJやXXX:\など
	///         ：[IN] plInfo 取り込まれるプレイリストの情報が格納されている変数
	///         ：[OUT] 戻り値　失敗した場合はnull、成功した場合は取り込まれたプレイリスト情報提供</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>Export</th>
	///     <td>プレイリストファイルの書出し
	///         ：[IN] drive 取込むドライブの完全パス　XXX:\RALRALIX_DJやXXX:\など
	///         ：[IN] plInfo 取り込みたいプレイリストの情報が格納されている変数</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>AddContent</th>
	///     <td>コンテンツをプレイリストに追加
	///         ：[IN] _content 情報を提供するコンテンツ
	///         ：[OUT] 戻り値　コンテンツが追加されたプレイリストテーブル内での場所</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>DeleteContent</th>
	///     <td>指定コンテンツをプレイリストから削除
	///         ：[IN] _contentID 削除するコンテンツのテーブル内でのIndex
	///         ：[OUT] 戻り値　削除後のテーブル内で選択状態となるIndex</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>MoveContent</th>
	///     <td>指定コンテンツの移動
	///         ：[IN] _destID 移動先のテーブル内のIndex
	///         ：[IN] _srcID 移動するコンテンツの現在のテーブル内のIndex
	///         ：[OUT] 戻り値　移動後のテーブル内で選択状態となるIndex</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>GetContents</th>
	///     <td>プレイリストテーブルのアイテム取得
	///         ：[IN] _contentsManager 取得したプレイリストを格納するテーブル
	///         ：[OUT] 戻り値 テーブルの要素数</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>GetContentsCnt</th>
	///     <td>プレイリストテーブルの要素数の取得
	///         ：[OUT] 戻り値 テーブルの要素数</td>
	///     <td></td>
	///   </tr>
	///   <tr>
	///     <th>IsExsitContent</th>
	///     <td>プレイリストテーブルの中にmasterIDのコンテンツが存在するかを確認
	///         ：[IN] masterID コンテンツID
	///         ：[OUT] 戻り値 テーブル内に存在する場合　true</td>
	///     <td></td>
	///   </tr>
	/// </table>
	/// </remarks>
	public class PlayList : IDisposable
	{
		public static string plPath   = System.IO.Path.Combine("RALRALIX_DJ", "PLAYLISTS") + System.IO.Path.DirectorySeparatorChar;
		public static string tempPath = System.IO.Path.Combine("RALRALIX_DJ", "TEMP") + System.IO.Path.DirectorySeparatorChar;

		private int version; 
		private int type;
		private PLTable playListTable;
		private string fileName;
		private string tempFileName;
		private bool resetFlg;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="_itemMax">プレイリストに登録できる最大アイテム数</param>
		public PlayList(int _itemMax)
		{
			// This value is written by Save unless Load or Import has replaced it.
			version = 0x00090000;
			type = 0;
			playListTable = new PLTable(_itemMax);
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		private void Destroy()
		{
			if(playListTable != null){
				playListTable.Dispose();
			}
		}

		/// <summary>
		/// ファイルからプレイリストをロード
		/// </summary>
		/// <param name="_fileName">頻繁するプレイリストの名前、すでに完全パスが記載されている</param>
		public void Load(string _fileName)
		{
			System.IO.FileStream	fs   = null;
			System.IO.BinaryReader  br = null;

			try{
				fs = new System.IO.FileStream(
												_fileName,
												System.IO.FileMode.Open,
												System.IO.FileAccess.Read);

				br = new System.IO.BinaryReader(fs);

				// .dpf layout: 4-byte version, 4-byte type, 4-byte item count, then 4 bytes per
				// item, so n items take 12 + 4n bytes.
				version = (int) Endian.Convert(br.ReadUInt32());
				type = (int) Endian.Convert(br.ReadUInt32());

				playListTable.Load(br);

			}catch(Exception _ex){
				string message = "A fatal error occurred.\n";
				message += " FileName = ";
				message += _fileName;
				message += "\n";
				message += _ex.Message;
				System.Windows.Forms.MessageBox.Show(
												message,
												"PlayList::Load Error");
				// Callers must catch: the error is shown here and then rethrown.
				throw _ex;
			}finally{
				if(br != null){
					br.Close();
				}
				if(fs != null){
					fs.Close();
				}
			}
		}

		/// <summary>
		/// ファイルにプレイリストをセーブ
		/// </summary>
		/// <param name="_fileName">保存先の完全パス</param>
		/// <param name="_resetFlg">登録時に古いファイルを削除する場合はtrue</param>
		public void Save(string _fileName, bool _resetFlg)
		{
			System.IO.FileStream	fs   = null;
			System.IO.BinaryWriter  bw = null;

			try{
				// The flag is kept so a later Import saves with the same one.
				resetFlg = _resetFlg;

				fs = new System.IO.FileStream(
												_fileName,
												System.IO.FileMode.Create,
												System.IO.FileAccess.Write);

			bw = new System.IO.BinaryWriter(fs);

			bw.Write(Endian.Convert(version));
			bw.Write(Endian.Convert(type));

			 playListTable.Save(bw, resetFlg);

			}catch(Exception _ex){
				string message = "A fatal error occurred.\n";
				message += " FileName = ";
				message += _fileName;
				message += "\n";
				message += _ex.Message;
				System.Windows.Forms.MessageBox.Show(
												message,
												"PlayList::Save Error");
				throw _ex;
			}finally{
				if(bw != null){
					bw.Close();
				}
				if(fs != null){
					fs.Close();
				}
			}
		}

		/// <summary>
		/// プレイリストの取り込み(3rdPartyDJからの)
		/// </summary>
		/// <param name="_drive">取込み元のドライブ</param>
		/// <param name="_plInfo">取り込み先のプレイリスト情報</param>
		/// <param name="_cm">読込めるコンテンツをチェック</param>
		/// <returns>成功時　plInfoをそのまま返す　失敗時はnullを返す</returns>
		public PlayListInfo Import(	string _drive,
										PlayListInfo _plInfo,
										ContentsManager _cm)
		{
			System.IO.FileStream	fs   = null;
			System.IO.BinaryReader  br = null;

			// plPath ends with a separator, so the name is appended by plain concatenation and
			// then combined with the drive. The .tmp path is built the same way under tempPath.
			this.fileName = System.IO.Path.Combine(_drive, plPath + _plInfo.fileName.GetString() + ".dpf");
			this.tempFileName = System.IO.Path.Combine(_drive, tempPath + _plInfo.fileName.GetString() + ".tmp");
			byte[] categoryBytes = null;
			ByteString category = null;

			try{

				fs = new System.IO.FileStream(
												tempFileName,
												System.IO.FileMode.Open,
												System.IO.FileAccess.Read);

				br = new System.IO.BinaryReader(fs);

				// Temporary file layout: 4-byte version, 4-byte type, a 52-byte category block, a
				// 4-byte item count, then 252 bytes per item.
				version = (int) Endian.Convert(br.ReadUInt32());
				type = (int) Endian.Convert(br.ReadUInt32());
				categoryBytes = new byte[239];
				// Of the 52-byte block, 50 bytes are read as the category and the next two are
				// skipped. Export writes 49 category bytes and three zeros, so in an exported file
				// byte 49 is always null.
				for(int count=0;count<50;++count)
				{
					categoryBytes[count] = br.ReadByte();
				}
				category = new ByteString(50);
				category.SetStringEx(categoryBytes, 50);

				byte dummy = br.ReadByte();
				dummy = br.ReadByte();

				// Items not found in _cm are dropped without changing the result of this method.
				playListTable.Import(br, _cm);
				// The imported table goes straight to the .dpf, using the flag from this
				// instance's last Save (false on a fresh instance). If that Save fails, it shows
				// its own message and rethrows, so a second message appears here and null is
				// returned.
				Save(this.fileName, this.resetFlg);

				_plInfo.category = category;
				return _plInfo;

			}catch(Exception _ex){
				string message = "A fatal error occurred.\n";
				message += _ex.Message;
				System.Windows.Forms.MessageBox.Show(
												message,
												"PlayList::Import Error");
				// Every failure, including a missing .tmp file, returns null instead of throwing.
				_plInfo = null;
				return _plInfo;
			}finally{
				if (br != null){
					br.Close();
				}
				if(fs != null){
					fs.Close();
				}
			}
		}

		/// <summary>
		/// プレイリストをエクスポート(3rdPartyDJへ)
		/// </summary>
		/// <param name="_drive"></param>
		/// <param name="_plInfo"></param>
		/// <param name="_cm"></param>
		public void Export(	string _drive,
					PlayListInfo _plInfo,
					ContentsManager _cm)
		{
			System.IO.FileStream	fs   = null;
			System.IO.BinaryWriter  bw = null;

			this.fileName = System.IO.Path.Combine(_drive, plPath + _plInfo.fileName.GetString() + ".dpf");
			this.tempFileName = System.IO.Path.Combine(_drive, tempPath + _plInfo.fileName.GetString() + ".tmp");
			byte[] categoryBytes = null;

			try{

				// Version, type and table are always reloaded from the .dpf, replacing what this
				// instance holds, so unsaved changes are not exported. A missing .dpf shows Load's
				// message, then this one, and no temporary file is written.
				Load(this.fileName);

				// FileMode.Create truncates any existing temporary file.
				fs = new System.IO.FileStream(
												tempFileName,
												System.IO.FileMode.Create,
												System.IO.FileAccess.Write);

				bw = new System.IO.BinaryWriter(fs);

				bw.Write(Endian.Convert(version));
				bw.Write(Endian.Convert(type));
				// カテゴリ長は48文字制限なんだけど 1文字文減らして 49文字を渡している
				categoryBytes = _plInfo.category.GetByteString();
				// 49 category bytes plus the three zeros below make the 52-byte block Import
				// expects. A longer category is cut to 49 bytes.
				for(int count=0;count<49;++count)
				{
					if(count < categoryBytes.Length)
					{
						bw.Write(categoryBytes[count]);
					}
					else
					{
						bw.Write((byte)0);
					}
				}
				// おそらく未使用 0に書いておく
				bw.Write((byte)0);
				bw.Write((byte)0);
				bw.Write((byte)0);

				playListTable.Export(bw, _cm);

			}catch(Exception _ex){
				string message = "A fatal error occurred.\n";
				message += _ex.Message;
				System.Windows.Forms.MessageBox.Show(
												message,
												"PlayList::Export Error");
			}finally{
				if (bw != null){
					bw.Close();
				}
				if(fs != null){
					fs.Close();
				}
			}
		}

		/// <summary>
		/// プレイリストにコンテンツを追加
		/// </summary>
		/// <param name="_content">追加したいコンテンツ</param>
		/// <returns>追加後のプレイリストテーブルの要素数　失敗時にはUInt16.MaxValueを返す</returns>
		public ushort AddContent(Content _content)
		{
			ushort ret = UInt16.MaxValue;
			
			try{
				PLItem item = new PLItem();
				// A null _content throws here; the error is shown and UInt16.MaxValue returned.
				item.masterID = _content.masterID;
				ret = playListTable.Add(item);

			}catch(Exception _ex){
				string message = "A fatal error occurred.\n";
				message += _ex.Message;
				System.Windows.Forms.MessageBox.Show(
												message,
												"PlayList::AddContent Error");
			}
			return ret;
		} // AddContent

		/// <summary>
		/// プレイリストのコンテンツ削除
		/// </summary>
		/// <param name="_contentID">削除するコンテンツのプレイリストテーブル内での場所</param>
		/// <returns>削除後の選択状態にあるプレイリストアイテムのIndexを返す</returns>
		public ushort DeleteContent(ushort _contentID)
		{
			ushort ret = UInt16.MaxValue;
			try{
				ret = playListTable.Delete(_contentID);

			}catch(Exception _ex){
				string message = "A fatal error occurred.\n";
				message += _ex.Message;
				System.Windows.Forms.MessageBox.Show(
												message,
												"PlayList::DeleteContent Error");
			}
			return ret;
		}

		/// <summary>
		/// プレイリストのコンテンツ移動
		/// </summary>
		/// <param name="_destID">移動先のプレイリストアイテムのテーブル内Index</param>
		/// <param name="_srcID">移動元のプレイリストアイテムのテーブル内Index</param>
		/// <returns>移動後の選択状態にあるプレイリストアイテムのIndexを返す</returns>
		public ushort MoveContent(ushort _destID, ushort _srcID)
		{
			ushort ret = UInt16.MaxValue;
			try{
				ret = playListTable.MoveContent(_destID, _srcID);

			}catch(Exception _ex){
				string message = "A fatal error occurred.\n";
				message += _ex.Message;
				System.Windows.Forms.MessageBox.Show(
												message,
												"PlayList::MoveContent Error");
			}
			return ret;
		}

		/// <summary>
		/// プレイリストテーブルから登録されているコンテンツ情報取得
		/// </summary>
		/// <param name="_contentsManager">取得結果を格納するコンテンツ管理テーブル</param>
		/// <returns>取得できたコンテンツ数</returns>
		public ushort GetContents(ContentsManager _contentsManager)
		{
			ushort ret = 0;

			try{
				// The manager is cleared first, so afterwards it holds only this playlist's
				// entries.
				_contentsManager.Clear();
				ret = playListTable.GetContents(_contentsManager);

			}catch(Exception _ex){
				string message = "A fatal error occurred.\n";
				message += _ex.Message;
				System.Windows.Forms.MessageBox.Show(
												message,
												"PlayList::GetContents Error");
			}
			return ret;
		}

		/// <summary>
		/// プレイリストテーブルのコンテンツ要素数を返す
		/// </summary>
		/// <returns></returns>
		public ushort GetContentsCnt()
		{
			return playListTable.GetContentsCnt();
		}

		/// <summary>
		/// コンテンツIDがプレイリスト内に存在するか？
		/// </summary>
		/// <param name="_masterID">チェックするコンテンツID</param>
		/// <returns>存在すればtrue</returns>
		public bool IsExistContent(ushort _masterID)
		{
			return playListTable.IsExistContent(_masterID);
		}

		#region ------ IDisposable メンバ ------		

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (playListTable != null)
				{
					playListTable.Dispose();
				}
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		#endregion
	}
}

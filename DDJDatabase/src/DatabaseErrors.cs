/*
 * Defines the exception for a fatal database error and a small ushort wrapper for database result
 * codes, in which 0xFFFF, held in Fatal, is the fatal value.
 */
using System;

namespace DDJDatabase
{
	/// <summary>
	/// データベースの致命的なエラー（アプリケーションを終了させるときに投げる）
	/// </summary>
	public class DBFatalException : Exception
	{
		public DBFatalException() : base("A fatal database error occurred.")
		{
		}
	}

	/// <summary>
	/// データベース操作の結果（Database.EditContent などの戻り値 0xFFFF が致命的エラー）
	/// </summary>
	public struct DatabaseException
	{
		/// <summary>
		/// 致命的エラー（戻り値 0xFFFF）
		/// </summary>
		public static readonly DatabaseException Fatal = 0xFFFF;

		private ushort result;

		/// <summary>
		/// Lets a raw ushort result be compared directly, as in result == DatabaseException.Fatal;
		/// equality looks only at the stored code.
		/// </summary>
		public static implicit operator DatabaseException(ushort _result)
		{
			DatabaseException ret;
			ret.result = _result;
			return ret;
		}

		public static bool operator ==(DatabaseException _a, DatabaseException _b)
		{
			return _a.result == _b.result;
		}

		public static bool operator !=(DatabaseException _a, DatabaseException _b)
		{
			return _a.result != _b.result;
		}
	}
}

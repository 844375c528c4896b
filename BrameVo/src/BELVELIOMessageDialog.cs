/*
 * Shows modal message boxes for the program, with one static method per kind of message. Each
 * method takes its caption from DLG_BELVELIOTitles.ReturnMSG and pairs it with a fixed button set
 * and icon. Every kind except YesNoCancel comes in two overloads: one owned by a parent Form, so
 * the box belongs to that window, and one with no owner. The message text is passed through
 * unchanged, and each method returns the DialogResult of the button the user pressed.
 */
using System;
using System.Windows.Forms;


namespace BrameVo
{
	/// <summary>
	/// Summary description for BELVELIOMessageDialog.
	/// </summary>
	public class BELVELIOMessageDialog
	{
	
		/// <summary>
		/// Asterisk is the same icon value as MessageBoxIcon.Information, and with only an OK
		/// button the result is DialogResult.OK.
		/// </summary>
		public static DialogResult Info( Form parent, string msg ) {
			return MessageBox.Show( parent, msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_INFO ), MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
		}
		public static DialogResult Info( string msg ) {
			return MessageBox.Show( msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_INFO ), MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
		}

		public static DialogResult Warning( Form parent, string msg ) {
			return MessageBox.Show( parent, msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_WARNING ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
		}
		public static DialogResult Warning( string msg ) {
			return MessageBox.Show( msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_WARNING ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
		}

		/// <summary>
		/// Hand is the MessageBoxIcon value also named Error and Stop.
		/// </summary>
		public static DialogResult Error( Form parent, string msg ) {
			return MessageBox.Show( parent, msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_ERROR ), MessageBoxButtons.OK, MessageBoxIcon.Hand );
		}
		public static DialogResult Error( string msg ) {
			return MessageBox.Show( msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_ERROR ), MessageBoxButtons.OK, MessageBoxIcon.Hand );
		}

		/// <summary>
		/// Returns OK or Cancel, so a caller must compare the result with DialogResult.OK before
		/// going on.
		/// </summary>
		public static DialogResult OKCancel( Form parent, string msg ) {
			return MessageBox.Show( parent, msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_QUESTION ), MessageBoxButtons.OKCancel, MessageBoxIcon.Question );
		}
		public static DialogResult OKCancel( string msg ) {
			return MessageBox.Show( msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_QUESTION ), MessageBoxButtons.OKCancel, MessageBoxIcon.Question );
		}

		/// <summary>
		/// Returns Yes, No or Cancel, and has no ownerless overload, so a Form must be passed.
		/// </summary>
		public static DialogResult YesNoCancel( Form parent, string msg ) {
			return MessageBox.Show( parent, msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_QUESTION ), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question );
		}
		
		/// <summary>
		/// MessageBoxIcon.Warning is the same value as Exclamation, so exception boxes show the
		/// Warning icon and differ from Warning boxes only by caption.
		/// </summary>
		public static DialogResult Exception( Form parent, string msg ) {
			return MessageBox.Show( parent, msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_EXCEPTION ), MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}
		public static DialogResult Exception( string msg ) {
			return MessageBox.Show( msg, DLG_BELVELIOTitles.ReturnMSG( MSG_BELVELIOTitles.TITLE_EXCEPTION ), MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}
	}
}

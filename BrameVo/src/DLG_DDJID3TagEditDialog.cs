/*
 * Maps MSG_DDJID3TagEditDialog codes to the texts shown when a music file cannot be edited. NONE,
 * LAST and unmatched values give an empty string.
 */
namespace BrameVo
{
	/// <summary>
	/// Summary description for DDJID3TagEditDialog.
	/// </summary>
	public enum MSG_DDJID3TagEditDialog {
    
		NONE = 0,
		OTHER_REF,
		READONLY,
		USER_AUTHORIT,
		NO_SAVE_INFO,
		
		LAST = 65535
    
	}
	
	public class DLG_DDJID3TagEditDialog
	{
		
		public static string ReturnMSG( MSG_DDJID3TagEditDialog msg ) {
        
			switch( msg ) {
        
				case MSG_DDJID3TagEditDialog.NONE:
					return "";
					
				case MSG_DDJID3TagEditDialog.OTHER_REF:
					return "The file is used on other applications.\n";
	
				case MSG_DDJID3TagEditDialog.READONLY:
					return "The file is only readable.\n";

				case MSG_DDJID3TagEditDialog.USER_AUTHORIT:
					return "The file is not accessible.\n";
	
				// A heading line followed by the same sentences as OTHER_REF, READONLY and
				// USER_AUTHORIT, each ending in a newline.
				case MSG_DDJID3TagEditDialog.NO_SAVE_INFO:
					return
						"This music file is not editable. Followings may cause the result.\n"
						+ "The file is used on other applications.\n"
						+ "The file is only readable.\n"
						+ "The file is not accessible.\n";

			}
			return "";
			
		}
		
	}
}

/*
 * Maps each MSG_BELVELIOContents code to the English text shown when a file cannot be used,
 * loaded, saved or recognised. ReturnMSG is a plain switch. NONE, LAST and any number cast to the
 * enum that no case names all give an empty string.
 */
namespace BrameVo
{
	/// <summary>
	/// Summary description for BELVELIOContents.
	/// </summary>
	public enum MSG_BELVELIOContents {
    
		NONE = 0,
		OTHER_REF,
		READONLY,
		USER_AUTHORIT,
		LOAD_FAILED,
		SAVE_FAILED,
		EXISTS,
		NO_WAVE,
		NO_MP3,
		
		LAST = 65535
    
	}

	
	public class DLG_BELVELIOContents
	{
		
		public static string ReturnMSG( MSG_BELVELIOContents msg ) {
        
			switch( msg ) {
        
				case MSG_BELVELIOContents.NONE:
					return "";
					
				// These three single-line texts end in a newline, so one can be appended after
				// another and each still starts a fresh line.
				case MSG_BELVELIOContents.OTHER_REF:
					return "The file is used on other applications.\n";
	
				case MSG_BELVELIOContents.READONLY:
					return "The file is only readable.\n";

				case MSG_BELVELIOContents.USER_AUTHORIT:
					return "The file is not accessible.\n";
	
				// A heading line followed by the OTHER_REF and USER_AUTHORIT sentences, written
				// out again here rather than built from those cases.
				case MSG_BELVELIOContents.LOAD_FAILED:
					return
						"Failed to load the file. Followings may cause the result.\n"
						+ "The file is used on other applications.\n"
						+ "The file is not accessible.\n";

				case MSG_BELVELIOContents.SAVE_FAILED:
					return
						"Failed to save the file. Followings may cause the result.\n"
						+ "The file is used on other applications.\n"
						+ "The file is only readable.\n"
						+ "The file is not accessible.\n";
			
				case MSG_BELVELIOContents.EXISTS:
					return "The file does not exist.";

				case MSG_BELVELIOContents.NO_WAVE:
					return "The selected file may not be in WAVE form.";
				
				case MSG_BELVELIOContents.NO_MP3:
					return "The selected file may not be in MP3 form.";

			}
			return "";
			
		}
		
	}
}

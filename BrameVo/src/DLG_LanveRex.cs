/*
 * Maps MSG_LanveRex codes to the errors shown about a chosen playlist file: a bad name or path, a
 * missing file or folder, a wrong file format, or a name that is too long. Codes with no case
 * return an empty string.
 */
namespace BrameVo
{
	/// <summary>
	/// Summary description for DLG_PlayList_Importer.
	/// </summary>
	public enum MSG_LanveRex {
    
		NONE = 0,
		FILE_NAME_ERROR,
		FILE_NOTFOUND,
		DIR_NOTFOUND,
		FILETYPE_ERROR,
		XMLFILE_ERROR,
		PATH_ERROR,
		FILETYPE_ERROR2,
		FILE_LENGTH_ERROR,
		
		LAST = 65535
    
	}
	public class DLG_LanveRex
	{
        
		public static string ReturnMSG( MSG_LanveRex msg ) {
        
			switch( msg ) {
				case MSG_LanveRex.NONE:
					return "";
					
				case MSG_LanveRex.FILE_NAME_ERROR:
					// Breaks with \r\n, the Windows line ending, so the advice to rename shows on
					// its own line.
					return "The playlist file name contains an invalid letter.\r\nPlease change the file name.";

				case MSG_LanveRex.FILE_NOTFOUND:
					return "The selected playlist file not found.";

				case MSG_LanveRex.DIR_NOTFOUND:
					return "The selected directory not found.";

				case MSG_LanveRex.FILETYPE_ERROR:
					return "The selected playlist file may not be in iTunes Music Library form.";
			
				case MSG_LanveRex.XMLFILE_ERROR:
					return "The selected playlist file may not be in incorrect XML form.";
	
				case MSG_LanveRex.PATH_ERROR:
					return "The playlist file path contains invalid letters.";

				case MSG_LanveRex.FILETYPE_ERROR2:
					return "The selected playlist file may not be in m3u form.";

				case MSG_LanveRex.FILE_LENGTH_ERROR:
					// The 30-letter limit exists only in this text; ReturnMSG tests no name
					// length.
					return "There are more than 30 letters for a playlist name.\r\nPlease change the file name.";
			}
			return "";
			
		}
		
	}
}

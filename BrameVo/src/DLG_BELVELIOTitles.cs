/*
 * Supplies the captions used by BELVELIOMessageDialog. Each named kind maps to one fixed
 * application name followed by the kind of box, and NONE or any unmatched value gives an empty
 * caption.
 */
using System;

namespace BrameVo
{

	/// <summary>
	/// Summary description for BELVELIOTitles.
	/// </summary>
	public enum MSG_BELVELIOTitles {
    
		NONE = 0,
		TITLE_INFO,
		TITLE_WARNING,
		TITLE_ERROR,
		TITLE_QUESTION,
		TITLE_EXCEPTION,
		
		/// <summary>
		/// LAST only pins the enum's largest value; no case matches it, so it yields an empty
		/// title.
		/// </summary>
		LAST = 65535
    
	}
	public class DLG_BELVELIOTitles
	{
        
		public static string ReturnMSG( MSG_BELVELIOTitles msg ) {
        
			switch( msg ) {

				case MSG_BELVELIOTitles.NONE:
					return "";
					
				case MSG_BELVELIOTitles.TITLE_INFO:
					return "RALRALIX DJ Music Manager Infomation";

				case MSG_BELVELIOTitles.TITLE_WARNING:
					return "RALRALIX DJ Music Manager Warning";
			
				case MSG_BELVELIOTitles.TITLE_ERROR:
					return "RALRALIX DJ Music Manager Error";

				case MSG_BELVELIOTitles.TITLE_QUESTION:
					return "RALRALIX DJ Music Manager Question";

				case MSG_BELVELIOTitles.TITLE_EXCEPTION:
					return "RALRALIX DJ Music Manager Exception";

			}
			return "";
			
		}
		
	}
}

/*
 * Maps MSG_NorreZo codes to the texts shown when opening, closing, playing, pausing, resuming or
 * stopping a music file fails. NONE, LAST and any number no case names return an empty string.
 */
namespace BrameVo
{
	/// <summary>
	/// Summary description for NorreZo.
	/// </summary>
	public enum MSG_NorreZo {
    
		NONE = 0,
		OPEN_FAILED,
		OPEN_FAILED_NOT_ALLOWED,
		CLOSE_FAILED,
		PLAY_FAILED,
		PAUSE_FAILED,
		RESUME_FAILED,
		STOP_FAILED,
		
		LAST = 65535
    
	}

	public class DLG_NorreZo
	{
		
		public static string ReturnMSG( MSG_NorreZo msg ) {
        
			switch( msg ) {
        
				case MSG_NorreZo.NONE:
				return "";
					
				case MSG_NorreZo.OPEN_FAILED:
					return "Cannot open the music file.";
	
				// Differs from OPEN_FAILED only by the added sentence saying an incorrect file was
				// selected.
				case MSG_NorreZo.OPEN_FAILED_NOT_ALLOWED:
					return "Cannot open the music file. Incorrect file selected.";

				case MSG_NorreZo.CLOSE_FAILED:
					return "Cannot close the music file.";
	
				case MSG_NorreZo.PLAY_FAILED:
					return "Failed to play the music file.";

				case MSG_NorreZo.PAUSE_FAILED:
					return "Failed to pause the music file.";

				case MSG_NorreZo.RESUME_FAILED:
					return "Failed to play the music file.";

				case MSG_NorreZo.STOP_FAILED:
					return "Failed to stop the music file.";

			}
			return "";
			
		}
		
	}
}

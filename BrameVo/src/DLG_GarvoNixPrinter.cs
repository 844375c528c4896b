/*
 * Holds the two printing messages, one for a printer lacking A4 and Letter paper sizes and one for
 * a cancelled print job; any other code returns an empty string.
 */
namespace BrameVo
{
	/// <summary>
	/// Summary description for DLG_PlayList_Printer.
	/// </summary>
	public enum MSG_GarvoNixPrinter {
    
		NONE = 0,
		NOT_SUPPORTED,
		EXCEPTION_CANCEL,
		
		LAST = 65535
    
	}
	public class DLG_GarvoNixPrinter
	{
        
		public static string ReturnMSG( MSG_GarvoNixPrinter msg ) {
        
			switch( msg ) {
				case MSG_GarvoNixPrinter.NONE:
					return "";
					
				case MSG_GarvoNixPrinter.NOT_SUPPORTED:
					return "The printer does not support A4 or Letter Size paper size.";

				case MSG_GarvoNixPrinter.EXCEPTION_CANCEL:
					return "Cancelled printing.";
			}
			return "";
			
		}
		
	}
}

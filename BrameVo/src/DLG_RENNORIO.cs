/*
 * Maps each MSG_RENNORIO code to the text of a message about the music database, backup and
 * restore, registering music files, playlists, transfers and table limits. Some texts are
 * questions and others are plain notices, but the text does not choose the buttons, so the caller
 * must pair it with a matching BELVELIOMessageDialog method such as OKCancel. The enum's numbers
 * come from declaration order plus two explicit values, so inserting a member in the middle
 * renumbers every member after it.
 */
namespace BrameVo
{
	/// <summary>
	/// Summary description for RENNORIO.
	/// </summary>
	public enum MSG_RENNORIO {
    
		NONE = 0,
		DB_CREATE_ADD_ALL,
		DB_UPDATE,
		/// <summary>
		/// The explicit 4 leaves 3 with no member; RSTR_FAULT_FOLDER through PL_TRANS_ALREADY then
		/// run from 5 to 21.
		/// </summary>
		BKUP_BLANK_AREA = 4,
		RSTR_FAULT_FOLDER,
		RSTR_PERFORM,
		RSTR_BLANK_AREA,
		CONT_FAULT,
		CONT_FAULT_S,
		CONT_DELETE,
		CONT_DELETE_S,
		CONT_DEL_REL,
		CONT_DEL_REL_S,
		CONT_NOT_EXIST,
		CONT_TRANS_ALREADY,
		PL_DELETE,
		PL_NOT_SAVED,
		PL_ITEM_OVER_MAX_99,
		PL_ITEM_OVER_MAX_40,
		PL_EXIST,
		PL_TRANS_ALREADY,
		/// <summary>
		/// The explicit 23 leaves 22 unused; the members after it count on from 24 (PL_NOT_EXIST)
		/// to 59 (MI_53_SEARCH_FILE).
		/// </summary>
		PL_IMP_NOT_EXIST = 23,
		PL_NOT_EXIST,
		DEVICE_LOST,
		RSTR_ROOT_FOLDER,
		CONT_ADD_ALREADY,
		CONT_OVER_MAX,
		CONT_INVALID_FILE,
		CONT_NO_VALID_FILE,
		TRANS_BLANK_AREA,
		PL_IMP_BLANK_AREA,
		PRINT_ERROR,
		MT_ERROR,
		FN_ERROR,
		PT_ERROR,
		MN_ERROR,
		AR_ERROR,
		AL_ERROR,
		MG_ERROR,
		RY_ERROR,
		BM_ERROR,
		PL_ERROR,
		CT_ERROR,
		PL_OVER_MAX,
		DB_CREATE_BLANK_AREA,
		DB_NOT_EXIST,
		CONT_TRANS_NOT_EXIST,
		FOLDER_CANCEL,
		AUTO_BPM_WRONG,
		DB_CREATE_MAINTAIN_PL,
		DB_CREATE_PL_E_ABORT,
		DB_CREATE_CONT_ABORT,
		DB_CREATE_PL_I_ABORT,
		DB_CREATE_WARNING,
		REG_CONT_NOT_EXIST,
		ERR_PLAYLIST_REGIST_BROKEN,
		MI_52_LOAD_FILE_INFO,
		MI_53_SEARCH_FILE,
		
		/// <summary>
		/// LAST is fixed at 65535 apart from the counting, so a new member added just above it gets
		/// 60 and does not shift LAST.
		/// </summary>
		LAST = 65535
    
	}

	
	
	public class DLG_RENNORIO
	{
		
		/// <summary>
		/// A switch with at most one case per member. The values 3 and 22, LAST, any other number
		/// cast to MSG_RENNORIO, and the two cases that break all reach the final return and give
		/// an empty string.
		/// </summary>
		public static string ReturnMSG( MSG_RENNORIO msg ) {
        
			switch( msg ) {
        
				case MSG_RENNORIO.NONE:
					return "";
					
				case MSG_RENNORIO.DB_CREATE_ADD_ALL:
					return "Register all of the music files on the drive?";

				case MSG_RENNORIO.DB_UPDATE:
					return "Update database?";
	
				// Two-line texts break with \n, and the space before some breaks is part of the
				// returned string.
				case MSG_RENNORIO.BKUP_BLANK_AREA:
					return "There is not enough space on the backup drive. \nCheck the free space.";
	
				case MSG_RENNORIO.RSTR_FAULT_FOLDER:
					return "Incorrect backup folder.";

				case MSG_RENNORIO.RSTR_PERFORM:
					return "The contents of the restore destination database will be lost. \nContinue restoring?";

				case MSG_RENNORIO.RSTR_BLANK_AREA:
					return "There is not enough space on the restore destination. \nCheck the free space.";
			
				case MSG_RENNORIO.CONT_FAULT:
					return "Cannot be registered in the database.";

				case MSG_RENNORIO.CONT_FAULT_S:
					// Breaks instead of returning, so this code falls to the final return and
					// yields an empty string.
					break;

				case MSG_RENNORIO.CONT_DELETE:
					return "The music file will be deleted from the database.";

				case MSG_RENNORIO.CONT_DELETE_S:
					return "The music files will be deleted from the database.";

				case MSG_RENNORIO.CONT_DEL_REL:
					return "The music file is registered on a playlist. \nDelete this file?";

				case MSG_RENNORIO.CONT_DEL_REL_S:
					return "Music files registered on playlists are included. \nDelete these files?";

				case MSG_RENNORIO.CONT_NOT_EXIST:
					return "The music piece’s actual file does not exist.";

				case MSG_RENNORIO.CONT_TRANS_ALREADY:
					return "A file with the same names already exist in the transfer destination.";

				case MSG_RENNORIO.PL_DELETE:
					return "The playlist will be deleted from the database.";

				case MSG_RENNORIO.PL_NOT_SAVED:
					return "The playlist is not stored.\nContinue?";

				// The counts in this and later limit texts (99 and 40 items, 50000 music files,
				// 1000 playlists, 5,000 folders) exist only as wording; ReturnMSG compares nothing
				// against them.
				case MSG_RENNORIO.PL_ITEM_OVER_MAX_99:
					return "There are more than 99 music files, so some could not be registered.";

				case MSG_RENNORIO.PL_ITEM_OVER_MAX_40:
					return "There are more than 40 music files, so some could not be registered.";

				case MSG_RENNORIO.PL_EXIST:
					return "The playlist already exists.";

				case MSG_RENNORIO.PL_TRANS_ALREADY:
					return "Transfer was not possible because there is already a playlist with the same file name in the transfer destination.";

				case MSG_RENNORIO.PL_IMP_NOT_EXIST:
					return "Some music files could not be registered because the actual files do not exist.";

				case MSG_RENNORIO.PL_NOT_EXIST:
					return "The playlist’s actual file does not exist.\nThe playlist’s data will be deleted.";

				case MSG_RENNORIO.DEVICE_LOST:
					return "The current device became unavailable.";

				case MSG_RENNORIO.RSTR_ROOT_FOLDER:
					return "Incorrect restore folder.";

				case MSG_RENNORIO.CONT_ADD_ALREADY:
					return "A file with the same names already exist.";

				case MSG_RENNORIO.CONT_OVER_MAX:
					return "There are more than 50000 music files, so some could not be registered.";
				
				case MSG_RENNORIO.CONT_INVALID_FILE:
					// Like CONT_FAULT_S, leaves the switch and returns an empty string.
					break;


				case MSG_RENNORIO.CONT_NO_VALID_FILE:
					return "There was no music file that was able to be registered.";


				case MSG_RENNORIO.TRANS_BLANK_AREA:
					return "There is not enough space on the transport drive.\nCheck the free space.";

				case MSG_RENNORIO.PL_IMP_BLANK_AREA:
					return "There is not enough space on the import drive.\nCheck the free space.";

				case MSG_RENNORIO.PRINT_ERROR:
					return "A printer error occurred.";

			
				// MT_ERROR through CT_ERROR each name one database table and report that it
				// reached its limit; no limit number appears in these texts.
				case MSG_RENNORIO.MT_ERROR:
					return "Master table's data reached limitation.";

				case MSG_RENNORIO.FN_ERROR:
					return "Filename table's data reached limitation.";

				case MSG_RENNORIO.PT_ERROR:
					return "PathName table's data reached limitation.";

				case MSG_RENNORIO.MN_ERROR:
					return "MusicName table's data reached limitation.";

				case MSG_RENNORIO.AR_ERROR:
					return "Artist table's data reached limitation.";

				case MSG_RENNORIO.AL_ERROR:
					return "Album table's data reached limitation.";

				case MSG_RENNORIO.MG_ERROR:
					return "Genre table's data reached limitation.";

				case MSG_RENNORIO.RY_ERROR:
					return "RecYear table's data reached limitation.";

				case MSG_RENNORIO.BM_ERROR:
					return "BPM table's data reached limitation.";

				case MSG_RENNORIO.PL_ERROR:
					return "Playlist table's data reached limitation.";
				
				case MSG_RENNORIO.CT_ERROR:
					return "Category table's data reached limitation.";

				case MSG_RENNORIO.PL_OVER_MAX:
					return "There are more than 1000 playlist files, so this file could not be registered.";

				case MSG_RENNORIO.DB_CREATE_BLANK_AREA:
					return "There is not enough space on the drive. \nCheck the free space.";
				
				case MSG_RENNORIO.DB_NOT_EXIST:
					return "Database doesn't exist.";

				case MSG_RENNORIO.CONT_TRANS_NOT_EXIST:
					return "The music piece’s actual file does not exist.";

				
				case MSG_RENNORIO.FOLDER_CANCEL:
					return "The 5,000 Folder limitation has been reached.\nPlease reduce the amount of Folders before continuing.\nContinue the process?";


				case MSG_RENNORIO.AUTO_BPM_WRONG:
					return "Could not analyze BPM." ;


				// DB_CREATE_MAINTAIN_PL through DB_CREATE_WARNING, and MI_52_LOAD_FILE_INFO and
				// MI_53_SEARCH_FILE below, are questions asking for an answer before going on,
				// about keeping playlists or stopping a running job.
				case MSG_RENNORIO.DB_CREATE_MAINTAIN_PL:
					return "Keep all existing playlist information?";

				case MSG_RENNORIO.DB_CREATE_PL_E_ABORT:
					return "The create database is not yet complete.\nAll playlist will be deleted.\nAre you sure you want to exit?";

				case MSG_RENNORIO.DB_CREATE_CONT_ABORT:
					return "The create database is not yet complete.\nAll playlist will be deleted.\nAre you sure you want to exit?";

				case MSG_RENNORIO.DB_CREATE_PL_I_ABORT:
					return "The create database is not yet complete.\nPlaylist will be deleted.\nAre you sure you want to exit?";

				case MSG_RENNORIO.DB_CREATE_WARNING:
					return "Warning! All Playlists will be lost, Continue?";
				
				case MSG_RENNORIO.REG_CONT_NOT_EXIST:
					return "The file does not exist.";

				case MSG_RENNORIO.ERR_PLAYLIST_REGIST_BROKEN:
					return "The playlist could not be saved.\nThe playlist file has been deleted.";

				case MSG_RENNORIO.MI_52_LOAD_FILE_INFO:
					return "Stop loading the music file information?";

				case MSG_RENNORIO.MI_53_SEARCH_FILE:
					return "Stop searching for music files?";

			}
			return "";
			
		}
		
	}
}

/*
 * Holds application-wide constants and a few mutable static fields shared across the program:
 * display names, merge type labels, file dialog filters, list move steps, selection codes and
 * split limits.
 */
namespace CymeTro.RenvaLin
{
    public static class DTInfo
    {
        public const string APP_NAME = "CymeTro Split Merge Pro";
        public const string APP_MSG_TITLE = "CymeTro Message";
        public const string APP_MODULE_MERGE = "File Merge";
        public const string APP_MODULE_SPLIT = "File Split";
        public const string APP_MODULE_NONE = "None";

        public const string MERGE_FILE_TEXT_FILES = "Text Files";
        public const string MERGE_FILE_MP3 = "MP3 Files";
        public const string MERGE_FILE_WORD = "MS Office Doc";
        public const string MERGE_FILE_TYPE_RETAIN_KEEP_LAST_SETTING = "Keep Last Setting";
        
        /// <summary>
        /// Filters use the file dialog format of description|pattern pairs, with several patterns
        /// in one pair separated by ';'.
        /// </summary>
        public const string MERGE_FILE_EXT_FILTER_TEXT_FILE = "Text files (*.txt)|*.txt;*.sql|All Files(*.*)|*.*";
        public const string MERGE_FILE_EXT_FILTER_MP3_FILE = "MP3 files (*.mp3)|*.mp3;*.mpg";
        public const string MERGE_FILE_EXT_FILTER_WORD_DOC = "Word Document (*.docx;*.doc)|*.doc;*.docx";

        /// <summary>
        /// Extensions are upper case and have no leading dot.
        /// </summary>
        public const string MERGE_FILE_EXT_WORD_DOC = "DOC";
        public const string MERGE_FILE_EXT_WORD_DOCX = "DOCX";
        public const string MERGE_FILE_EXT_MP3_MP3 = "MP3";
        public const string MERGE_FILE_EXT_MP3_MPG = "MPG";
        
        /// <summary>
        /// Public and static, so any code may reassign it and every reader sees the latest value.
        /// </summary>
        public static MergeType CurrentMergeType;
        
        /// <summary>
        /// Signed step added to a list index when a file is moved: -1 for MOVE_UP, toward the
        /// top of the list, and +1 for MOVE_DOWN.
        /// </summary>
        public const int MOVE_UP = -1;
        public const int MOVE_DOWN = 1;
        
        public const int SELECTION_SELECT_FILES = 10;
        public const int SELECTION_ALL_SELECTED_FILES = 20;
        public const int SELECTION_REMOVE_SELECTED_FILES = 30;
        public const string FILE_EXTENTION_ARRAY_SEPARATOR = "|";

        public const int BUTTON_VERT_SPACE_MOVE = 2;

        /// <summary>
        /// These public flags start false and the name part empty; they keep their values until
        /// some code assigns them.
        /// </summary>
        public static bool selectionMadeNotMerged = false;
        public static bool selectionMadeNotSplit = false;
        public static string gSplitFileNamePart = "";

        public const string SPLIT_SPLIT_FILE_EXTENTION = "BBS";
        /// <summary>
        /// Split counts range from 2 to 10,000 pieces, defaulting to 2.
        /// </summary>
        public const int SPLIT_SPLIT_DEFAULT_FILE_CHUNKS = 2;
        public const int SPLIT_SPLIT_MIN_FILE_CHUNKS = 2;
        public const int SPLIT_SPLIT_MAX_FILE_CHUNKS = 10000;
        public const int SPLIT_SPLIT_FILE_CHUNK_MIN_SIZE = 1;

        /// <summary>
        /// Single shared instances created when DTInfo is first initialized.
        /// </summary>
        public static COptions coptionObj = new COptions();
        public static CBBAdvancedOptions cBBAdvancedOptionsObj = new CBBAdvancedOptions();
    } //end of DTInfo
}

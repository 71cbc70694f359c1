/*
 * Shared values for the relay: names of settings read from the web config, delimiters for building
 * and splitting file names, event lists and URL lists, and the element names used in the saved
 * push XML.
 */
namespace PushRelayWebservice {
	public class Constants {
		public Constants() {
		}

		/// <summary>
		/// The first six fields are keys looked up in AppSettings, not values themselves.
		/// </summary>
		public static string PATHTOSAVEPUSH="PathToSavePush";
		public static string NUMBER_OF_PUSHES_TO_DISPLAY="NumberOfPushesToDisplay";
		public static string REQUEST_TIMEOUT="RequestTimeout";
		public static string IPADDRESS="IpAddress";
		public static string SENDPUSHFROMSTRING="SendPushFromString";
		public static string PUSHRELAYWS_PATH="PushRelayWebservicePath";
		/// <summary>
		/// Appended to the configured save path when it lacks a trailing backslash, so the
		/// generated file name joins onto it directly.
		/// </summary>
		public static string PATHDELIMITER=@"\";
		public static string EVENTS_DELIMITER=",";
		public static string FILENAME_DELIMITER="_";
		public static string DATETIME_DELIMETER=".";
		/// <summary>
		/// Separates the write timestamp from the full path in each entry that findLatestPushFile
		/// returns. After a split, FILE_TIMESTAMP_POS and FILENAME_POS pick out the two parts.
		/// </summary>
		public static string FILEIINFO_DELIMETER="|";
		public static string HOUR="h";
		public static string MINUTE="m";
		public static string SECOND="s";
		public static string MSECONDS="ms";
		public static int FILE_TIMESTAMP_POS=0;
		public static int FILENAME_POS=1;
		public static string XML_FILE_EXTN=".xml";
		public static string HTML_FILE_EXTN=".html";
		public static string WILDCARD="*";
		/// <summary>
		/// Suffix for the per-event setting key, so event 42 reads the key "42-dataprovider".
		/// </summary>
		public static string APPSETTING_DATAPROVIDER_KEY="-dataprovider";
		public static char URL_DELIMITER_CHARACTER=',';
		public static int LATEST_PUSH_INDX=1;
		public static string COLON=":";
		public static string DOUBLE_BACKSLASH=@"\\";
		public static string BACKSLASH=@"\";
		public static string DOUBLE_FORWARDSLASH=@"//";
		public static string FORWARDSLASH=@"/";
		/// <summary>
		/// Length of a drive prefix such as "C:", which getSharedFilename removes starting one
		/// character before the colon.
		/// </summary>
		public static int DRIVEPATHCOUNT=2;
		public static string FILE_PROTOCOL=@"file:/";


		//Node names for the push
		public static string PUSH_ROOT_NODE="Push";
		public static string EVENTS_NODE="Events";
		public static string DATAFEEDID_NODE="DatafeedId";
		public static string XMLDATA_NODE="XmlData";
		public static string MESSAGEID_NODE="MessageId";

	}
}

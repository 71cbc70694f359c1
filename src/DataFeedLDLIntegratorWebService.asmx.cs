namespace PushRelayWebservice {
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.Services;
	using System.Xml;
	using GoldPocket.Util.Tracing;
	using System.Configuration;
	using System.Text;

	/// <summary>
	/// This webservice when called will forward the WebService invoke
	/// within the context of the DataProvider Webservice
	/// </summary>
	public class DataFeedLDLIntegratorWebService : System.Web.Services.WebService {
		private System.ComponentModel.IContainer components = null;

		public DataFeedLDLIntegratorWebService() {
			InitializeComponent();
		}

		private void InitializeComponent() {
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[WebMethod]
		public string IntegrateDataFeedForEvents(Int32[] eventIdArray, Int32 datafeedId, String xmlDataFeed, string messageId) {
			// The push is written to disk first because the HTML form's file name is derived from
			// the returned XML file name. Both saves only trace their failures, so the reply below
			// reports success either way.
			TraceWrapper.TraceInfo("Got push for Datafeed Id: "+datafeedId+" and Message Id: "+messageId);

			//Saving push
			string filename=FileOperations.writePushTodisk(eventIdArray,datafeedId, xmlDataFeed,messageId);

			//Saving push as html form
			HTMLOperations.savePushAsForm(filename,eventIdArray,datafeedId, xmlDataFeed, messageId);

			// Joins the ids with commas, e.g. {10072,10189} gives "10072,10189".
			string events=string.Empty;
			for (int i=0;i<eventIdArray.Length;i++) {
				if (events.Length>0) {
					events+=Constants.EVENTS_DELIMITER;
				}
				events+=eventIdArray[i].ToString();
			}

			StringBuilder result=new StringBuilder();
			result.Append("Status: Success for Message ID: ");
			result.Append(messageId);
			result.Append(".\n");
			result.Append("Events: ");
			result.Append(events);
			result.Append(" has been processed by the Remote Infuse node.");
			return result.ToString();
		}

		[WebMethod]
		public string IntegrateDataFeedForEvent(Int32 eventId, Int32 datafeedId, String xmlDataFeed, string messageId, string expiredItemList) {
			// Wraps the single id in a one-element array so both entry points go through the same
			// save path.
			return IntegrateDataFeedForEvents(new int[1]{eventId},datafeedId, xmlDataFeed,messageId);
		}

		[WebMethod]
		// to be used for testing
		public string TestPushMethod() {
			int[] eventIdArray=new int[2]{10072,10189};
			int datafeedId=1;
			string xmlDataFeed=string.Empty;

			// The sample push is read from the local web server. A load failure is traced and
			// rethrown to the caller.
			try {
				XmlDocument doc=new XmlDocument();
				doc.Load("http://localhost/PushRelayWebservice/push.xml");
				xmlDataFeed=doc.InnerXml;
			} catch (Exception ex) {
				TraceWrapper.TraceError(ex.ToString());
				throw;
			}
			string messageId="test";
			return IntegrateDataFeedForEvents(eventIdArray,datafeedId, xmlDataFeed,messageId);
		}

		/// <summary>
		/// Used to resubmit the push to the data provider(If the infuse systems were in "putAside" mode)
		/// </summary>
		/// <param name="push">Formatted push(format for the push will be discovered once everyone is using this service)</param>
		/// <returns>Status message after attempting to send the push</returns>
		[WebMethod]
		public string SendPushFromString(string push) {
			// The string must be a Push document laid out as createXML writes it, with element
			// names taken from Constants.
			FileOperations.pushInfo info=FileOperations.extractPush(push);
			return PushRequest.sendPush(info.events,info.datafeedId, info.xmlData,info.messageId);
		}

		/// <summary>
		/// Used to find the last 'X' number of pushes. The amount is customized via a string key in the web.config file
		/// </summary>
		/// <returns> 'X' Number of pushes along with a form that will be used to resubmit the push if necessary.</returns>
		[WebMethod]
		public void GetLastFewPushes() {
			// A missing setting converts to 0, so no rows are listed. A non-numeric value throws
			// FormatException.
			int numberOfPushes=System.Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings[Constants.NUMBER_OF_PUSHES_TO_DISPLAY]);

			// We only want to spit out html files. As we query push files in one format, and provide to users in another format
			ArrayList fileList=FileOperations.findLatestPushFile(numberOfPushes, Constants.HTML_FILE_EXTN);
			string pushes = "<html><body>";
			pushes += "Latest pushes: ";
			pushes += "<br>";
			pushes += "<table align='center' border='1'> <tr> <th>FileCreation TimeStamp</th> <th>FileName</th> </tr>";
			for (int i=0;i<fileList.Count;i++) {
				// converts the filelist into the filename and timestamp
				string[] fileFragments = ((string)fileList[i]).Split(Constants.FILEIINFO_DELIMETER.ToCharArray());
				// Each entry is "timestamp|path", split on '|'.
				string filetimestamp=fileFragments[Constants.FILE_TIMESTAMP_POS];
				string filename=fileFragments[Constants.FILENAME_POS];
				string sharedFileName=FileOperations.getSharedFilename(filename);
				pushes += "<tr>";
				pushes += "<td>" + filetimestamp + "</td>";
				pushes += "<td><A href='" + sharedFileName + "'>" + sharedFileName + "</A></td>";
				pushes += "</tr>";
			}
			pushes += "</table>";
			pushes += "</body></html>";
			// The page is written straight to the response, which is why the method returns void.
			Context.Response.Write(pushes); 
			
		}
	}
}

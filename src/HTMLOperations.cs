namespace PushRelayWebservice {
	using System;
	using GoldPocket.Util.Tracing;
	using System.Xml;
	using System.Configuration;
	using System.IO;

	/// <summary>
	/// This function will have all the operation required to generate the HTML form and write it to disk
	/// </summary>
	public class HTMLOperations {
		public HTMLOperations() {
			
		}
		// Once the html file is written it will try and use the PushRelayWebservice::Push page to resend the saved data
		public static void savePushAsForm(string xmlFilename,int[] eventIdArray, int datafeedId, string xmlDataFeed,string messageId) {
			// Generates the saved html file
			string filename = xmlFilename.Replace(Constants.XML_FILE_EXTN,Constants.HTML_FILE_EXTN);
			// The HTML file sits beside the XML file under the same name. GetLastFewPushes lists
			// only these .html files.
			TraceWrapper.TraceInfo("Saving push to "+filename);
			try {
				// Generates the xmldocument to be forwarded
				XmlDocument doc=FileOperations.createXML(eventIdArray,datafeedId, xmlDataFeed,messageId);
				
				// Get the webservice path to resubmit the data
				string pushrelayWSPath=ConfigurationSettings.AppSettings[Constants.PUSHRELAYWS_PATH];
				if (!pushrelayWSPath.EndsWith(Constants.FORWARDSLASH) && !pushrelayWSPath.EndsWith(Constants.DOUBLE_FORWARDSLASH)) {
					pushrelayWSPath+=Constants.FORWARDSLASH;
				}
				// The form posts its "push" field to SendPushFromString. The field name must match
				// that web method's parameter name.
				string pushOriginalPath=pushrelayWSPath+Constants.SENDPUSHFROMSTRING;
				string sharedXmlFilename=FileOperations.getSharedFilename(xmlFilename);
				sharedXmlFilename=sharedXmlFilename.Replace(Constants.DOUBLE_BACKSLASH,Constants.FORWARDSLASH);
				sharedXmlFilename=sharedXmlFilename.Replace(Constants.BACKSLASH,Constants.FORWARDSLASH);
				sharedXmlFilename=Constants.FILE_PROTOCOL+sharedXmlFilename;
				
				string htmlForm="<html><body><form name='savedPush'"
					+"action='"+pushOriginalPath+"'"
					+" method='post'>"
					+"<input type='submit' value='Send Push'><br> <br>Push data file: <A href="+sharedXmlFilename+">"+sharedXmlFilename+"</A>"
					+"<br> <br>Push to be sent: <textarea cols ='500' rows='200' name='push' wrap='on'>"
					+doc.InnerXml
					+"</textarea></form></body></html>";

				// CreateNew throws if the file already exists. That error is traced like any
				// other.
				FileStream fs=new FileStream(filename,FileMode.CreateNew);
				StreamWriter writer=new StreamWriter(fs);
				writer.WriteLine(htmlForm);
				writer.Close();
			} catch (Exception ex) {
				TraceWrapper.TraceError("Error while saving file: "+filename+" "+ex.ToString());
			}
		}
	}
}

namespace PushRelayWebservice {
	using System;
	using System.Collections;
	using System.Configuration;
	using System.IO;
	using System.Xml;
	using GoldPocket.Util.Tracing;

	/// <summary>
	/// Summary description for FileOperations.
	/// </summary>
	public class FileOperations {
		public FileOperations() {
		}

		/// <summary>
		///  Function will save the incoming pushXML to disk
		/// </summary>
		/// <param name="xmlString">PushXML from feedtask</param>
		/// <returns>Filename where the file was saved</returns>
		public static string saveXMLDataTodisk(string xmlString) {
			string filename=string.Empty;
			// A missing PathToSavePush setting makes path null, so EndsWith throws and the method
			// returns an empty name.
			try {
				// Step 1: Getting path from web.config file
				string path=ConfigurationSettings.AppSettings[Constants.PATHTOSAVEPUSH];

				// Step 2: Add '\' to path. The setting are in web.config do not have the '\' at the end
				if (!path.EndsWith(Constants.PATHDELIMITER)) {
					path+=Constants.PATHDELIMITER;
				}

				//Step 3: Create the directory if it does not exist
				if (!System.IO.Directory.Exists(path)) {
					System.IO.Directory.CreateDirectory(path);
				}

				//Step 4: Initialize the file name
				filename=path+getFileName();

				//Step 5: Save the file on disk
				XmlDocument doc=new XmlDocument();
				// Stops LoadXml from resolving external resources named in the incoming document.
				doc.XmlResolver=null;
				doc.LoadXml(xmlString);
				doc.Save(filename);
			} catch (Exception ex) {
				TraceWrapper.TraceError("Error while saving xml file: "+filename+" "+ex.ToString());
				// Callers must treat an empty name as "not saved".
				filename=string.Empty;
			}
			return filename;
		}

		//pushXML written to disk
		public static string writePushTodisk(Int32[] eventIdArray, Int32 datafeedId, string xmlDataFeed,string messageId) {
			string filename=string.Empty;
			// Once step 4 has built the name, it is returned even if building or saving the
			// document fails.
			try {
				// Step 1: Getting path from web.config file
				string path=ConfigurationSettings.AppSettings[Constants.PATHTOSAVEPUSH];

				// Step 2: Add '\' to path. The setting are in web.config do not have the '\' at the end
				if (!path.EndsWith(Constants.PATHDELIMITER)) {
					path+=Constants.PATHDELIMITER;
				}

				//Step 3: Create the directory if it does not exist
				if (!System.IO.Directory.Exists(path)) {
					System.IO.Directory.CreateDirectory(path);
				}

				//Step 4: Initialize the file name
				filename=path+getFileName();

				TraceWrapper.TraceInfo("Writing push to file: "+filename);
				//Step 5: Save the file on disk
				XmlDocument doc=createXML(eventIdArray,datafeedId, xmlDataFeed,messageId);
				doc.Save(filename);
			} catch (Exception ex) {
				TraceWrapper.TraceError("Error while saving push to disk: "+ex.ToString());
			}
			return filename;
		}

		// function returns XMLDocument that represents the push sent over from the feedtask
		public static XmlDocument createXML(Int32[] eventIdArray, Int32 datafeedId, string xmlDataFeed,string messageId) {
			// Builds
			// <Push><Events>10072,10189</Events><DatafeedId>1</DatafeedId><XmlData>...</XmlData><MessageId>test</MessageId></Push>.
			// extractPush and getEventIdsForPush read these element names back.
			try {
			XmlDocument doc=new XmlDocument();
			XmlElement rootNode=doc.CreateElement(Constants.PUSH_ROOT_NODE);
			XmlElement events=doc.CreateElement(Constants.EVENTS_NODE);

			string allevents = string.Empty;
			for (int i=0;i<eventIdArray.Length;i++) {
				if (allevents.Length>0) {
					allevents+=Constants.EVENTS_DELIMITER;
				}
				allevents+=eventIdArray[i].ToString();
			}
			events.InnerText=allevents;
			rootNode.AppendChild(events);

			XmlElement datafeed=doc.CreateElement(Constants.DATAFEEDID_NODE);
			datafeed.InnerText=datafeedId.ToString();
			rootNode.AppendChild(datafeed);

			XmlElement data=doc.CreateElement(Constants.XMLDATA_NODE);
			// InnerText escapes the feed's markup, so the feed is stored as text, not as child
			// elements.
			data.InnerText=xmlDataFeed;
			rootNode.AppendChild(data);
			
			XmlElement message=doc.CreateElement(Constants.MESSAGEID_NODE);
			message.InnerText=messageId;
			rootNode.AppendChild(message);
			
			doc.AppendChild(rootNode);

			return doc;
			}catch(Exception ex) {
				throw ex;
			}
		}

		// Given the number of files this function will return an arraylist which will contain the latest files written to path dicatated by the webconfig file
		public static ArrayList findLatestPushFile(int numberOfFiles, string extn) {
			try {
				//Retrieve the saved pushes PATH. In case the setup scripts have not changed the permissions on the folder or the path does not exists the service will not execute successfully
 				string path=ConfigurationSettings.AppSettings[Constants.PATHTOSAVEPUSH];

				// If you were able to store the saved push you should be able to read the saved files* to get the last X pushes from the feedtask to the webservice
				if (Directory.Exists(path)) {
					// Matches "*" + extn, e.g. "*.html". The path needs no trailing delimiter
					// here.
					string[] fileList=Directory.GetFiles(path,Constants.WILDCARD+extn);
					DateTime[] writeTimes=new DateTime[fileList.Length];
					for (int i=0;i<fileList.Length;i++) {
						writeTimes[i]=new FileInfo(fileList[i]).LastWriteTime;
					}
					// Files written at the same time both stay in the list
					Array.Sort(writeTimes,fileList);

					ArrayList requestedFiles=new ArrayList();
					// Walks back from the end so the newest comes first. It stops early when there
					// are fewer files than requested, e.g. 3 files with 5 requested give 3
					// entries.
					for(int i=0;i<numberOfFiles;i++) {
						if (fileList.Length-i-1<0) { 
							break; 
						}
						string filename=fileList[fileList.Length-i-1];
						
						// The timestamp uses the current culture's format. It must not contain
						// '|', or the split in GetLastFewPushes shifts.
						string filetimestamp=writeTimes[fileList.Length-i-1].ToString();
						requestedFiles.Add(filetimestamp+Constants.FILEIINFO_DELIMETER+filename);
					}
					return requestedFiles;
				} else {
					TraceWrapper.TraceInfo(path+" does not exist.");
				}

			} catch (Exception ex) {
				TraceWrapper.TraceError("Error while finding latest push file: "+ex.ToString());
			}

			// Empty when the folder is missing or any error occurs.
			return new ArrayList(); // Returning an empty ArrayList in case of an error, we do not expect this to ever happen, but better then returning a null
		}

		/// <summary>
		/// Opens up the given file and Returns the event ids in the push file
		/// </summary>
		/// <param name="filename">Path and filename for file</param>
		/// <returns>Array of event Ids in push file</returns>
		public static String[] getEventIdsForPush(string filename) {
			try {
				if (File.Exists(filename)) {
					XmlDocument doc=new XmlDocument();
					doc.Load(filename);

					// You might wish to update this line based on the format of your push file
					XmlNodeList events=doc.GetElementsByTagName(Constants.EVENTS_NODE);	
					// Split keeps empty pieces, so an empty Events element yields one empty
					// string.
					if (events.Count>0) {
						// We are using the ',' character as the event string delimiter. You could use whatever you choose
						return events[0].InnerText.Split(Constants.EVENTS_DELIMITER.ToCharArray());
					}
				} else {
					TraceWrapper.TraceInfo(filename+" does not exist.");
				}
			} catch (Exception ex) {
				TraceWrapper.TraceError("Error while getting the events from file: "+filename+" "+ex.ToString());
			}
			return new string[0]; // Return empty string array in case of an error
		}

		// Function will extract the product ids from the push saved
		public static string[] getProductsForPush(string filename) {
			try {
				if (File.Exists(filename)) {
					XmlDocument doc=new XmlDocument();
					doc.Load(filename);

					// You might wish to update this line based on the format of your push file
					XmlNodeList dataNode=doc.GetElementsByTagName(Constants.XMLDATA_NODE);	
					if (dataNode.Count>0) {
						// Load xml data directly from the push
						XmlDocument newDoc=new XmlDocument();
						// InnerText turns the escaped text back into markup before parsing. Text
						// that is not well formed throws and is traced.
						newDoc.LoadXml(dataNode[0].InnerText);
	
						/* At this point you have all the data that was passed by the feedtask to you. 
						 * The data is in standard form being under development to be forwarded via anotherpush to the datafeedprovider  
						 * */
										}
				} else {
					TraceWrapper.TraceInfo(filename+" does not exist.");
				}
			} catch (Exception ex) {
				TraceWrapper.TraceError("Error while getting the events from file: "+filename+" "+ex.ToString());
			}
			return new string[0]; // Return empty string array in case of an error
		}

		/// <summary>
		/// Parses the given push string and returns the information it holds
		/// </summary>
		/// <param name="push">Push in xml form</param>
		/// <returns>Packaged info from push</returns>
		public static pushInfo extractPush(string push) {
			try {
				XmlDocument doc=new XmlDocument();
				doc.XmlResolver=null;
				// External resources in the posted push are not resolved.
				doc.LoadXml(push);

				int[] eventids=new int[0];
				// You might wish to update this line based on the format of your push file
				XmlNodeList events=doc.GetElementsByTagName(Constants.EVENTS_NODE);	
				if (events.Count>0) {
					string[] eventlist=events[0].InnerText.Split(Constants.EVENTS_DELIMITER.ToCharArray());
					// We are using the ',' character as the event string delimiter. You could use whatever you choose
					eventids=new int[eventlist.Length];
					for (int i=0;i<eventlist.Length;i++) {
						// An empty or non-numeric piece, as in "10072,,10189", throws, and the
						// whole push falls back to the default below.
						eventids[i]=Convert.ToInt32(eventlist[i]);
					}
				}

				// Find the append id - This is datafeedid for LDL integration
				int datafeedid=-1;
				// datafeedid stays -1 when the element is absent.
				XmlNodeList appendIdList=doc.GetElementsByTagName(Constants.DATAFEEDID_NODE);
				if (appendIdList.Count>0) {
					datafeedid=Convert.ToInt32(appendIdList[0].InnerText);
				}

				string xmlData=string.Empty;
				// You might wish to update this line based on the format of your push file
				XmlNodeList xmlDataList=doc.GetElementsByTagName(Constants.XMLDATA_NODE);
				if (xmlDataList.Count>0) {
					// InnerXml keeps the content entity-escaped, e.g. "&lt;a/&gt;", where
					// InnerText would give "<a/>".
					xmlData=xmlDataList[0].InnerXml;
				}

				string messageId=string.Empty;
				XmlNodeList msgidNodeList=doc.GetElementsByTagName(Constants.MESSAGEID_NODE);
				if (msgidNodeList.Count>0) {
					messageId=msgidNodeList[0].InnerText;
				}

				return new pushInfo(eventids, datafeedid, xmlData,messageId);
			} catch (Exception ex) {
				TraceWrapper.TraceError("Error while extracting info from push: "+ex.ToString());
			}
			// On failure events is null and datafeedId is 0, unlike the -1 used for a missing
			// element.
			return new pushInfo(null, 0,string.Empty,string.Empty);
		}
		
		// Just simple convert the local filename to the filename accessible by other systems
		public static string getSharedFilename(string filename) {
			// Only a colon after the first character counts as a drive. For example
			// "D:\Pushes\a.xml" has its colon at 1, so Remove(0,2) leaves "\Pushes\a.xml" before
			// the share prefix is added.
			int index=filename.IndexOf(Constants.COLON);
			if (index>0) {
				filename=filename.Remove(index-1,Constants.DRIVEPATHCOUNT); // Remove the drive letter as the file is accessed through the configured ip address instead of the local drive
			}
			return Constants.DOUBLE_BACKSLASH+ConfigurationSettings.AppSettings[Constants.IPADDRESS]+Constants.BACKSLASH+filename;
		}

		/// <summary>
		/// used to generate the xml filename that the PushRelayWebservice Service will save
		/// will save file in this pattern 2.27.2004_7h41m12s8ms_[unique id].xml
		/// </summary>
		private static string getFileName() {
			// UTC, with no zero padding. The 32-hex-digit GUID ("N" format) keeps names distinct
			// even within the same millisecond.
			DateTime currentTime=System.DateTime.UtcNow;
			//Used for file naming during push saving
			return currentTime.Date.Month.ToString()+Constants.DATETIME_DELIMETER+currentTime.Date.Day.ToString()
				+Constants.DATETIME_DELIMETER+currentTime.Date.Year.ToString()+Constants.FILENAME_DELIMITER
				+currentTime.Hour.ToString()+Constants.HOUR+currentTime.Minute.ToString()+Constants.MINUTE
				+currentTime.Second.ToString()+Constants.SECOND+currentTime.Millisecond.ToString()+Constants.MSECONDS
				+Constants.FILENAME_DELIMITER+Guid.NewGuid().ToString("N")+Constants.XML_FILE_EXTN;
		}

		/// <summary>
		/// Carries the four fields of a parsed push from extractPush to sendPush.
		/// </summary>
		public struct pushInfo {
			public int[] events;
			public int datafeedId;
			public string xmlData;
			public string messageId;
			public pushInfo(int[] events,int datafeedId,string xmlData,string messageId) {
				this.events=events;
				this.datafeedId=datafeedId;
				this.xmlData=xmlData;
				this.messageId=messageId;
				}
		}
	}
}

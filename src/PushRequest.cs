namespace PushRelayWebservice {
	using System;
	using GoldPocket.Util.Tracing;
	using System.Configuration;
	using PushRelayWebservice.DataProviderWebservice;


	public class PushRequest {
		
		public PushRequest() {
			
		}
		// you will call this function with the push information driven from the push request
		public static string sendPush(int[] events, int datafeedId, string xmlDataFeed,string messageId) {
			// Each event is sent on its own, to its own configured URL list.
			for(int i=0;i<events.Length;i++) {
				// Step 1: Find all the datafeedprovider urls stored in the web.config file that will need to handle this event
				string[] urlList=FindDataProviderURL(events[i],1);
				TraceWrapper.TraceInfo("Got "+urlList.Length+" Url's to send the push.");
				// Step 2: Use the DataFeedDataProvider webservice to send over the information for this event
				SendDataToDataProvider(new int[1]{events[i]}, datafeedId, xmlDataFeed, messageId, urlList);
			}	
			// Fixed text whatever happened. Per-URL errors appear only in the trace.
			return "Attempted to send push to dataProvider";
		}

		// This function will extract the URLs from webconfig file for the event id, Dive into this function if you want to see how the URLs are read from the
		// webconfig file
		private static string[] FindDataProviderURL(int eventId, int datafeedId) {

			// How the number of Event id calls are received
			//  When the service was initially configured, the client sets the number for each event name in a appsetting string key. 
			//  Example for event id 1 the number will be set as "1-dataprovider". So choose the key as '[eventid]-dataprovider'

			// Create the key based on event
			string key=eventId+Constants.APPSETTING_DATAPROVIDER_KEY; 

			// Extract the URL from the appsetting
			string urlList=ConfigurationSettings.AppSettings[key];
			// With no "[eventid]-dataprovider" setting, the event gets no URLs and is skipped.
			if (urlList==null) { 
				return new string[0];
			}
			// Split the return list by the delimeter: Urls received in this format - http://url/webservice1.asmx,http://url/webservice2.asmx
			return urlList.Split(Constants.URL_DELIMITER_CHARACTER);
		}
		
		// This function will take the raw data received from the feedtask(push) and forward it to the data provider webservice running at the URLs received
		private static void SendDataToDataProvider(int[] events,int datafeedId,string xmlDataFeed, string messageId,  string[] urlList) {
				// Each URL has its own try block, so one failing provider does not stop the rest.
				for(int j=0;j<urlList.Length;j++) {
				try {
					// RequestTimeout is read again for every URL and is used as milliseconds.
					TraceWrapper.TraceInfo("Sending push to data provider at: "+urlList[j]);

					// Step 1: Creation of the proxy webservice
					DataFeedIntegrationService ws=new DataFeedIntegrationService();

					// Step 2: Set the timeout for the connection
					ws.Timeout=Convert.ToInt32(ConfigurationSettings.AppSettings[Constants.REQUEST_TIMEOUT]);	

					// Step 3: Set the url
					ws.Url=urlList[j];

					// Step 4: Send the request to the dataprovider webservice
					string returnStatus=ws.IntegrateDataFeedForEvents(events,datafeedId, xmlDataFeed,messageId);
					TraceWrapper.TraceInfo("Recieved response: "+returnStatus);
				} catch (Exception ex) {
					TraceWrapper.TraceError("Error while sending push to url: "+urlList[j] +" "+ex.ToString());
				}
			}
		}
	}
}

<%-- Stand-in for the data provider's web service, another system's server that the relay forwards pushes to.
     It answers with what it received, so that a relayed push can be seen in the relay's trace. --%>
<%@ WebService Language="C#" Class="DataFeedIntegrationService" %>
using System;
using System.Web.Services;

[WebService(Namespace="http://tempuri.org/")]
public class DataFeedIntegrationService : WebService {
	[WebMethod]
	public string IntegrateDataFeedForEvents(int[] eventIdArray, int datafeedId, string xmlDataFeed, string messageId) {
		return "Data provider got events "+string.Join(",", Array.ConvertAll(eventIdArray, id => id.ToString()))
			+" for datafeed "+datafeedId+" and message "+messageId+" with "+xmlDataFeed.Length+" characters of data";
	}
}

<%@ WebService Language="C#" Class="PushRelayWebservice.DataFeedLDLIntegratorWebService" %>

<%@ Application Inherits="PushRelayWebservice.Global" %>

/*
 * SOAP client proxy for the data provider's integration service. Each synchronous method packs its
 * arguments into an object array and calls Invoke with the operation name. It then casts the first
 * returned element to the result type. Each Begin/End pair does the same through BeginInvoke and
 * EndInvoke, so an End call needs the IAsyncResult from its matching Begin. PushRequest creates
 * one instance per configured URL, overrides Url and Timeout, and then calls
 * IntegrateDataFeedForEvents.
 */
namespace PushRelayWebservice.DataProviderWebservice {
    using System;
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DataFeedIntegrationServiceSoap", Namespace="http://tempuri.org/")]
    public class DataFeedIntegrationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The constructor only sets a default endpoint. Timeout keeps the base class default
        /// unless a caller assigns it, as SendDataToDataProvider does from the RequestTimeout
        /// setting.
        /// </summary>
        public DataFeedIntegrationService() {
            // SendDataToDataProvider replaces this with each URL from its list before invoking, so
            // this address is reached only by callers that leave Url unchanged.
            this.Url = "http://localhost/DataProviderWebService/DataFeedIntegrationService.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IntegrateDataFeedForEvent", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string IntegrateDataFeedForEvent(int eventId, int datafeedId, string xmlDataFeed, string messageId) {
            // Invoke matches array values to this method's declared parameters by position, so the
            // order must follow the signature: eventId, datafeedId, xmlDataFeed, messageId.
            object[] results = this.Invoke("IntegrateDataFeedForEvent", new object[] {
                        eventId,
                        datafeedId,
                        xmlDataFeed,
                        messageId});
            // Element 0 of the results array holds the operation's return value. Methods with no
            // out parameters get a one-element array.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIntegrateDataFeedForEvent(int eventId, int datafeedId, string xmlDataFeed, string messageId, System.AsyncCallback callback, object asyncState) {
            // Starts the request without blocking and returns at once. The callback runs when the
            // response arrives, and asyncState travels with the returned IAsyncResult.
            return this.BeginInvoke("IntegrateDataFeedForEvent", new object[] {
                        eventId,
                        datafeedId,
                        xmlDataFeed,
                        messageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndIntegrateDataFeedForEvent(System.IAsyncResult asyncResult) {
            // Blocks until the call begun by BeginIntegrateDataFeedForEvent completes, and raises
            // any SOAP fault or transport error from that call here rather than at Begin.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IntegrateDataFeedForEvents", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string IntegrateDataFeedForEvents(int[] eventIdArray, int datafeedId, string xmlDataFeed, string messageId) {
            // The int array goes as one parameter, so events {10072, 10189} travel in a single
            // request. PushRequest instead passes one-element arrays, which makes one request per
            // event per URL.
            object[] results = this.Invoke("IntegrateDataFeedForEvents", new object[] {
                        eventIdArray,
                        datafeedId,
                        xmlDataFeed,
                        messageId});
            // The cast assumes a string reply. A SOAP fault never reaches this line, because
            // Invoke throws first.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIntegrateDataFeedForEvents(int[] eventIdArray, int datafeedId, string xmlDataFeed, string messageId, System.AsyncCallback callback, object asyncState) {
            // Same argument order as the synchronous call. Only the callback and state are added,
            // and they are not sent to the service.
            return this.BeginInvoke("IntegrateDataFeedForEvents", new object[] {
                        eventIdArray,
                        datafeedId,
                        xmlDataFeed,
                        messageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndIntegrateDataFeedForEvents(System.IAsyncResult asyncResult) {
            // Must receive the IAsyncResult from BeginIntegrateDataFeedForEvents. One from a
            // different operation would not match this method's response shape.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/LoadEvent", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string LoadEvent(int eventId) {
            // A single argument still needs an array, because Invoke always takes its parameters
            // as object[].
            object[] results = this.Invoke("LoadEvent", new object[] {
                        eventId});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginLoadEvent(int eventId, System.AsyncCallback callback, object asyncState) {
            // The callback can read the string result only by calling EndLoadEvent with the
            // IAsyncResult it receives.
            return this.BeginInvoke("LoadEvent", new object[] {
                        eventId}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndLoadEvent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ClearVersionIDConfigForEvent", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearVersionIDConfigForEvent(int eventId) {
            // This is a void operation, so the results array is discarded. Failures still surface
            // as exceptions thrown by Invoke.
            this.Invoke("ClearVersionIDConfigForEvent", new object[] {
                        eventId});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginClearVersionIDConfigForEvent(int eventId, System.AsyncCallback callback, object asyncState) {
            // Pairs with EndClearVersionIDConfigForEvent, which must be called to learn whether
            // the remote call failed.
            return this.BeginInvoke("ClearVersionIDConfigForEvent", new object[] {
                        eventId}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndClearVersionIDConfigForEvent(System.IAsyncResult asyncResult) {
            // There is nothing to return, but the call still rethrows any error from the remote
            // operation.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ClearAllVersionIDConfigs", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearAllVersionIDConfigs() {
            // Empty array rather than null, matching an operation that takes no parameters.
            this.Invoke("ClearAllVersionIDConfigs", new object[0]);
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginClearAllVersionIDConfigs(System.AsyncCallback callback, object asyncState) {
            // Starts the call in the background. Completion and any error become visible only
            // through EndClearAllVersionIDConfigs.
            return this.BeginInvoke("ClearAllVersionIDConfigs", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public void EndClearAllVersionIDConfigs(System.IAsyncResult asyncResult) {
            // Completes the begun call and surfaces its failure if there was one.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ClearAllIDVersioningHistory", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ClearAllIDVersioningHistory() {
            // Same no-argument pattern as ClearAllVersionIDConfigs, under a different operation
            // name and SOAPAction.
            this.Invoke("ClearAllIDVersioningHistory", new object[0]);
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginClearAllIDVersioningHistory(System.AsyncCallback callback, object asyncState) {
            // Callback and state are handled locally by the client. The request body stays empty
            // of parameters.
            return this.BeginInvoke("ClearAllIDVersioningHistory", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public void EndClearAllIDVersioningHistory(System.IAsyncResult asyncResult) {
            // Blocks until the history-clearing call finishes or throws.
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/IntegrateDataFeedForEventFromFile", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string IntegrateDataFeedForEventFromFile(int eventId, int datafeedId, string fileName, string messageId) {
            // The third argument is a string named fileName where the other integrate methods send
            // XML content. Positions still follow the signature.
            object[] results = this.Invoke("IntegrateDataFeedForEventFromFile", new object[] {
                        eventId,
                        datafeedId,
                        fileName,
                        messageId});
            // The reply comes back as a string in element 0, like the other integrate operations.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIntegrateDataFeedForEventFromFile(int eventId, int datafeedId, string fileName, string messageId, System.AsyncCallback callback, object asyncState) {
            // Asynchronous form with the same four values in the same order.
            return this.BeginInvoke("IntegrateDataFeedForEventFromFile", new object[] {
                        eventId,
                        datafeedId,
                        fileName,
                        messageId}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndIntegrateDataFeedForEventFromFile(System.IAsyncResult asyncResult) {
            // Requires the IAsyncResult from BeginIntegrateDataFeedForEventFromFile and returns
            // that call's string result.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}

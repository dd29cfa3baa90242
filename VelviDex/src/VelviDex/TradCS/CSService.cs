/*
 * SOAP client proxy that calls two remote operations, CustSer_start and CustSer_end, on a fixed
 * ASMX endpoint, each returning a boolean. Each operation has a blocking form built on Invoke and
 * a Begin/End pair built on BeginInvoke and EndInvoke. An End call must receive the IAsyncResult
 * returned by its own Begin call.
 */
namespace VelviDex.TradCS {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    [WebServiceBindingAttribute(Name = "CSServiceSoap", Namespace = "http://www.service.example/cs1/")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class CSService : SoapHttpClientProtocol {
        public CSService() {
            // Default endpoint; callers can reassign Url after construction to reach another
            // server.
            this.Url = "https://www.service.example/cs1/CS/CSService.asmx";
        }
        
        /// <summary>
        /// Document/literal wrapped style: the arguments become child elements of a CustSer_start
        /// element in the given namespace, and the first string is sent as the SOAPAction.
        /// </summary>
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/CustSer_start", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CustSer_start(string webId, string custSer, string password, string loginStyle) {
            // Invoke matches values to this method's parameters by position, so the array order
            // must follow the declared parameter order.
            object[] results = this.Invoke("CustSer_start", new object[] {
                        webId,
                        custSer,
                        password,
                        loginStyle});
            // The operation's return value arrives as results[0]; the cast throws if it is not a
            // bool.
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginCustSer_start(string webId, string custSer, string password, string loginStyle, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CustSer_start", new object[] {
                        webId,
                        custSer,
                        password,
                        loginStyle}, callback, asyncState);
        }
        
        public bool EndCustSer_start(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the response if it has not arrived yet and rethrows any SOAP
            // fault from the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/CustSer_end", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CustSer_end(string webId, string custSer) {
            object[] results = this.Invoke("CustSer_end", new object[] {
                        webId,
                        custSer});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginCustSer_end(string webId, string custSer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CustSer_end", new object[] {
                        webId,
                        custSer}, callback, asyncState);
        }
        
        public bool EndCustSer_end(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}

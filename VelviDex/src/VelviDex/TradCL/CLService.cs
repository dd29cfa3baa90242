/*
 * Client proxy for the visitor service, built like CHService: each method sends its arguments in
 * signature order to the address from app.config, blocks until the reply, and casts the first
 * result. It lists a site's visitors, calls one, reads and writes the visitor-window settings, and
 * reads the messages visitors left, the last three feeding the admin grids.
 */
namespace VelviDex.TradCL {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Configuration;
    using System.Data;
    
    /// <summary>
    /// SOAP client proxy of the visitor service (访客服务); its address is the app.config setting
    /// VelviDex.TradCL.CLService.
    /// </summary>
    [WebServiceBindingAttribute(Name = "CLServiceSoap", Namespace = "http://www.service.example/cs1/")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class CLService : SoapHttpClientProtocol {
        public CLService() {
            // Read from its own setting, separate from the chat service's, so the two services can
            // live at different addresses.
            this.Url = ConfigurationSettings.AppSettings["VelviDex.TradCL.CLService"];
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/viewGuestStatues", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string[] viewGuestStatues(string webid) {
            // Returns the service's lines for the site as a plain string array.
            object[] results = this.Invoke("viewGuestStatues", new object[] {
                        webid});
            return ((string[])(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/callGuest", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool callGuest(string webid, string randomName, string custSer, string mess) {
            // Four strings in signature order: the site, randomName, custSer and the text mess;
            // the bool reports whether the service accepted the call.
            object[] results = this.Invoke("callGuest", new object[] {
                        webid,
                        randomName,
                        custSer,
                        mess});
            return ((bool)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/listClientSet", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet listClientSet(string webid) {
            // Read by adminClientSet to fill its grid.
            object[] results = this.Invoke("listClientSet", new object[] {
                        webid});
            return ((DataSet)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/saveClientSet", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool saveClientSet(string webid, DataSet ds) {
            // Sends back the whole DataSet from adminClientSet; a false result makes adminGrid
            // keep the edits pending.
            object[] results = this.Invoke("saveClientSet", new object[] {
                        webid,
                        ds});
            return ((bool)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/listLeaveWord", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet listLeaveWord(string webid) {
            // Read by viewly; this proxy has no save counterpart for it.
            object[] results = this.Invoke("listLeaveWord", new object[] {
                        webid});
            return ((DataSet)(results[0]));
        }
    }
}

/*
 * Client proxy for the chat service: each method packs its arguments into an object array, sends
 * them by SOAP to the address read from app.config, and casts the first returned value to the
 * declared type. Plain calls block the caller until the reply arrives, while the BeginX and EndX
 * pairs run the same call in the background. A failed network or SOAP call surfaces as an
 * exception from the call or from EndX. Chats are addressed by charid, sites by webid, and agents
 * by name.
 */
namespace VelviDex.TradCH {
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
    /// SOAP client proxy of the chat service (对话服务); its address is the app.config setting
    /// VelviDex.TradCH.CHService.
    /// </summary>
    [WebServiceBindingAttribute(Name = "CHServiceSoap", Namespace = "http://www.service.example/cs1/")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public class CHService : SoapHttpClientProtocol {
        public CHService() {
            // The service address comes only from this setting, read once per instance; changing
            // Url afterwards redirects the later calls of that instance.
            this.Url = ConfigurationSettings.AppSettings["VelviDex.TradCH.CHService"];
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/ListClient", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string[] ListClient(string webid, string username) {
            // Invoke serializes the array by position against this method's parameters, so the
            // order in the array must match the signature; results[0] is the return value.
            object[] results = this.Invoke("ListClient", new object[] {
                        webid,
                        username});
            return ((string[])(results[0]));
        }
        
        public System.IAsyncResult BeginListClient(string webid, string username, System.AsyncCallback callback, object asyncState) {
            // Starts the same ListClient call without blocking; callback and asyncState are passed
            // through, and the returned IAsyncResult must go to EndListClient to get the list or
            // any error.
            return this.BeginInvoke("ListClient", new object[] {
                        webid,
                        username}, callback, asyncState);
        }
        
        public string[] EndListClient(System.IAsyncResult asyncResult) {
            // Blocks until the call started by BeginListClient finishes, then casts its return
            // value as ListClient does.
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/receiveClient", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool receiveClient(int charid, string username, string webid) {
            // The argument order here is charid, username, webid, unlike the webid-first methods,
            // and the array follows that order.
            object[] results = this.Invoke("receiveClient", new object[] {
                        charid,
                        username,
                        webid});
            return ((bool)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/WriteMsg", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool WriteMsg(int charid, string writer, string color, int size, bool B, bool U, string mess, int messType, int side) {
            // All nine arguments go in signature order; messType and side travel as plain ints, so
            // callers convert any enum value themselves.
            object[] results = this.Invoke("WriteMsg", new object[] {
                        charid,
                        writer,
                        color,
                        size,
                        B,
                        U,
                        mess,
                        messType,
                        side});
            return ((bool)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/ReadlastMsgw", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ReadlastMsgw(int charid, int side) {
            // side selects which party's messages are asked for; the reply comes back as a single
            // string.
            object[] results = this.Invoke("ReadlastMsgw", new object[] {
                        charid,
                        side});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginReadlastMsgw(int charid, int side, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of ReadlastMsgw; pass the IAsyncResult to EndReadlastMsgw, which
            // blocks until the reply arrives.
            return this.BeginInvoke("ReadlastMsgw", new object[] {
                        charid,
                        side}, callback, asyncState);
        }
        
        public string EndReadlastMsgw(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/ReadAllMsgw", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ReadAllMsgw(int charid) {
            // Unlike ReadlastMsgw, this takes no side argument, only the chat.
            object[] results = this.Invoke("ReadAllMsgw", new object[] {
                        charid});
            return ((string)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/listShotcutwin", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet listShotcutwin(string webid, bool isWin) {
            // The DataSet is rebuilt from the SOAP reply, so edits to it stay local until they are
            // sent back with saveShotcut; adminshotcut passes isWin as true.
            object[] results = this.Invoke("listShotcutwin", new object[] {
                        webid,
                        isWin});
            return ((DataSet)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/saveShotcut", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool saveShotcut(string webid, DataSet ds) {
            // Sends the whole DataSet and returns the service's bool verdict, which adminGrid uses
            // to decide whether to accept the changes.
            object[] results = this.Invoke("saveShotcut", new object[] {
                        webid,
                        ds});
            return ((bool)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/listCustSer", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet listCustSer(string webid) {
            // Source of the agent grid in adminClient.
            object[] results = this.Invoke("listCustSer", new object[] {
                        webid});
            return ((DataSet)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/saveCustSer", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool saveCustSer(string webid, DataSet ds) {
            // Counterpart of listCustSer, called by adminClient with the grid's edited DataSet.
            object[] results = this.Invoke("saveCustSer", new object[] {
                        webid,
                        ds});
            return ((bool)(results[0]));
        }
        
        [SoapDocumentMethodAttribute("http://www.service.example/cs1/CustSer_end", RequestNamespace = "http://www.service.example/cs1/", ResponseNamespace = "http://www.service.example/cs1/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CustSer_end(string webId, string custSer) {
            // Takes the site as webId and the agent as custSer.
            object[] results = this.Invoke("CustSer_end", new object[] {
                        webId,
                        custSer});
            return ((bool)(results[0]));
        }
    }
}

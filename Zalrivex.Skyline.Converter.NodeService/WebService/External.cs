namespace Zalrivex.Skyline.Converter.NodeService.WebService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ExternalSoap", Namespace="http://docportal.example/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarshalByRefObject))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(OpenAccessContextBase))]
    public class External : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback DoesFileExistOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUserIdByEmailOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetPortalUrlForUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback DocumentStatusChangeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ThumbnailCountChangedOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddDocumentReturnGuidOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddDocumentWithUsernamePasswordOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddDocumentWithUsernameOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddDocumentWithUserIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateANewBlankPortalOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateANewPortalFromAnExistingOperationCompleted;
        
        private System.Threading.SendOrPostCallback AddPSorPCLDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConfigPdfConverterOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetConverterJobsOperationCompleted;
        
        private System.Threading.SendOrPostCallback UsingColourAnalysisOperationCompleted;
        
        private System.Threading.SendOrPostCallback SaveColourAnalysisOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public External() {
            this.Url = global::Zalrivex.Skyline.Converter.NodeService.Properties.Settings.Default.Zalrivex_Skyline_Converter_NodeService_WebService_External;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event DoesFileExistCompletedEventHandler DoesFileExistCompleted;
        
        public event GetUserIdByEmailCompletedEventHandler GetUserIdByEmailCompleted;
        
        public event GetPortalUrlForUserCompletedEventHandler GetPortalUrlForUserCompleted;
        
        public event DocumentStatusChangeCompletedEventHandler DocumentStatusChangeCompleted;
        
        public event ThumbnailCountChangedCompletedEventHandler ThumbnailCountChangedCompleted;
        
        public event AddDocumentCompletedEventHandler AddDocumentCompleted;
        
        public event AddDocumentReturnGuidCompletedEventHandler AddDocumentReturnGuidCompleted;
        
        public event AddDocumentWithUsernamePasswordCompletedEventHandler AddDocumentWithUsernamePasswordCompleted;
        
        public event AddDocumentWithUsernameCompletedEventHandler AddDocumentWithUsernameCompleted;
        
        public event AddDocumentWithUserIdCompletedEventHandler AddDocumentWithUserIdCompleted;
        
        public event CreateANewBlankPortalCompletedEventHandler CreateANewBlankPortalCompleted;
        
        public event CreateANewPortalFromAnExistingCompletedEventHandler CreateANewPortalFromAnExistingCompleted;
        
        public event AddPSorPCLDocumentCompletedEventHandler AddPSorPCLDocumentCompleted;
        
        public event GetConfigPdfConverterCompletedEventHandler GetConfigPdfConverterCompleted;
        
        public event GetConverterJobsCompletedEventHandler GetConverterJobsCompleted;
        
        public event UsingColourAnalysisCompletedEventHandler UsingColourAnalysisCompleted;
        
        public event SaveColourAnalysisCompletedEventHandler SaveColourAnalysisCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/DoesFileExist", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DoesFileExist(System.Guid documentId) {
            object[] results = this.Invoke("DoesFileExist", new object[] {
                        documentId});
            return ((bool)(results[0]));
        }
        
        public void DoesFileExistAsync(System.Guid documentId) {
            this.DoesFileExistAsync(documentId, null);
        }
        
        public void DoesFileExistAsync(System.Guid documentId, object userState) {
            if ((this.DoesFileExistOperationCompleted == null)) {
                this.DoesFileExistOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDoesFileExistOperationCompleted);
            }
            this.InvokeAsync("DoesFileExist", new object[] {
                        documentId}, this.DoesFileExistOperationCompleted, userState);
        }
        
        private void OnDoesFileExistOperationCompleted(object arg) {
            if ((this.DoesFileExistCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DoesFileExistCompleted(this, new DoesFileExistCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/GetUserIdByEmail", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid GetUserIdByEmail(string email) {
            object[] results = this.Invoke("GetUserIdByEmail", new object[] {
                        email});
            return ((System.Guid)(results[0]));
        }
        
        public void GetUserIdByEmailAsync(string email) {
            this.GetUserIdByEmailAsync(email, null);
        }
        
        public void GetUserIdByEmailAsync(string email, object userState) {
            if ((this.GetUserIdByEmailOperationCompleted == null)) {
                this.GetUserIdByEmailOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetUserIdByEmailOperationCompleted);
            }
            this.InvokeAsync("GetUserIdByEmail", new object[] {
                        email}, this.GetUserIdByEmailOperationCompleted, userState);
        }
        
        private void OnGetUserIdByEmailOperationCompleted(object arg) {
            if ((this.GetUserIdByEmailCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetUserIdByEmailCompleted(this, new GetUserIdByEmailCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/GetPortalUrlForUser", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPortalUrlForUser(System.Guid userId) {
            object[] results = this.Invoke("GetPortalUrlForUser", new object[] {
                        userId});
            return ((string)(results[0]));
        }
        
        public void GetPortalUrlForUserAsync(System.Guid userId) {
            this.GetPortalUrlForUserAsync(userId, null);
        }
        
        public void GetPortalUrlForUserAsync(System.Guid userId, object userState) {
            if ((this.GetPortalUrlForUserOperationCompleted == null)) {
                this.GetPortalUrlForUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetPortalUrlForUserOperationCompleted);
            }
            this.InvokeAsync("GetPortalUrlForUser", new object[] {
                        userId}, this.GetPortalUrlForUserOperationCompleted, userState);
        }
        
        private void OnGetPortalUrlForUserOperationCompleted(object arg) {
            if ((this.GetPortalUrlForUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetPortalUrlForUserCompleted(this, new GetPortalUrlForUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/DocumentStatusChange", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string DocumentStatusChange(System.Guid documentId, int fileSize, int numberPages, string originalExtn, string status) {
            object[] results = this.Invoke("DocumentStatusChange", new object[] {
                        documentId,
                        fileSize,
                        numberPages,
                        originalExtn,
                        status});
            return ((string)(results[0]));
        }
        
        public void DocumentStatusChangeAsync(System.Guid documentId, int fileSize, int numberPages, string originalExtn, string status) {
            this.DocumentStatusChangeAsync(documentId, fileSize, numberPages, originalExtn, status, null);
        }
        
        public void DocumentStatusChangeAsync(System.Guid documentId, int fileSize, int numberPages, string originalExtn, string status, object userState) {
            if ((this.DocumentStatusChangeOperationCompleted == null)) {
                this.DocumentStatusChangeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDocumentStatusChangeOperationCompleted);
            }
            this.InvokeAsync("DocumentStatusChange", new object[] {
                        documentId,
                        fileSize,
                        numberPages,
                        originalExtn,
                        status}, this.DocumentStatusChangeOperationCompleted, userState);
        }
        
        private void OnDocumentStatusChangeOperationCompleted(object arg) {
            if ((this.DocumentStatusChangeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DocumentStatusChangeCompleted(this, new DocumentStatusChangeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/ThumbnailCountChanged", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ThumbnailCountChanged(System.Guid documentId, int thumbnailsCreated) {
            this.Invoke("ThumbnailCountChanged", new object[] {
                        documentId,
                        thumbnailsCreated});
        }
        
        public void ThumbnailCountChangedAsync(System.Guid documentId, int thumbnailsCreated) {
            this.ThumbnailCountChangedAsync(documentId, thumbnailsCreated, null);
        }
        
        public void ThumbnailCountChangedAsync(System.Guid documentId, int thumbnailsCreated, object userState) {
            if ((this.ThumbnailCountChangedOperationCompleted == null)) {
                this.ThumbnailCountChangedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnThumbnailCountChangedOperationCompleted);
            }
            this.InvokeAsync("ThumbnailCountChanged", new object[] {
                        documentId,
                        thumbnailsCreated}, this.ThumbnailCountChangedOperationCompleted, userState);
        }
        
        private void OnThumbnailCountChangedOperationCompleted(object arg) {
            if ((this.ThumbnailCountChangedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ThumbnailCountChangedCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/AddDocument", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool AddDocument(System.Guid userId, string filePath) {
            object[] results = this.Invoke("AddDocument", new object[] {
                        userId,
                        filePath});
            return ((bool)(results[0]));
        }
        
        public void AddDocumentAsync(System.Guid userId, string filePath) {
            this.AddDocumentAsync(userId, filePath, null);
        }
        
        public void AddDocumentAsync(System.Guid userId, string filePath, object userState) {
            if ((this.AddDocumentOperationCompleted == null)) {
                this.AddDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocumentOperationCompleted);
            }
            this.InvokeAsync("AddDocument", new object[] {
                        userId,
                        filePath}, this.AddDocumentOperationCompleted, userState);
        }
        
        private void OnAddDocumentOperationCompleted(object arg) {
            if ((this.AddDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDocumentCompleted(this, new AddDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/AddDocumentReturnGuid", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid AddDocumentReturnGuid(System.Guid userId, string filePath) {
            object[] results = this.Invoke("AddDocumentReturnGuid", new object[] {
                        userId,
                        filePath});
            return ((System.Guid)(results[0]));
        }
        
        public void AddDocumentReturnGuidAsync(System.Guid userId, string filePath) {
            this.AddDocumentReturnGuidAsync(userId, filePath, null);
        }
        
        public void AddDocumentReturnGuidAsync(System.Guid userId, string filePath, object userState) {
            if ((this.AddDocumentReturnGuidOperationCompleted == null)) {
                this.AddDocumentReturnGuidOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocumentReturnGuidOperationCompleted);
            }
            this.InvokeAsync("AddDocumentReturnGuid", new object[] {
                        userId,
                        filePath}, this.AddDocumentReturnGuidOperationCompleted, userState);
        }
        
        private void OnAddDocumentReturnGuidOperationCompleted(object arg) {
            if ((this.AddDocumentReturnGuidCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDocumentReturnGuidCompleted(this, new AddDocumentReturnGuidCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/AddDocumentWithUsernamePassword", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddDocumentWithUsernamePassword(string username, string password, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] bytes, string filename) {
            this.Invoke("AddDocumentWithUsernamePassword", new object[] {
                        username,
                        password,
                        bytes,
                        filename});
        }
        
        public void AddDocumentWithUsernamePasswordAsync(string username, string password, byte[] bytes, string filename) {
            this.AddDocumentWithUsernamePasswordAsync(username, password, bytes, filename, null);
        }
        
        public void AddDocumentWithUsernamePasswordAsync(string username, string password, byte[] bytes, string filename, object userState) {
            if ((this.AddDocumentWithUsernamePasswordOperationCompleted == null)) {
                this.AddDocumentWithUsernamePasswordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocumentWithUsernamePasswordOperationCompleted);
            }
            this.InvokeAsync("AddDocumentWithUsernamePassword", new object[] {
                        username,
                        password,
                        bytes,
                        filename}, this.AddDocumentWithUsernamePasswordOperationCompleted, userState);
        }
        
        private void OnAddDocumentWithUsernamePasswordOperationCompleted(object arg) {
            if ((this.AddDocumentWithUsernamePasswordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDocumentWithUsernamePasswordCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/AddDocumentWithUsername", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddDocumentWithUsername(string username, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] bytes, string filename) {
            this.Invoke("AddDocumentWithUsername", new object[] {
                        username,
                        bytes,
                        filename});
        }
        
        public void AddDocumentWithUsernameAsync(string username, byte[] bytes, string filename) {
            this.AddDocumentWithUsernameAsync(username, bytes, filename, null);
        }
        
        public void AddDocumentWithUsernameAsync(string username, byte[] bytes, string filename, object userState) {
            if ((this.AddDocumentWithUsernameOperationCompleted == null)) {
                this.AddDocumentWithUsernameOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocumentWithUsernameOperationCompleted);
            }
            this.InvokeAsync("AddDocumentWithUsername", new object[] {
                        username,
                        bytes,
                        filename}, this.AddDocumentWithUsernameOperationCompleted, userState);
        }
        
        private void OnAddDocumentWithUsernameOperationCompleted(object arg) {
            if ((this.AddDocumentWithUsernameCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDocumentWithUsernameCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/AddDocumentWithUserId", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AddDocumentWithUserId(System.Guid userid, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] bytes, string filename) {
            this.Invoke("AddDocumentWithUserId", new object[] {
                        userid,
                        bytes,
                        filename});
        }
        
        public void AddDocumentWithUserIdAsync(System.Guid userid, byte[] bytes, string filename) {
            this.AddDocumentWithUserIdAsync(userid, bytes, filename, null);
        }
        
        public void AddDocumentWithUserIdAsync(System.Guid userid, byte[] bytes, string filename, object userState) {
            if ((this.AddDocumentWithUserIdOperationCompleted == null)) {
                this.AddDocumentWithUserIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddDocumentWithUserIdOperationCompleted);
            }
            this.InvokeAsync("AddDocumentWithUserId", new object[] {
                        userid,
                        bytes,
                        filename}, this.AddDocumentWithUserIdOperationCompleted, userState);
        }
        
        private void OnAddDocumentWithUserIdOperationCompleted(object arg) {
            if ((this.AddDocumentWithUserIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddDocumentWithUserIdCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/CreateANewBlankPortal", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateANewBlankPortal(string name, string url, string adminUsername, string adminPassword, string adminEmail, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> expiryDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> autoDeleteDate) {
            this.Invoke("CreateANewBlankPortal", new object[] {
                        name,
                        url,
                        adminUsername,
                        adminPassword,
                        adminEmail,
                        expiryDate,
                        autoDeleteDate});
        }
        
        public void CreateANewBlankPortalAsync(string name, string url, string adminUsername, string adminPassword, string adminEmail, System.Nullable<System.DateTime> expiryDate, System.Nullable<System.DateTime> autoDeleteDate) {
            this.CreateANewBlankPortalAsync(name, url, adminUsername, adminPassword, adminEmail, expiryDate, autoDeleteDate, null);
        }
        
        public void CreateANewBlankPortalAsync(string name, string url, string adminUsername, string adminPassword, string adminEmail, System.Nullable<System.DateTime> expiryDate, System.Nullable<System.DateTime> autoDeleteDate, object userState) {
            if ((this.CreateANewBlankPortalOperationCompleted == null)) {
                this.CreateANewBlankPortalOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateANewBlankPortalOperationCompleted);
            }
            this.InvokeAsync("CreateANewBlankPortal", new object[] {
                        name,
                        url,
                        adminUsername,
                        adminPassword,
                        adminEmail,
                        expiryDate,
                        autoDeleteDate}, this.CreateANewBlankPortalOperationCompleted, userState);
        }
        
        private void OnCreateANewBlankPortalOperationCompleted(object arg) {
            if ((this.CreateANewBlankPortalCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateANewBlankPortalCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/CreateANewPortalFromAnExisting", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CreateANewPortalFromAnExisting(string name, string url, string adminUsername, string adminPassword, string adminEmail, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> expiryDate, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> autoDeleteDate, System.Guid PortalIdToClone) {
            this.Invoke("CreateANewPortalFromAnExisting", new object[] {
                        name,
                        url,
                        adminUsername,
                        adminPassword,
                        adminEmail,
                        expiryDate,
                        autoDeleteDate,
                        PortalIdToClone});
        }
        
        public void CreateANewPortalFromAnExistingAsync(string name, string url, string adminUsername, string adminPassword, string adminEmail, System.Nullable<System.DateTime> expiryDate, System.Nullable<System.DateTime> autoDeleteDate, System.Guid PortalIdToClone) {
            this.CreateANewPortalFromAnExistingAsync(name, url, adminUsername, adminPassword, adminEmail, expiryDate, autoDeleteDate, PortalIdToClone, null);
        }
        
        public void CreateANewPortalFromAnExistingAsync(string name, string url, string adminUsername, string adminPassword, string adminEmail, System.Nullable<System.DateTime> expiryDate, System.Nullable<System.DateTime> autoDeleteDate, System.Guid PortalIdToClone, object userState) {
            if ((this.CreateANewPortalFromAnExistingOperationCompleted == null)) {
                this.CreateANewPortalFromAnExistingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateANewPortalFromAnExistingOperationCompleted);
            }
            this.InvokeAsync("CreateANewPortalFromAnExisting", new object[] {
                        name,
                        url,
                        adminUsername,
                        adminPassword,
                        adminEmail,
                        expiryDate,
                        autoDeleteDate,
                        PortalIdToClone}, this.CreateANewPortalFromAnExistingOperationCompleted, userState);
        }
        
        private void OnCreateANewPortalFromAnExistingOperationCompleted(object arg) {
            if ((this.CreateANewPortalFromAnExistingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateANewPortalFromAnExistingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/AddPSorPCLDocument", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Guid AddPSorPCLDocument(string userName, string filename, string fileExt, int totalNumberofPages, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] document, out System.Guid userId) {
            object[] results = this.Invoke("AddPSorPCLDocument", new object[] {
                        userName,
                        filename,
                        fileExt,
                        totalNumberofPages,
                        document});
            userId = ((System.Guid)(results[1]));
            return ((System.Guid)(results[0]));
        }
        
        public void AddPSorPCLDocumentAsync(string userName, string filename, string fileExt, int totalNumberofPages, byte[] document) {
            this.AddPSorPCLDocumentAsync(userName, filename, fileExt, totalNumberofPages, document, null);
        }
        
        public void AddPSorPCLDocumentAsync(string userName, string filename, string fileExt, int totalNumberofPages, byte[] document, object userState) {
            if ((this.AddPSorPCLDocumentOperationCompleted == null)) {
                this.AddPSorPCLDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAddPSorPCLDocumentOperationCompleted);
            }
            this.InvokeAsync("AddPSorPCLDocument", new object[] {
                        userName,
                        filename,
                        fileExt,
                        totalNumberofPages,
                        document}, this.AddPSorPCLDocumentOperationCompleted, userState);
        }
        
        private void OnAddPSorPCLDocumentOperationCompleted(object arg) {
            if ((this.AddPSorPCLDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AddPSorPCLDocumentCompleted(this, new AddPSorPCLDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/GetConfigPdfConverter", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetConfigPdfConverter(System.Guid DocumentId) {
            object[] results = this.Invoke("GetConfigPdfConverter", new object[] {
                        DocumentId});
            return ((string)(results[0]));
        }
        
        public void GetConfigPdfConverterAsync(System.Guid DocumentId) {
            this.GetConfigPdfConverterAsync(DocumentId, null);
        }
        
        public void GetConfigPdfConverterAsync(System.Guid DocumentId, object userState) {
            if ((this.GetConfigPdfConverterOperationCompleted == null)) {
                this.GetConfigPdfConverterOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConfigPdfConverterOperationCompleted);
            }
            this.InvokeAsync("GetConfigPdfConverter", new object[] {
                        DocumentId}, this.GetConfigPdfConverterOperationCompleted, userState);
        }
        
        private void OnGetConfigPdfConverterOperationCompleted(object arg) {
            if ((this.GetConfigPdfConverterCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetConfigPdfConverterCompleted(this, new GetConfigPdfConverterCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/GetConverterJobs", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ConverterFields[] GetConverterJobs(SkylineDbContext dbContext) {
            object[] results = this.Invoke("GetConverterJobs", new object[] {
                        dbContext});
            return ((ConverterFields[])(results[0]));
        }
        
        public void GetConverterJobsAsync(SkylineDbContext dbContext) {
            this.GetConverterJobsAsync(dbContext, null);
        }
        
        public void GetConverterJobsAsync(SkylineDbContext dbContext, object userState) {
            if ((this.GetConverterJobsOperationCompleted == null)) {
                this.GetConverterJobsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetConverterJobsOperationCompleted);
            }
            this.InvokeAsync("GetConverterJobs", new object[] {
                        dbContext}, this.GetConverterJobsOperationCompleted, userState);
        }
        
        private void OnGetConverterJobsOperationCompleted(object arg) {
            if ((this.GetConverterJobsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetConverterJobsCompleted(this, new GetConverterJobsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/UsingColourAnalysis", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UsingColourAnalysis(string skylineUrl) {
            object[] results = this.Invoke("UsingColourAnalysis", new object[] {
                        skylineUrl});
            return ((bool)(results[0]));
        }
        
        public void UsingColourAnalysisAsync(string skylineUrl) {
            this.UsingColourAnalysisAsync(skylineUrl, null);
        }
        
        public void UsingColourAnalysisAsync(string skylineUrl, object userState) {
            if ((this.UsingColourAnalysisOperationCompleted == null)) {
                this.UsingColourAnalysisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUsingColourAnalysisOperationCompleted);
            }
            this.InvokeAsync("UsingColourAnalysis", new object[] {
                        skylineUrl}, this.UsingColourAnalysisOperationCompleted, userState);
        }
        
        private void OnUsingColourAnalysisOperationCompleted(object arg) {
            if ((this.UsingColourAnalysisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UsingColourAnalysisCompleted(this, new UsingColourAnalysisCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://docportal.example/SaveColourAnalysis", RequestNamespace="http://docportal.example/", ResponseNamespace="http://docportal.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SaveColourAnalysis(System.Guid documentId, int monoPages, int colourPages) {
            object[] results = this.Invoke("SaveColourAnalysis", new object[] {
                        documentId,
                        monoPages,
                        colourPages});
            return ((bool)(results[0]));
        }
        
        public void SaveColourAnalysisAsync(System.Guid documentId, int monoPages, int colourPages) {
            this.SaveColourAnalysisAsync(documentId, monoPages, colourPages, null);
        }
        
        public void SaveColourAnalysisAsync(System.Guid documentId, int monoPages, int colourPages, object userState) {
            if ((this.SaveColourAnalysisOperationCompleted == null)) {
                this.SaveColourAnalysisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSaveColourAnalysisOperationCompleted);
            }
            this.InvokeAsync("SaveColourAnalysis", new object[] {
                        documentId,
                        monoPages,
                        colourPages}, this.SaveColourAnalysisOperationCompleted, userState);
        }
        
        private void OnSaveColourAnalysisOperationCompleted(object arg) {
            if ((this.SaveColourAnalysisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SaveColourAnalysisCompleted(this, new SaveColourAnalysisCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SkylineDbContext))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docportal.example/")]
    public partial class OpenAccessContextBase {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docportal.example/")]
    public partial class SkylineDbContext : OpenAccessContextBase {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://docportal.example/")]
    public partial class ConverterFields {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void DoesFileExistCompletedEventHandler(object sender, DoesFileExistCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DoesFileExistCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DoesFileExistCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetUserIdByEmailCompletedEventHandler(object sender, GetUserIdByEmailCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUserIdByEmailCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetUserIdByEmailCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Guid Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Guid)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetPortalUrlForUserCompletedEventHandler(object sender, GetPortalUrlForUserCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetPortalUrlForUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetPortalUrlForUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void DocumentStatusChangeCompletedEventHandler(object sender, DocumentStatusChangeCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DocumentStatusChangeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DocumentStatusChangeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void ThumbnailCountChangedCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void AddDocumentCompletedEventHandler(object sender, AddDocumentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AddDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AddDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void AddDocumentReturnGuidCompletedEventHandler(object sender, AddDocumentReturnGuidCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AddDocumentReturnGuidCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AddDocumentReturnGuidCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Guid Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Guid)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void AddDocumentWithUsernamePasswordCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void AddDocumentWithUsernameCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void AddDocumentWithUserIdCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void CreateANewBlankPortalCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void CreateANewPortalFromAnExistingCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void AddPSorPCLDocumentCompletedEventHandler(object sender, AddPSorPCLDocumentCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AddPSorPCLDocumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AddPSorPCLDocumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Guid Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Guid)(this.results[0]));
            }
        }
        
        public System.Guid userId {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Guid)(this.results[1]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetConfigPdfConverterCompletedEventHandler(object sender, GetConfigPdfConverterCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetConfigPdfConverterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetConfigPdfConverterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetConverterJobsCompletedEventHandler(object sender, GetConverterJobsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetConverterJobsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetConverterJobsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public ConverterFields[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ConverterFields[])(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void UsingColourAnalysisCompletedEventHandler(object sender, UsingColourAnalysisCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UsingColourAnalysisCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UsingColourAnalysisCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void SaveColourAnalysisCompletedEventHandler(object sender, SaveColourAnalysisCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SaveColourAnalysisCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SaveColourAnalysisCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
#pragma warning restore 1591

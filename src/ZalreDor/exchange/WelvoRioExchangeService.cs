namespace ZalreDor.exchange {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WelvoRioExchangeServiceSoap", Namespace="https://exchange.mapservice.example")]
    public class WelvoRioExchangeService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SetAccountInactiveOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckSyncFilesFlagOperationCompleted;
        
        private System.Threading.SendOrPostCallback SetSyncFilesFlagOperationCompleted;
        
        private System.Threading.SendOrPostCallback SynchroniseDiskIDsOperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivateOperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivateWithVersionOperationCompleted;
        
        private System.Threading.SendOrPostCallback CheckForUpdatesOperationCompleted;
        
        private System.Threading.SendOrPostCallback DeactivateOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteGpxOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteSARMANGpxOperationCompleted;
        private System.Threading.SendOrPostCallback DeleteImportedBAPsGpxOperationCompleted;

        private System.Threading.SendOrPostCallback DeleteBAPDeviceIncidentGpxOperationCompleted;

        private System.Threading.SendOrPostCallback ForgotPasswordOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicenseExpiryDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDevicesForUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDesktopDevicesForUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetActivationDataForUserOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetGpxListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetMapTilesDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSARMANDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBAPDataOperationCompleted;

        private System.Threading.SendOrPostCallback GetSARMANDataByTokenOperationCompleted;
        private System.Threading.SendOrPostCallback GetSARMANTrackLogFilesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetBAPUpdateFilesOperationCompleted;

        private System.Threading.SendOrPostCallback GetSubscriptionDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback PushGpxOperationCompleted;
        
        private System.Threading.SendOrPostCallback PushSyncFileOperationCompleted;

        private System.Threading.SendOrPostCallback MobilePushSyncFileOperationCompleted;

        private System.Threading.SendOrPostCallback PushSARMANGpxOperationCompleted;

        private System.Threading.SendOrPostCallback PushBAPGpxToDeviceOperationCompleted;
        
        private System.Threading.SendOrPostCallback PullSyncFileOperationCompleted;
        
        private System.Threading.SendOrPostCallback SynchroniseDiskIDsExOperationCompleted;
        
        private System.Threading.SendOrPostCallback HelloWorldOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;
        
        public WelvoRioExchangeService() {
            this.Url = "https://exchange.mapservice.example/WelvoRioExchangeService/WelvoRioExchangeService.asmx";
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
        
        public event SetAccountInactiveCompletedEventHandler SetAccountInactiveCompleted;
        
        public event CheckSyncFilesFlagCompletedEventHandler CheckSyncFilesFlagCompleted;
        
        public event SetSyncFilesFlagCompletedEventHandler SetSyncFilesFlagCompleted;
        
        public event SynchroniseDiskIDsCompletedEventHandler SynchroniseDiskIDsCompleted;
        
        public event ActivateCompletedEventHandler ActivateCompleted;
        
        public event ActivateWithVersionCompletedEventHandler ActivateWithVersionCompleted;
        
        public event CheckForUpdatesCompletedEventHandler CheckForUpdatesCompleted;
        
        public event DeactivateCompletedEventHandler DeactivateCompleted;
        
        public event DeleteGpxCompletedEventHandler DeleteGpxCompleted;
        
        public event DeleteSARMANGpxCompletedEventHandler DeleteSARMANGpxCompleted;
        public event DeleteImportedBAPsGpxCompletedEventHandler DeleteImportedBAPsGpxCompleted;
        
        public event DeleteBAPDeviceIncidentGpxCompletedEventHandler DeleteBAPDeviceIncidentGpxCompleted;

        public event ForgotPasswordCompletedEventHandler ForgotPasswordCompleted;
        
        public event GetLicenseExpiryDataCompletedEventHandler GetLicenseExpiryDataCompleted;
        
        public event GetDevicesForUserCompletedEventHandler GetDevicesForUserCompleted;
        
        public event GetDesktopDevicesForUserCompletedEventHandler GetDesktopDevicesForUserCompleted;
        
        public event GetActivationDataForUserCompletedEventHandler GetActivationDataForUserCompleted;
        
        public event GetGpxListCompletedEventHandler GetGpxListCompleted;
        
        public event GetMapTilesDataCompletedEventHandler GetMapTilesDataCompleted;
        
        public event GetSARMANDataCompletedEventHandler GetSARMANDataCompleted;
        
        public event GetBAPDataCompletedEventHandler GetBAPDataCompleted;

        public event GetSARMANDataByTokenCompletedEventHandler GetSARMANDataByTokenCompleted;
        public event GetSARMANTrackLogFilesCompletedEventHandler GetSARMANTrackLogFilesCompleted;
        
        public event GetBAPUpdateFilesCompletedEventHandler GetBAPUpdateFilesCompleted;
        public event GetSubscriptionDataCompletedEventHandler GetSubscriptionDataCompleted;
        
        public event PushGpxCompletedEventHandler PushGpxCompleted;
        
        public event PushSyncFileCompletedEventHandler PushSyncFileCompleted;

        public event MobilePushSyncFileCompletedEventHandler MobilePushSyncFileCompleted;

        public event PushSARMANGpxCompletedEventHandler PushSARMANGpxCompleted;

        public event PushBAPGpxToDeviceCompletedEventHandler PushBAPGpxToDeviceCompleted;

        public event PullSyncFileCompletedEventHandler PullSyncFileCompleted;
        
        public event SynchroniseDiskIDsExCompletedEventHandler SynchroniseDiskIDsExCompleted;
        
        public event HelloWorldCompletedEventHandler HelloWorldCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/SetAccountInactive", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SetAccountInactive(string username, ref string error) {
            object[] results = this.Invoke("SetAccountInactive", new object[] {
                        username,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void SetAccountInactiveAsync(string username, string error) {
            this.SetAccountInactiveAsync(username, error, null);
        }
        
        public void SetAccountInactiveAsync(string username, string error, object userState) {
            if ((this.SetAccountInactiveOperationCompleted == null)) {
                this.SetAccountInactiveOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetAccountInactiveOperationCompleted);
            }
            this.InvokeAsync("SetAccountInactive", new object[] {
                        username,
                        error}, this.SetAccountInactiveOperationCompleted, userState);
        }
        
        private void OnSetAccountInactiveOperationCompleted(object arg) {
            if ((this.SetAccountInactiveCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetAccountInactiveCompleted(this, new SetAccountInactiveCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/CheckSyncFilesFlag", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CheckSyncFilesFlag(string username, string password, string deviceid, ref string error) {
            object[] results = this.Invoke("CheckSyncFilesFlag", new object[] {
                        username,
                        password,
                        deviceid,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void CheckSyncFilesFlagAsync(string username, string password, string deviceid, string error) {
            this.CheckSyncFilesFlagAsync(username, password, deviceid, error, null);
        }
        
        public void CheckSyncFilesFlagAsync(string username, string password, string deviceid, string error, object userState) {
            if ((this.CheckSyncFilesFlagOperationCompleted == null)) {
                this.CheckSyncFilesFlagOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckSyncFilesFlagOperationCompleted);
            }
            this.InvokeAsync("CheckSyncFilesFlag", new object[] {
                        username,
                        password,
                        deviceid,
                        error}, this.CheckSyncFilesFlagOperationCompleted, userState);
        }
        
        private void OnCheckSyncFilesFlagOperationCompleted(object arg) {
            if ((this.CheckSyncFilesFlagCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckSyncFilesFlagCompleted(this, new CheckSyncFilesFlagCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/SetSyncFilesFlag", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SetSyncFilesFlag(string username, string password, string deviceid, bool value, ref string error) {
            object[] results = this.Invoke("SetSyncFilesFlag", new object[] {
                        username,
                        password,
                        deviceid,
                        value,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void SetSyncFilesFlagAsync(string username, string password, string deviceid, bool value, string error) {
            this.SetSyncFilesFlagAsync(username, password, deviceid, value, error, null);
        }
        
        public void SetSyncFilesFlagAsync(string username, string password, string deviceid, bool value, string error, object userState) {
            if ((this.SetSyncFilesFlagOperationCompleted == null)) {
                this.SetSyncFilesFlagOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSetSyncFilesFlagOperationCompleted);
            }
            this.InvokeAsync("SetSyncFilesFlag", new object[] {
                        username,
                        password,
                        deviceid,
                        value,
                        error}, this.SetSyncFilesFlagOperationCompleted, userState);
        }
        
        private void OnSetSyncFilesFlagOperationCompleted(object arg) {
            if ((this.SetSyncFilesFlagCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SetSyncFilesFlagCompleted(this, new SetSyncFilesFlagCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/SynchroniseDiskIDs", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SynchroniseDiskIDs(string username, string password) {
            object[] results = this.Invoke("SynchroniseDiskIDs", new object[] {
                        username,
                        password});
            return ((string)(results[0]));
        }
        
        public void SynchroniseDiskIDsAsync(string username, string password) {
            this.SynchroniseDiskIDsAsync(username, password, null);
        }
        
        public void SynchroniseDiskIDsAsync(string username, string password, object userState) {
            if ((this.SynchroniseDiskIDsOperationCompleted == null)) {
                this.SynchroniseDiskIDsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSynchroniseDiskIDsOperationCompleted);
            }
            this.InvokeAsync("SynchroniseDiskIDs", new object[] {
                        username,
                        password}, this.SynchroniseDiskIDsOperationCompleted, userState);
        }
        
        private void OnSynchroniseDiskIDsOperationCompleted(object arg) {
            if ((this.SynchroniseDiskIDsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SynchroniseDiskIDsCompleted(this, new SynchroniseDiskIDsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/Activate", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Activate(string username, string password, string deviceName, string diskId, string distributorId, string systemData, string actKey, string language, ref int status, ref string error) {
            object[] results = this.Invoke("Activate", new object[] {
                        username,
                        password,
                        deviceName,
                        diskId,
                        distributorId,
                        systemData,
                        actKey,
                        language,
                        status,
                        error});
            status = ((int)(results[1]));
            error = ((string)(results[2]));
            return ((byte[])(results[0]));
        }
        
        public void ActivateAsync(string username, string password, string deviceName, string diskId, string distributorId, string systemData, string actKey, string language, int status, string error) {
            this.ActivateAsync(username, password, deviceName, diskId, distributorId, systemData, actKey, language, status, error, null);
        }
        
        public void ActivateAsync(string username, string password, string deviceName, string diskId, string distributorId, string systemData, string actKey, string language, int status, string error, object userState) {
            if ((this.ActivateOperationCompleted == null)) {
                this.ActivateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateOperationCompleted);
            }
            this.InvokeAsync("Activate", new object[] {
                        username,
                        password,
                        deviceName,
                        diskId,
                        distributorId,
                        systemData,
                        actKey,
                        language,
                        status,
                        error}, this.ActivateOperationCompleted, userState);
        }
        
        private void OnActivateOperationCompleted(object arg) {
            if ((this.ActivateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateCompleted(this, new ActivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/ActivateWithVersion", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] ActivateWithVersion(string username, string password, string deviceName, string diskId, string distributorId, string systemData, string actKey, string language, ref int status, ref string error, string version) {
            object[] results = this.Invoke("ActivateWithVersion", new object[] {
                        username,
                        password,
                        deviceName,
                        diskId,
                        distributorId,
                        systemData,
                        actKey,
                        language,
                        status,
                        error,
                        version});
            status = ((int)(results[1]));
            error = ((string)(results[2]));
            return ((byte[])(results[0]));
        }
        
        public void ActivateWithVersionAsync(string username, string password, string deviceName, string diskId, string distributorId, string systemData, string actKey, string language, int status, string error, string version) {
            this.ActivateWithVersionAsync(username, password, deviceName, diskId, distributorId, systemData, actKey, language, status, error, version, null);
        }
        
        public void ActivateWithVersionAsync(string username, string password, string deviceName, string diskId, string distributorId, string systemData, string actKey, string language, int status, string error, string version, object userState) {
            if ((this.ActivateWithVersionOperationCompleted == null)) {
                this.ActivateWithVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateWithVersionOperationCompleted);
            }
            this.InvokeAsync("ActivateWithVersion", new object[] {
                        username,
                        password,
                        deviceName,
                        diskId,
                        distributorId,
                        systemData,
                        actKey,
                        language,
                        status,
                        error,
                        version}, this.ActivateWithVersionOperationCompleted, userState);
        }
        
        private void OnActivateWithVersionOperationCompleted(object arg) {
            if ((this.ActivateWithVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateWithVersionCompleted(this, new ActivateWithVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/CheckForUpdates", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CheckForUpdates(int intVersion, string strLang, ref int intStatus, ref string strErrorDescription) {
            object[] results = this.Invoke("CheckForUpdates", new object[] {
                        intVersion,
                        strLang,
                        intStatus,
                        strErrorDescription});
            intStatus = ((int)(results[1]));
            strErrorDescription = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void CheckForUpdatesAsync(int intVersion, string strLang, int intStatus, string strErrorDescription) {
            this.CheckForUpdatesAsync(intVersion, strLang, intStatus, strErrorDescription, null);
        }
        
        public void CheckForUpdatesAsync(int intVersion, string strLang, int intStatus, string strErrorDescription, object userState) {
            if ((this.CheckForUpdatesOperationCompleted == null)) {
                this.CheckForUpdatesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCheckForUpdatesOperationCompleted);
            }
            this.InvokeAsync("CheckForUpdates", new object[] {
                        intVersion,
                        strLang,
                        intStatus,
                        strErrorDescription}, this.CheckForUpdatesOperationCompleted, userState);
        }
        
        private void OnCheckForUpdatesOperationCompleted(object arg) {
            if ((this.CheckForUpdatesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CheckForUpdatesCompleted(this, new CheckForUpdatesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/Deactivate", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Deactivate(string username, string password, string deviceName, string diskId, string distributorId, ref string error) {
            object[] results = this.Invoke("Deactivate", new object[] {
                        username,
                        password,
                        deviceName,
                        diskId,
                        distributorId,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void DeactivateAsync(string username, string password, string deviceName, string diskId, string distributorId, string error) {
            this.DeactivateAsync(username, password, deviceName, diskId, distributorId, error, null);
        }
        
        public void DeactivateAsync(string username, string password, string deviceName, string diskId, string distributorId, string error, object userState) {
            if ((this.DeactivateOperationCompleted == null)) {
                this.DeactivateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeactivateOperationCompleted);
            }
            this.InvokeAsync("Deactivate", new object[] {
                        username,
                        password,
                        deviceName,
                        diskId,
                        distributorId,
                        error}, this.DeactivateOperationCompleted, userState);
        }
        
        private void OnDeactivateOperationCompleted(object arg) {
            if ((this.DeactivateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeactivateCompleted(this, new DeactivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/DeleteGpx", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteGpx(string username, string password, string deviceid, int gpxid) {
            this.Invoke("DeleteGpx", new object[] {
                        username,
                        password,
                        deviceid,
                        gpxid});
        }
        
        public void DeleteGpxAsync(string username, string password, string deviceid, int gpxid) {
            this.DeleteGpxAsync(username, password, deviceid, gpxid, null);
        }
        
        public void DeleteGpxAsync(string username, string password, string deviceid, int gpxid, object userState) {
            if ((this.DeleteGpxOperationCompleted == null)) {
                this.DeleteGpxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteGpxOperationCompleted);
            }
            this.InvokeAsync("DeleteGpx", new object[] {
                        username,
                        password,
                        deviceid,
                        gpxid}, this.DeleteGpxOperationCompleted, userState);
        }
        
        private void OnDeleteGpxOperationCompleted(object arg) {
            if ((this.DeleteGpxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteGpxCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/DeleteSARMANGpx", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteSARMANGpx(string username, string password, string token, ref string error) {
            object[] results = this.Invoke("DeleteSARMANGpx", new object[] {
                        username,
                        password,
                        token,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void DeleteSARMANGpxAsync(string username, string password, string token, string error) {
            this.DeleteSARMANGpxAsync(username, password, token, error, null);
        }
        
        public void DeleteSARMANGpxAsync(string username, string password, string token, string error, object userState) {
            if ((this.DeleteSARMANGpxOperationCompleted == null)) {
                this.DeleteSARMANGpxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteSARMANGpxOperationCompleted);
            }
            this.InvokeAsync("DeleteSARMANGpx", new object[] {
                        username,
                        password,
                        token,
                        error}, this.DeleteSARMANGpxOperationCompleted, userState);
        }
        
        private void OnDeleteSARMANGpxOperationCompleted(object arg) {
            if ((this.DeleteSARMANGpxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteSARMANGpxCompleted(this, new DeleteSARMANGpxCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/DeleteImportedBAPsGpx", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteImportedBAPsGpx(string username, string password, string token, string filename, string device_id, ref string error) {
            object[] results = this.Invoke("DeleteImportedBAPsGpx", new object[] {
                        username,
                        password,
                        token,
                        filename,
                        device_id,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }

        public void DeleteImportedBAPsGpxAsync(string username, string password, string token, string filename, string device_id, string error) {
            this.DeleteImportedBAPsGpxAsync(username, password, token, filename, device_id, error, null);
        }

        public void DeleteImportedBAPsGpxAsync(string username, string password, string token, string filename, string device_id, string error, object userState) {
            if ((this.DeleteImportedBAPsGpxOperationCompleted == null)) {
                this.DeleteImportedBAPsGpxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteImportedBAPsGpxOperationCompleted);
            }
            this.InvokeAsync("DeleteImportedBAPsGpx", new object[] {
                        username,
                        password,
                        token,
                        filename,
                        device_id,
                        error}, this.DeleteImportedBAPsGpxOperationCompleted, userState);
        }

        private void OnDeleteImportedBAPsGpxOperationCompleted(object arg) {
            if ((this.DeleteImportedBAPsGpxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteImportedBAPsGpxCompleted(this, new DeleteImportedBAPsGpxCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/DeleteBAPDeviceIncidentGpx", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteBAPDeviceIncidentGpx(string username, string password, string device_id, ref string error) {
            object[] results = this.Invoke("DeleteBAPDeviceIncidentGpx", new object[] {
                        username,
                        password,
                        device_id,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void DeleteBAPDeviceIncidentGpxAsync(string username, string password, string device_id, string error) {
            this.DeleteBAPDeviceIncidentGpxAsync(username, password, device_id, error, null);
        }
        
        public void DeleteBAPDeviceIncidentGpxAsync(string username, string password, string device_id, string error, object userState) {
            if ((this.DeleteBAPDeviceIncidentGpxOperationCompleted == null)) {
                this.DeleteBAPDeviceIncidentGpxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDeleteBAPDeviceIncidentGpxOperationCompleted);
            }
            this.InvokeAsync("DeleteBAPDeviceIncidentGpx", new object[] {
                        username,
                        password,
                        device_id,
                        error}, this.DeleteBAPDeviceIncidentGpxOperationCompleted, userState);
        }
        
        private void OnDeleteBAPDeviceIncidentGpxOperationCompleted(object arg) {
            if ((this.DeleteBAPDeviceIncidentGpxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DeleteBAPDeviceIncidentGpxCompleted(this, new DeleteBAPDeviceIncidentGpxCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/ForgotPassword", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ForgotPassword(string username, ref string message) {
            object[] results = this.Invoke("ForgotPassword", new object[] {
                        username,
                        message});
            message = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void ForgotPasswordAsync(string username, string message) {
            this.ForgotPasswordAsync(username, message, null);
        }
        
        public void ForgotPasswordAsync(string username, string message, object userState) {
            if ((this.ForgotPasswordOperationCompleted == null)) {
                this.ForgotPasswordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnForgotPasswordOperationCompleted);
            }
            this.InvokeAsync("ForgotPassword", new object[] {
                        username,
                        message}, this.ForgotPasswordOperationCompleted, userState);
        }
        
        private void OnForgotPasswordOperationCompleted(object arg) {
            if ((this.ForgotPasswordCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ForgotPasswordCompleted(this, new ForgotPasswordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetLicenseExpiryData", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetLicenseExpiryData(string username, string password, ref string error, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out System.Nullable<System.DateTime> licenseStart, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out System.Nullable<System.DateTime> licenseEnd, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out System.Nullable<int> licenseDuration, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] out System.Nullable<int> licenseDaysRemaining) {
            object[] results = this.Invoke("GetLicenseExpiryData", new object[] {
                        username,
                        password,
                        error});
            error = ((string)(results[1]));
            licenseStart = ((System.Nullable<System.DateTime>)(results[2]));
            licenseEnd = ((System.Nullable<System.DateTime>)(results[3]));
            licenseDuration = ((System.Nullable<int>)(results[4]));
            licenseDaysRemaining = ((System.Nullable<int>)(results[5]));
            return ((bool)(results[0]));
        }
        
        public void GetLicenseExpiryDataAsync(string username, string password, string error) {
            this.GetLicenseExpiryDataAsync(username, password, error, null);
        }
        
        public void GetLicenseExpiryDataAsync(string username, string password, string error, object userState) {
            if ((this.GetLicenseExpiryDataOperationCompleted == null)) {
                this.GetLicenseExpiryDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLicenseExpiryDataOperationCompleted);
            }
            this.InvokeAsync("GetLicenseExpiryData", new object[] {
                        username,
                        password,
                        error}, this.GetLicenseExpiryDataOperationCompleted, userState);
        }
        
        private void OnGetLicenseExpiryDataOperationCompleted(object arg) {
            if ((this.GetLicenseExpiryDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLicenseExpiryDataCompleted(this, new GetLicenseExpiryDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetDevicesForUser", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Activation[] GetDevicesForUser(string username, string password, ref int intStatus, ref string strErrorDescription) {
            object[] results = this.Invoke("GetDevicesForUser", new object[] {
                        username,
                        password,
                        intStatus,
                        strErrorDescription});
            intStatus = ((int)(results[1]));
            strErrorDescription = ((string)(results[2]));
            return ((Activation[])(results[0]));
        }
        
        public void GetDevicesForUserAsync(string username, string password, int intStatus, string strErrorDescription) {
            this.GetDevicesForUserAsync(username, password, intStatus, strErrorDescription, null);
        }
        
        public void GetDevicesForUserAsync(string username, string password, int intStatus, string strErrorDescription, object userState) {
            if ((this.GetDevicesForUserOperationCompleted == null)) {
                this.GetDevicesForUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDevicesForUserOperationCompleted);
            }
            this.InvokeAsync("GetDevicesForUser", new object[] {
                        username,
                        password,
                        intStatus,
                        strErrorDescription}, this.GetDevicesForUserOperationCompleted, userState);
        }
        
        private void OnGetDevicesForUserOperationCompleted(object arg) {
            if ((this.GetDevicesForUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDevicesForUserCompleted(this, new GetDevicesForUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetDesktopDevicesForUser", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Activation[] GetDesktopDevicesForUser(string username, string password, ref int intStatus, ref string strErrorDescription) {
            object[] results = this.Invoke("GetDesktopDevicesForUser", new object[] {
                        username,
                        password,
                        intStatus,
                        strErrorDescription});
            intStatus = ((int)(results[1]));
            strErrorDescription = ((string)(results[2]));
            return ((Activation[])(results[0]));
        }
        
        public void GetDesktopDevicesForUserAsync(string username, string password, int intStatus, string strErrorDescription) {
            this.GetDesktopDevicesForUserAsync(username, password, intStatus, strErrorDescription, null);
        }
        
        public void GetDesktopDevicesForUserAsync(string username, string password, int intStatus, string strErrorDescription, object userState) {
            if ((this.GetDesktopDevicesForUserOperationCompleted == null)) {
                this.GetDesktopDevicesForUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDesktopDevicesForUserOperationCompleted);
            }
            this.InvokeAsync("GetDesktopDevicesForUser", new object[] {
                        username,
                        password,
                        intStatus,
                        strErrorDescription}, this.GetDesktopDevicesForUserOperationCompleted, userState);
        }
        
        private void OnGetDesktopDevicesForUserOperationCompleted(object arg) {
            if ((this.GetDesktopDevicesForUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDesktopDevicesForUserCompleted(this, new GetDesktopDevicesForUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetActivationDataForUser", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ActivationData[] GetActivationDataForUser(string username, string password, ref int intStatus, ref string strErrorDescription) {
            object[] results = this.Invoke("GetActivationDataForUser", new object[] {
                        username,
                        password,
                        intStatus,
                        strErrorDescription});
            intStatus = ((int)(results[1]));
            strErrorDescription = ((string)(results[2]));
            return ((ActivationData[])(results[0]));
        }
        
        public void GetActivationDataForUserAsync(string username, string password, int intStatus, string strErrorDescription) {
            this.GetActivationDataForUserAsync(username, password, intStatus, strErrorDescription, null);
        }
        
        public void GetActivationDataForUserAsync(string username, string password, int intStatus, string strErrorDescription, object userState) {
            if ((this.GetActivationDataForUserOperationCompleted == null)) {
                this.GetActivationDataForUserOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetActivationDataForUserOperationCompleted);
            }
            this.InvokeAsync("GetActivationDataForUser", new object[] {
                        username,
                        password,
                        intStatus,
                        strErrorDescription}, this.GetActivationDataForUserOperationCompleted, userState);
        }
        
        private void OnGetActivationDataForUserOperationCompleted(object arg) {
            if ((this.GetActivationDataForUserCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetActivationDataForUserCompleted(this, new GetActivationDataForUserCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetGpxList", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetGpxList(string username, string password, string deviceid, string target, ref string error, out gpxitem[] gpxlist) {
            object[] results = this.Invoke("GetGpxList", new object[] {
                        username,
                        password,
                        deviceid,
                        target,
                        error});
            error = ((string)(results[1]));
            gpxlist = ((gpxitem[])(results[2]));
            return ((bool)(results[0]));
        }
        
        public void GetGpxListAsync(string username, string password, string deviceid, string target, string error) {
            this.GetGpxListAsync(username, password, deviceid, target, error, null);
        }
        
        public void GetGpxListAsync(string username, string password, string deviceid, string target, string error, object userState) {
            if ((this.GetGpxListOperationCompleted == null)) {
                this.GetGpxListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetGpxListOperationCompleted);
            }
            this.InvokeAsync("GetGpxList", new object[] {
                        username,
                        password,
                        deviceid,
                        target,
                        error}, this.GetGpxListOperationCompleted, userState);
        }
        
        private void OnGetGpxListOperationCompleted(object arg) {
            if ((this.GetGpxListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetGpxListCompleted(this, new GetGpxListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetMapTilesData", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetMapTilesData(string strUniquename, string strLang, ref int intStatus, ref string strErrorDescription) {
            object[] results = this.Invoke("GetMapTilesData", new object[] {
                        strUniquename,
                        strLang,
                        intStatus,
                        strErrorDescription});
            intStatus = ((int)(results[1]));
            strErrorDescription = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        public void GetMapTilesDataAsync(string strUniquename, string strLang, int intStatus, string strErrorDescription) {
            this.GetMapTilesDataAsync(strUniquename, strLang, intStatus, strErrorDescription, null);
        }
        
        public void GetMapTilesDataAsync(string strUniquename, string strLang, int intStatus, string strErrorDescription, object userState) {
            if ((this.GetMapTilesDataOperationCompleted == null)) {
                this.GetMapTilesDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetMapTilesDataOperationCompleted);
            }
            this.InvokeAsync("GetMapTilesData", new object[] {
                        strUniquename,
                        strLang,
                        intStatus,
                        strErrorDescription}, this.GetMapTilesDataOperationCompleted, userState);
        }
        
        private void OnGetMapTilesDataOperationCompleted(object arg) {
            if ((this.GetMapTilesDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetMapTilesDataCompleted(this, new GetMapTilesDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetSARMANData", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetSARMANData(string username, string password, ref string error, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] SarmanData) {
            object[] results = this.Invoke("GetSARMANData", new object[] {
                        username,
                        password,
                        error});
            error = ((string)(results[1]));
            SarmanData = ((byte[])(results[2]));
            return ((bool)(results[0]));
        }
        
        public void GetSARMANDataAsync(string username, string password, string error) {
            this.GetSARMANDataAsync(username, password, error, null);
        }
        
        public void GetSARMANDataAsync(string username, string password, string error, object userState) {
            if ((this.GetSARMANDataOperationCompleted == null)) {
                this.GetSARMANDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSARMANDataOperationCompleted);
            }
            this.InvokeAsync("GetSARMANData", new object[] {
                        username,
                        password,
                        error}, this.GetSARMANDataOperationCompleted, userState);
        }
        
        private void OnGetSARMANDataOperationCompleted(object arg) {
            if ((this.GetSARMANDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSARMANDataCompleted(this, new GetSARMANDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetBAPData", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetBAPData(string username, string password, string deviceid, ref string error, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] BAPData) {
            object[] results = this.Invoke("GetBAPData", new object[] {
                        username,
                        password,
                        deviceid,
                        error});
            error = ((string)(results[1]));
            BAPData = ((byte[])(results[2]));
            return ((bool)(results[0]));
        }
        
        public void GetBAPDataAsync(string username, string password, string deviceid, string error) {
            this.GetBAPDataAsync(username, password, deviceid, error, null);
        }
        
        public void GetBAPDataAsync(string username, string password, string deviceid, string error, object userState) {
            if ((this.GetBAPDataOperationCompleted == null)) {
                this.GetBAPDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBAPDataOperationCompleted);
            }
            this.InvokeAsync("GetBAPData", new object[] {
                        username,
                        password,
                        deviceid,
                        error}, this.GetBAPDataOperationCompleted, userState);
        }
        
        private void OnGetBAPDataOperationCompleted(object arg) {
            if ((this.GetBAPDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBAPDataCompleted(this, new GetBAPDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetSARMANDataByToken", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetSARMANDataByToken(string username, string password, string token, ref string error, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] SarmanData) {
            object[] results = this.Invoke("GetSARMANDataByToken", new object[] {
                        username,
                        password,
                        token,
                        error});
            error = ((string)(results[1]));
            SarmanData = ((byte[])(results[2]));
            return ((bool)(results[0]));
        }
        
        public void GetSARMANDataByTokenAsync(string username, string password, string token, string error) {
            this.GetSARMANDataByTokenAsync(username, password, token, error, null);
        }
        
        public void GetSARMANDataByTokenAsync(string username, string password, string token, string error, object userState) {
            if ((this.GetSARMANDataByTokenOperationCompleted == null)) {
                this.GetSARMANDataByTokenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSARMANDataByTokenOperationCompleted);
            }
            this.InvokeAsync("GetSARMANDataByToken", new object[] {
                        username,
                        password,
                        token,
                        error}, this.GetSARMANDataByTokenOperationCompleted, userState);
        }
        
        private void OnGetSARMANDataByTokenOperationCompleted(object arg) {
            if ((this.GetSARMANDataByTokenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSARMANDataByTokenCompleted(this, new GetSARMANDataByTokenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetSARMANTrackLogFiles", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetSARMANTrackLogFiles(string username, string password, string token, ref string error, out string[] files, out int count) {
            object[] results = this.Invoke("GetSARMANTrackLogFiles", new object[] {
                        username,
                        password,
                        token,
                        error});
            error = ((string)(results[1]));
            files = ((string[])(results[2]));
            count = ((int)(results[3]));
            return ((bool)(results[0]));
        }
        
        public void GetSARMANTrackLogFilesAsync(string username, string password, string token, string error) {
            this.GetSARMANTrackLogFilesAsync(username, password, token, error, null);
        }
        
        public void GetSARMANTrackLogFilesAsync(string username, string password, string token, string error, object userState) {
            if ((this.GetSARMANTrackLogFilesOperationCompleted == null)) {
                this.GetSARMANTrackLogFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSARMANTrackLogFilesOperationCompleted);
            }
            this.InvokeAsync("GetSARMANTrackLogFiles", new object[] {
                        username,
                        password,
                        token,
                        error}, this.GetSARMANTrackLogFilesOperationCompleted, userState);
        }
        
        private void OnGetSARMANTrackLogFilesOperationCompleted(object arg) {
            if ((this.GetSARMANTrackLogFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSARMANTrackLogFilesCompleted(this, new GetSARMANTrackLogFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetBAPUpdateFiles", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool GetBAPUpdateFiles(string username, string password, string token, ref string error, out string[] files, out int count) {
            object[] results = this.Invoke("GetBAPUpdateFiles", new object[] {
                        username,
                        password,
                        token,
                        error});
            error = ((string)(results[1]));
            files = ((string[])(results[2]));
            count = ((int)(results[3]));
            return ((bool)(results[0]));
        }
        
        public void GetBAPUpdateFilesAsync(string username, string password, string token, string error) {
            this.GetBAPUpdateFilesAsync(username, password, token, error, null);
        }
        
        public void GetBAPUpdateFilesAsync(string username, string password, string token, string error, object userState) {
            if ((this.GetBAPUpdateFilesOperationCompleted == null)) {
                this.GetBAPUpdateFilesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetBAPUpdateFilesOperationCompleted);
            }
            this.InvokeAsync("GetBAPUpdateFiles", new object[] {
                        username,
                        password,
                        token,
                        error}, this.GetBAPUpdateFilesOperationCompleted, userState);
        }
        
        private void OnGetBAPUpdateFilesOperationCompleted(object arg) {
            if ((this.GetBAPUpdateFilesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetBAPUpdateFilesCompleted(this, new GetBAPUpdateFilesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/GetSubscriptionData", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] GetSubscriptionData(string username, string password, string uniqueKey, string diskId, string distributorid, string systemData, string lang, string apiVersion, ref int intStatus, ref string strErrorDescription) {
            object[] results = this.Invoke("GetSubscriptionData", new object[] {
                        username,
                        password,
                        uniqueKey,
                        diskId,
                        distributorid,
                        systemData,
                        lang,
                        apiVersion,
                        intStatus,
                        strErrorDescription});
            intStatus = ((int)(results[1]));
            strErrorDescription = ((string)(results[2]));
            return ((byte[])(results[0]));
        }
        
        public void GetSubscriptionDataAsync(string username, string password, string uniqueKey, string diskId, string distributorid, string systemData, string lang, string apiVersion, int intStatus, string strErrorDescription) {
            this.GetSubscriptionDataAsync(username, password, uniqueKey, diskId, distributorid, systemData, lang, apiVersion, intStatus, strErrorDescription, null);
        }
        
        public void GetSubscriptionDataAsync(string username, string password, string uniqueKey, string diskId, string distributorid, string systemData, string lang, string apiVersion, int intStatus, string strErrorDescription, object userState) {
            if ((this.GetSubscriptionDataOperationCompleted == null)) {
                this.GetSubscriptionDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubscriptionDataOperationCompleted);
            }
            this.InvokeAsync("GetSubscriptionData", new object[] {
                        username,
                        password,
                        uniqueKey,
                        diskId,
                        distributorid,
                        systemData,
                        lang,
                        apiVersion,
                        intStatus,
                        strErrorDescription}, this.GetSubscriptionDataOperationCompleted, userState);
        }
        
        private void OnGetSubscriptionDataOperationCompleted(object arg) {
            if ((this.GetSubscriptionDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubscriptionDataCompleted(this, new GetSubscriptionDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/PushGpx", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool PushGpx(string username, string password, string deviceid, string target, string gpxfilename, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] gpxdata, ref string error) {
            object[] results = this.Invoke("PushGpx", new object[] {
                        username,
                        password,
                        deviceid,
                        target,
                        gpxfilename,
                        gpxdata,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void PushGpxAsync(string username, string password, string deviceid, string target, string gpxfilename, byte[] gpxdata, string error) {
            this.PushGpxAsync(username, password, deviceid, target, gpxfilename, gpxdata, error, null);
        }
        
        public void PushGpxAsync(string username, string password, string deviceid, string target, string gpxfilename, byte[] gpxdata, string error, object userState) {
            if ((this.PushGpxOperationCompleted == null)) {
                this.PushGpxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPushGpxOperationCompleted);
            }
            this.InvokeAsync("PushGpx", new object[] {
                        username,
                        password,
                        deviceid,
                        target,
                        gpxfilename,
                        gpxdata,
                        error}, this.PushGpxOperationCompleted, userState);
        }
        
        private void OnPushGpxOperationCompleted(object arg) {
            if ((this.PushGpxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PushGpxCompleted(this, new PushGpxCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/PushSyncFile", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool PushSyncFile(string username, string password, string deviceid, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, ref string error) {
            object[] results = this.Invoke("PushSyncFile", new object[] {
                        username,
                        password,
                        deviceid,
                        data,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void PushSyncFileAsync(string username, string password, string deviceid, byte[] data, string error) {
            this.PushSyncFileAsync(username, password, deviceid, data, error, null);
        }
        
        public void PushSyncFileAsync(string username, string password, string deviceid, byte[] data, string error, object userState) {
            if ((this.PushSyncFileOperationCompleted == null)) {
                this.PushSyncFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPushSyncFileOperationCompleted);
            }
            this.InvokeAsync("PushSyncFile", new object[] {
                        username,
                        password,
                        deviceid,
                        data,
                        error}, this.PushSyncFileOperationCompleted, userState);
        }
        
        private void OnPushSyncFileOperationCompleted(object arg) {
            if ((this.PushSyncFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PushSyncFileCompleted(this, new PushSyncFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/MobilePushSyncFile", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool MobilePushSyncFile(string username, string password, string deviceid, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data, ref string error) {
            object[] results = this.Invoke("MobilePushSyncFile", new object[] {
                        username,
                        password,
                        deviceid,
                        data,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }

        public void MobilePushSyncFileAsync(string username, string password, string deviceid, byte[] data, string error) {
            this.MobilePushSyncFileAsync(username, password, deviceid, data, error, null);
        }

        public void MobilePushSyncFileAsync(string username, string password, string deviceid, byte[] data, string error, object userState) {
            if ((this.MobilePushSyncFileOperationCompleted == null)) {
                this.MobilePushSyncFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMobilePushSyncFileOperationCompleted);
            }
            this.InvokeAsync("MobilePushSyncFile", new object[] {
                        username,
                        password,
                        deviceid,
                        data,
                        error}, this.MobilePushSyncFileOperationCompleted, userState);
        }

        private void OnMobilePushSyncFileOperationCompleted(object arg) {
            if ((this.MobilePushSyncFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.MobilePushSyncFileCompleted(this, new MobilePushSyncFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/PushSARMANGpx", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool PushSARMANGpx(string username, string password, string token, string target, string gpxfilename, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] gpxdata, ref string error) {
            object[] results = this.Invoke("PushSARMANGpx", new object[] {
                        username,
                        password,
                        token,
                        target,
                        gpxfilename,
                        gpxdata,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void PushSARMANGpxAsync(string username, string password, string token, string target, string gpxfilename, byte[] gpxdata, string error) {
            this.PushSARMANGpxAsync(username, password, token, target, gpxfilename, gpxdata, error, null);
        }
        
        public void PushSARMANGpxAsync(string username, string password, string token, string target, string gpxfilename, byte[] gpxdata, string error, object userState) {
            if ((this.PushSARMANGpxOperationCompleted == null)) {
                this.PushSARMANGpxOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPushSARMANGpxOperationCompleted);
            }
            this.InvokeAsync("PushSARMANGpx", new object[] {
                        username,
                        password,
                        token,
                        target,
                        gpxfilename,
                        gpxdata,
                        error}, this.PushSARMANGpxOperationCompleted, userState);
        }
        
        private void OnPushSARMANGpxOperationCompleted(object arg) {
            if ((this.PushSARMANGpxCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PushSARMANGpxCompleted(this, new PushSARMANGpxCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }


        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/PushBAPGpxToDevice", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool PushBAPGpxToDevice(string username, string password, string token, string targetPlatform, string DeviceTag, string DeviceName, string gpxfilename, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] gpxdata, ref string error) {
            object[] results = this.Invoke("PushBAPGpxToDevice", new object[] {
                        username,
                        password,
                        token,
                        targetPlatform,
                        DeviceTag,
                        DeviceName,
                        gpxfilename,
                        gpxdata,
                        error});
            error = ((string)(results[1]));
            return ((bool)(results[0]));
        }
        
        public void PushBAPGpxToDeviceAsync(string username, string password, string token, string targetPlatform, string DeviceTag, string DeviceName, string gpxfilename, byte[] gpxdata, string error) {
            this.PushBAPGpxToDeviceAsync(username, password, token, targetPlatform, DeviceTag, DeviceName, gpxfilename, gpxdata, error, null);
        }
        
        public void PushBAPGpxToDeviceAsync(string username, string password, string token, string targetPlatform, string DeviceTag, string DeviceName, string gpxfilename, byte[] gpxdata, string error, object userState) {
            if ((this.PushBAPGpxToDeviceOperationCompleted == null)) {
                this.PushBAPGpxToDeviceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPushBAPGpxToDeviceOperationCompleted);
            }
            this.InvokeAsync("PushBAPGpxToDevice", new object[] {
                        username,
                        password,
                        token,
                        targetPlatform,
                        DeviceTag,
                        DeviceName,
                        gpxfilename,
                        gpxdata,
                        error}, this.PushBAPGpxToDeviceOperationCompleted, userState);
        }
        
        private void OnPushBAPGpxToDeviceOperationCompleted(object arg) {
            if ((this.PushBAPGpxToDeviceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PushBAPGpxToDeviceCompleted(this, new PushBAPGpxToDeviceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/PullSyncFile", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool PullSyncFile(string username, string password, string deviceid, ref string error, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] out byte[] data) {
            object[] results = this.Invoke("PullSyncFile", new object[] {
                        username,
                        password,
                        deviceid,
                        error});
            error = ((string)(results[1]));
            data = ((byte[])(results[2]));
            return ((bool)(results[0]));
        }
        
        public void PullSyncFileAsync(string username, string password, string deviceid, string error) {
            this.PullSyncFileAsync(username, password, deviceid, error, null);
        }
        
        public void PullSyncFileAsync(string username, string password, string deviceid, string error, object userState) {
            if ((this.PullSyncFileOperationCompleted == null)) {
                this.PullSyncFileOperationCompleted = new System.Threading.SendOrPostCallback(this.OnPullSyncFileOperationCompleted);
            }
            this.InvokeAsync("PullSyncFile", new object[] {
                        username,
                        password,
                        deviceid,
                        error}, this.PullSyncFileOperationCompleted, userState);
        }
        
        private void OnPullSyncFileOperationCompleted(object arg) {
            if ((this.PullSyncFileCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.PullSyncFileCompleted(this, new PullSyncFileCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/SynchroniseDiskIDsEx", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SynchroniseDiskIDsEx(string username, string password, ref string output, ref string error) {
            object[] results = this.Invoke("SynchroniseDiskIDsEx", new object[] {
                        username,
                        password,
                        output,
                        error});
            output = ((string)(results[1]));
            error = ((string)(results[2]));
            return ((bool)(results[0]));
        }
        
        public void SynchroniseDiskIDsExAsync(string username, string password, string output, string error) {
            this.SynchroniseDiskIDsExAsync(username, password, output, error, null);
        }
        
        public void SynchroniseDiskIDsExAsync(string username, string password, string output, string error, object userState) {
            if ((this.SynchroniseDiskIDsExOperationCompleted == null)) {
                this.SynchroniseDiskIDsExOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSynchroniseDiskIDsExOperationCompleted);
            }
            this.InvokeAsync("SynchroniseDiskIDsEx", new object[] {
                        username,
                        password,
                        output,
                        error}, this.SynchroniseDiskIDsExOperationCompleted, userState);
        }
        
        private void OnSynchroniseDiskIDsExOperationCompleted(object arg) {
            if ((this.SynchroniseDiskIDsExCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SynchroniseDiskIDsExCompleted(this, new SynchroniseDiskIDsExCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://exchange.mapservice.example/HelloWorld", RequestNamespace="https://exchange.mapservice.example", ResponseNamespace="https://exchange.mapservice.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HelloWorld() {
            object[] results = this.Invoke("HelloWorld", new object[0]);
            return ((string)(results[0]));
        }
        
        public void HelloWorldAsync() {
            this.HelloWorldAsync(null);
        }
        
        public void HelloWorldAsync(object userState) {
            if ((this.HelloWorldOperationCompleted == null)) {
                this.HelloWorldOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHelloWorldOperationCompleted);
            }
            this.InvokeAsync("HelloWorld", new object[0], this.HelloWorldOperationCompleted, userState);
        }
        
        private void OnHelloWorldOperationCompleted(object arg) {
            if ((this.HelloWorldCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HelloWorldCompleted(this, new HelloWorldCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
}

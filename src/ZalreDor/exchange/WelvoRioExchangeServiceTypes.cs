// Companions of the generated SOAP proxy WelvoRioExchangeService.cs, in its generated style: the
// data classes it serialises, and the delegate and event args of each asynchronous call.
namespace ZalreDor.exchange {
    using System;
    using System.ComponentModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://exchange.mapservice.example")]
    public partial class Activation { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://exchange.mapservice.example")]
    public partial class ActivationData { }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://exchange.mapservice.example")]
    public partial class gpxitem {
        public int id;
        public string path;
    }
    
    public delegate void SetAccountInactiveCompletedEventHandler(object sender, SetAccountInactiveCompletedEventArgs e);
    public partial class SetAccountInactiveCompletedEventArgs : AsyncCompletedEventArgs { internal SetAccountInactiveCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void CheckSyncFilesFlagCompletedEventHandler(object sender, CheckSyncFilesFlagCompletedEventArgs e);
    public partial class CheckSyncFilesFlagCompletedEventArgs : AsyncCompletedEventArgs { internal CheckSyncFilesFlagCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void SetSyncFilesFlagCompletedEventHandler(object sender, SetSyncFilesFlagCompletedEventArgs e);
    public partial class SetSyncFilesFlagCompletedEventArgs : AsyncCompletedEventArgs { internal SetSyncFilesFlagCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void SynchroniseDiskIDsCompletedEventHandler(object sender, SynchroniseDiskIDsCompletedEventArgs e);
    public partial class SynchroniseDiskIDsCompletedEventArgs : AsyncCompletedEventArgs { internal SynchroniseDiskIDsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void ActivateCompletedEventHandler(object sender, ActivateCompletedEventArgs e);
    public partial class ActivateCompletedEventArgs : AsyncCompletedEventArgs { internal ActivateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void ActivateWithVersionCompletedEventHandler(object sender, ActivateWithVersionCompletedEventArgs e);
    public partial class ActivateWithVersionCompletedEventArgs : AsyncCompletedEventArgs { internal ActivateWithVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void CheckForUpdatesCompletedEventHandler(object sender, CheckForUpdatesCompletedEventArgs e);
    public partial class CheckForUpdatesCompletedEventArgs : AsyncCompletedEventArgs { internal CheckForUpdatesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void DeactivateCompletedEventHandler(object sender, DeactivateCompletedEventArgs e);
    public partial class DeactivateCompletedEventArgs : AsyncCompletedEventArgs { internal DeactivateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void DeleteGpxCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
    public delegate void DeleteSARMANGpxCompletedEventHandler(object sender, DeleteSARMANGpxCompletedEventArgs e);
    public partial class DeleteSARMANGpxCompletedEventArgs : AsyncCompletedEventArgs { internal DeleteSARMANGpxCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void DeleteImportedBAPsGpxCompletedEventHandler(object sender, DeleteImportedBAPsGpxCompletedEventArgs e);
    public partial class DeleteImportedBAPsGpxCompletedEventArgs : AsyncCompletedEventArgs { internal DeleteImportedBAPsGpxCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void DeleteBAPDeviceIncidentGpxCompletedEventHandler(object sender, DeleteBAPDeviceIncidentGpxCompletedEventArgs e);
    public partial class DeleteBAPDeviceIncidentGpxCompletedEventArgs : AsyncCompletedEventArgs { internal DeleteBAPDeviceIncidentGpxCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void ForgotPasswordCompletedEventHandler(object sender, ForgotPasswordCompletedEventArgs e);
    public partial class ForgotPasswordCompletedEventArgs : AsyncCompletedEventArgs { internal ForgotPasswordCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetLicenseExpiryDataCompletedEventHandler(object sender, GetLicenseExpiryDataCompletedEventArgs e);
    public partial class GetLicenseExpiryDataCompletedEventArgs : AsyncCompletedEventArgs { internal GetLicenseExpiryDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetDevicesForUserCompletedEventHandler(object sender, GetDevicesForUserCompletedEventArgs e);
    public partial class GetDevicesForUserCompletedEventArgs : AsyncCompletedEventArgs { internal GetDevicesForUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetDesktopDevicesForUserCompletedEventHandler(object sender, GetDesktopDevicesForUserCompletedEventArgs e);
    public partial class GetDesktopDevicesForUserCompletedEventArgs : AsyncCompletedEventArgs { internal GetDesktopDevicesForUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetActivationDataForUserCompletedEventHandler(object sender, GetActivationDataForUserCompletedEventArgs e);
    public partial class GetActivationDataForUserCompletedEventArgs : AsyncCompletedEventArgs { internal GetActivationDataForUserCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetGpxListCompletedEventHandler(object sender, GetGpxListCompletedEventArgs e);
    public partial class GetGpxListCompletedEventArgs : AsyncCompletedEventArgs { internal GetGpxListCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetMapTilesDataCompletedEventHandler(object sender, GetMapTilesDataCompletedEventArgs e);
    public partial class GetMapTilesDataCompletedEventArgs : AsyncCompletedEventArgs { internal GetMapTilesDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetSARMANDataCompletedEventHandler(object sender, GetSARMANDataCompletedEventArgs e);
    public partial class GetSARMANDataCompletedEventArgs : AsyncCompletedEventArgs { internal GetSARMANDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetBAPDataCompletedEventHandler(object sender, GetBAPDataCompletedEventArgs e);
    public partial class GetBAPDataCompletedEventArgs : AsyncCompletedEventArgs { internal GetBAPDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetSARMANDataByTokenCompletedEventHandler(object sender, GetSARMANDataByTokenCompletedEventArgs e);
    public partial class GetSARMANDataByTokenCompletedEventArgs : AsyncCompletedEventArgs { internal GetSARMANDataByTokenCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetSARMANTrackLogFilesCompletedEventHandler(object sender, GetSARMANTrackLogFilesCompletedEventArgs e);
    public partial class GetSARMANTrackLogFilesCompletedEventArgs : AsyncCompletedEventArgs { internal GetSARMANTrackLogFilesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetBAPUpdateFilesCompletedEventHandler(object sender, GetBAPUpdateFilesCompletedEventArgs e);
    public partial class GetBAPUpdateFilesCompletedEventArgs : AsyncCompletedEventArgs { internal GetBAPUpdateFilesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void GetSubscriptionDataCompletedEventHandler(object sender, GetSubscriptionDataCompletedEventArgs e);
    public partial class GetSubscriptionDataCompletedEventArgs : AsyncCompletedEventArgs { internal GetSubscriptionDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void PushGpxCompletedEventHandler(object sender, PushGpxCompletedEventArgs e);
    public partial class PushGpxCompletedEventArgs : AsyncCompletedEventArgs { internal PushGpxCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void PushSyncFileCompletedEventHandler(object sender, PushSyncFileCompletedEventArgs e);
    public partial class PushSyncFileCompletedEventArgs : AsyncCompletedEventArgs { internal PushSyncFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void MobilePushSyncFileCompletedEventHandler(object sender, MobilePushSyncFileCompletedEventArgs e);
    public partial class MobilePushSyncFileCompletedEventArgs : AsyncCompletedEventArgs { internal MobilePushSyncFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void PushSARMANGpxCompletedEventHandler(object sender, PushSARMANGpxCompletedEventArgs e);
    public partial class PushSARMANGpxCompletedEventArgs : AsyncCompletedEventArgs { internal PushSARMANGpxCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void PushBAPGpxToDeviceCompletedEventHandler(object sender, PushBAPGpxToDeviceCompletedEventArgs e);
    public partial class PushBAPGpxToDeviceCompletedEventArgs : AsyncCompletedEventArgs { internal PushBAPGpxToDeviceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void PullSyncFileCompletedEventHandler(object sender, PullSyncFileCompletedEventArgs e);
    public partial class PullSyncFileCompletedEventArgs : AsyncCompletedEventArgs { internal PullSyncFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void SynchroniseDiskIDsExCompletedEventHandler(object sender, SynchroniseDiskIDsExCompletedEventArgs e);
    public partial class SynchroniseDiskIDsExCompletedEventArgs : AsyncCompletedEventArgs { internal SynchroniseDiskIDsExCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
    public delegate void HelloWorldCompletedEventHandler(object sender, HelloWorldCompletedEventArgs e);
    public partial class HelloWorldCompletedEventArgs : AsyncCompletedEventArgs { internal HelloWorldCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { } }
}

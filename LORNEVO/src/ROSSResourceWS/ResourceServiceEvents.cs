// Completed-event delegates and event-argument classes of the ResourceService proxy's asynchronous operations.
namespace LORNEVO.ROSSResourceWS {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void AddPersonResourceQualificationCompletedEventHandler(object sender, AddPersonResourceQualificationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class AddPersonResourceQualificationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AddPersonResourceQualificationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CreatePersonResourceCompletedEventHandler(object sender, CreatePersonResourceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CreatePersonResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreatePersonResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void DeleteDuplicatePersonResourceCompletedEventHandler(object sender, DeleteDuplicatePersonResourceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class DeleteDuplicatePersonResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal DeleteDuplicatePersonResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void DeletePersonResourceCompletedEventHandler(object sender, DeletePersonResourceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class DeletePersonResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal DeletePersonResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void DeletePersonResourceQualificationCompletedEventHandler(object sender, DeletePersonResourceQualificationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class DeletePersonResourceQualificationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal DeletePersonResourceQualificationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void ReleaseResourceCompletedEventHandler(object sender, ReleaseResourceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class ReleaseResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ReleaseResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void ReplaceMasterRosterCompletedEventHandler(object sender, ReplaceMasterRosterCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class ReplaceMasterRosterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ReplaceMasterRosterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void ResourceExistsCompletedEventHandler(object sender, ResourceExistsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class ResourceExistsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ResourceExistsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void ServicePingCompletedEventHandler(object sender, ServicePingCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class ServicePingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ServicePingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void UpdatePersonResourceQualificationCompletedEventHandler(object sender, UpdatePersonResourceQualificationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class UpdatePersonResourceQualificationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UpdatePersonResourceQualificationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void UpdateResourceAvailabilityCompletedEventHandler(object sender, UpdateResourceAvailabilityCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class UpdateResourceAvailabilityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UpdateResourceAvailabilityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void UpdatePersonResourceCompletedEventHandler(object sender, UpdatePersonResourceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class UpdatePersonResourceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UpdatePersonResourceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void UpdateResourceTravelCompletedEventHandler(object sender, UpdateResourceTravelCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class UpdateResourceTravelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UpdateResourceTravelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void ReplacePersonResourceQualificationsCompletedEventHandler(object sender, ReplacePersonResourceQualificationsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class ReplacePersonResourceQualificationsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ReplacePersonResourceQualificationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void RegisterSystemInstanceCompletedEventHandler(object sender, RegisterSystemInstanceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class RegisterSystemInstanceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal RegisterSystemInstanceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void DeregisterSystemInstanceCompletedEventHandler(object sender, DeregisterSystemInstanceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class DeregisterSystemInstanceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal DeregisterSystemInstanceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
}

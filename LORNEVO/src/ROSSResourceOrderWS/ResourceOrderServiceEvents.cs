// Completed-event delegates and event-argument classes of the ResourceOrderService proxy's asynchronous operations.
namespace LORNEVO.ROSSResourceOrderWS {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void AddIncidentDocumentationCompletedEventHandler(object sender, AddIncidentDocumentationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class AddIncidentDocumentationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AddIncidentDocumentationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void AuthenticateUserCompletedEventHandler(object sender, AuthenticateUserCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class AuthenticateUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal AuthenticateUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CancelResourceRequestCompletedEventHandler(object sender, CancelResourceRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CancelResourceRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CancelResourceRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CreateIncidentCompletedEventHandler(object sender, CreateIncidentCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CreateIncidentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateIncidentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CreateIncidentAndRequestCompletedEventHandler(object sender, CreateIncidentAndRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CreateIncidentAndRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateIncidentAndRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CreateIncidentRequestAndFillCompletedEventHandler(object sender, CreateIncidentRequestAndFillCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CreateIncidentRequestAndFillCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateIncidentRequestAndFillCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CreateIncidentRequestAndPlaceCompletedEventHandler(object sender, CreateIncidentRequestAndPlaceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CreateIncidentRequestAndPlaceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateIncidentRequestAndPlaceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CreateRequestAndFillCompletedEventHandler(object sender, CreateRequestAndFillCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CreateRequestAndFillCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateRequestAndFillCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CreateRequestAndPlaceCompletedEventHandler(object sender, CreateRequestAndPlaceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CreateRequestAndPlaceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateRequestAndPlaceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void CreateResourceRequestCompletedEventHandler(object sender, CreateResourceRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class CreateResourceRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal CreateResourceRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void FillResourceRequestCompletedEventHandler(object sender, FillResourceRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class FillResourceRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal FillResourceRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetIncidentCompletedEventHandler(object sender, GetIncidentCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class GetIncidentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetIncidentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetIncidentAndRequestsCompletedEventHandler(object sender, GetIncidentAndRequestsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class GetIncidentAndRequestsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetIncidentAndRequestsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetIncidentAviationHazardsCompletedEventHandler(object sender, GetIncidentAviationHazardsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class GetIncidentAviationHazardsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetIncidentAviationHazardsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetIncidentDocumentationCompletedEventHandler(object sender, GetIncidentDocumentationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class GetIncidentDocumentationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetIncidentDocumentationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetIncidentRadioFrequenciesCompletedEventHandler(object sender, GetIncidentRadioFrequenciesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class GetIncidentRadioFrequenciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetIncidentRadioFrequenciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetIncidentsRequestsByStatusCompletedEventHandler(object sender, GetIncidentsRequestsByStatusCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class GetIncidentsRequestsByStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetIncidentsRequestsByStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetOperationResultsCompletedEventHandler(object sender, GetOperationResultsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class GetOperationResultsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetOperationResultsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void GetResourceRequestCompletedEventHandler(object sender, GetResourceRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class GetResourceRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal GetResourceRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void NotifyResourceRequestCompletedEventHandler(object sender, NotifyResourceRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class NotifyResourceRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal NotifyResourceRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void PlaceResourceRequestCompletedEventHandler(object sender, PlaceResourceRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class PlaceResourceRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal PlaceResourceRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void RegisterIncidentInterestCompletedEventHandler(object sender, RegisterIncidentInterestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class RegisterIncidentInterestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal RegisterIncidentInterestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void UpdateIncidentStatusCompletedEventHandler(object sender, UpdateIncidentStatusCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class UpdateIncidentStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UpdateIncidentStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void ReplaceIncidentAviationHazardsCompletedEventHandler(object sender, ReplaceIncidentAviationHazardsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class ReplaceIncidentAviationHazardsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ReplaceIncidentAviationHazardsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void ReplaceIncidentRadioFrequenciesCompletedEventHandler(object sender, ReplaceIncidentRadioFrequenciesCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class ReplaceIncidentRadioFrequenciesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal ReplaceIncidentRadioFrequenciesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void SetIncidentActivationCompletedEventHandler(object sender, SetIncidentActivationCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class SetIncidentActivationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal SetIncidentActivationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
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
    public delegate void UpdateIncidentDetailsCompletedEventHandler(object sender, UpdateIncidentDetailsCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class UpdateIncidentDetailsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UpdateIncidentDetailsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void UpdateIncidentNumberCompletedEventHandler(object sender, UpdateIncidentNumberCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class UpdateIncidentNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UpdateIncidentNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void UtfResourceRequestCompletedEventHandler(object sender, UtfResourceRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public partial class UtfResourceRequestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        internal UtfResourceRequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
        }
    }
}

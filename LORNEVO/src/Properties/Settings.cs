// Application settings of LORNEVO: the default URL of each ROSS web service that its SOAP proxy starts from.
namespace LORNEVO.Properties {
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Wrapped by ApplicationSettingsBase.Synchronized, so threads can share this single
        /// instance safely; it is built once, when Settings is first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        /// <summary>
        /// Each shown SOAP proxy constructor copies its Url from this shared instance, so a changed
        /// config value takes effect only for proxies created afterwards.
        /// </summary>
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The WebServiceUrl marker and the default value mean a missing config entry falls back to
        /// this loopback address.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8092/ross/notifications")]
        public string LORNEVO_ROSSNotificationsWS_GetNotificationsService {
            get {
                // The indexer key must match the property name exactly; a mismatch throws a
                // SettingsPropertyNotFoundException.
                return ((string)(this["LORNEVO_ROSSNotificationsWS_GetNotificationsService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8092/ross/resource_order")]
        public string LORNEVO_ROSSResourceOrderWS_ResourceOrderService {
            get {
                return ((string)(this["LORNEVO_ROSSResourceOrderWS_ResourceOrderService"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8092/ross/resource")]
        public string LORNEVO_ROSSResourceWS_ResourceService {
            get {
                return ((string)(this["LORNEVO_ROSSResourceWS_ResourceService"]));
            }
        }
        
        /// <summary>
        /// ClearinghouseServiceWM reads this value in its constructor.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8092/ross/clearinghouse")]
        public string LORNEVO_ROSSResourceClearinghouseWS_ClearinghouseService {
            get {
                // The cast to string returns null if the stored value is null.
                return ((string)(this["LORNEVO_ROSSResourceClearinghouseWS_ClearinghouseService"]));
            }
        }
    }
}

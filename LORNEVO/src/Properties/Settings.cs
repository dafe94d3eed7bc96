// Application settings of LORNEVO: the default ROSS web service URL that the SOAP proxies start from.
namespace LORNEVO.Properties {
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// There is one shared instance, wrapped by Synchronized so that access from several
        /// threads is serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The setting is application-scoped and has no setter, so the URL is read-only at run
        /// time. The default applies only when configuration supplies none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8091/ross")]
        public string LORNEVO_ROSSNotificationsWS_GetNotificationsService {
            get {
                return ((string)(this["LORNEVO_ROSSNotificationsWS_GetNotificationsService"]));
            }
        }
    }
}

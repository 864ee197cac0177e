namespace Zalrivex.Skyline.Converter.MasterService.Properties
{

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings()));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1200")]
        public int NodeTimeOut
        {
            get
            {
                return ((int)(this["NodeTimeOut"]));
            }
            set
            {
                this["NodeTimeOut"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("enter one or more email addresses seperated by a ; character")]
        public string EmailTo
        {
            get
            {
                return ((string)(this["EmailTo"]));
            }
            set
            {
                this["EmailTo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SMTP Server")]
        public string SmtpAddress
        {
            get
            {
                return ((string)(this["SmtpAddress"]));
            }
            set
            {
                this["SmtpAddress"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SMTP Username")]
        public string StmpUsername
        {
            get
            {
                return ((string)(this["StmpUsername"]));
            }
            set
            {
                this["StmpUsername"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("STMP Password")]
        public string SmtpPassword
        {
            get
            {
                return ((string)(this["SmtpPassword"]));
            }
            set
            {
                this["SmtpPassword"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("email addresse of the user sending the status emails")]
        public string EmailFrom
        {
            get
            {
                return ((string)(this["EmailFrom"]));
            }
            set
            {
                this["EmailFrom"] = value;
            }
        }
    }
}

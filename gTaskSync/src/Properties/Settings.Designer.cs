namespace gTaskSync.Properties
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings()
        {
        }


        [global::System.Configuration.UserScopedSettingAttribute()]
        public System.Collections.Generic.List<SyncDetail> SyncDetails
        {
            get
            {
                return ((global::System.Collections.Generic.List<SyncDetail>)(this["SyncDetails"]));
            }
            set
            {
                this["SyncDetails"] = value;
            }
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
        }

        public static Settings Default {
            get {				
	            return defaultInstance;							
			}
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public  int  numSyncIntervalValue {
            get {
                return ((int)(this["numSyncIntervalValue"]));
            }
            set {
                this["numSyncIntervalValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Outlook Sync")]
        public string cmbGoogleTaskLabelText {
            get {
                return ((string)(this["cmbGoogleTaskLabelText"]));
            }
            set {
                this["cmbGoogleTaskLabelText"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int cmbLanguage_SelectedIndex {
            get {
                return ((int)(this["cmbLanguage_SelectedIndex"]));
            }
            set {
                this["cmbLanguage_SelectedIndex"] = value;
            }
        }
    }
}

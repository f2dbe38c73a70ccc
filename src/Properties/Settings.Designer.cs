namespace DazzleUI2.Demo.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15" +
        ".8.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isRegistered {
            get {
                return ((bool)(this["isRegistered"]));
            }
            set {
                this["isRegistered"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123")]
        public string RegisterCode {
            get {
                return ((string)(this["RegisterCode"]));
            }
            set {
                this["RegisterCode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123456")]
        public string secret_key_standard {
            get {
                return ((string)(this["secret_key_standard"]));
            }
            set {
                this["secret_key_standard"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123")]
        public string appid_standard {
            get {
                return ((string)(this["appid_standard"]));
            }
            set {
                this["appid_standard"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("550")]
        public string timeInterval {
            get {
                return ((string)(this["timeInterval"]));
            }
            set {
                this["timeInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.01")]
        public string amplitudes {
            get {
                return ((string)(this["amplitudes"]));
            }
            set {
                this["amplitudes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123")]
        public string secret_key_phone {
            get {
                return ((string)(this["secret_key_phone"]));
            }
            set {
                this["secret_key_phone"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123456")]
        public string appid_phone {
            get {
                return ((string)(this["appid_phone"]));
            }
            set {
                this["appid_phone"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("standard")]
        public string jszx_type {
            get {
                return ((string)(this["jszx_type"]));
            }
            set {
                this["jszx_type"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int s2tNum {
            get {
                return ((int)(this["s2tNum"]));
            }
            set {
                this["s2tNum"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("基础版")]
        public string Version {
            get {
                return ((string)(this["Version"]));
            }
            set {
                this["Version"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123456")]
        public string Guid {
            get {
                return ((string)(this["Guid"]));
            }
            set {
                this["Guid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool isFirstStart {
            get {
                return ((bool)(this["isFirstStart"]));
            }
            set {
                this["isFirstStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool retentiveModalWords {
            get {
                return ((bool)(this["retentiveModalWords"]));
            }
            set {
                this["retentiveModalWords"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("中文普通话")]
        public string selectedLanguage {
            get {
                return ((string)(this["selectedLanguage"]));
            }
            set {
                this["selectedLanguage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool distinguishSpeaker
        {
            get
            {
                return ((bool)(this["distinguishSpeaker"]));
            }
            set
            {
                this["distinguishSpeaker"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool hasParticiple
        {
            get
            {
                return ((bool)(this["hasParticiple"]));
            }
            set
            {
                this["hasParticiple"] = value;
            }
        }

        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string keywords
        {
            get
            {
                return ((string)(this["keywords"]));
            }
            set
            {
                this["keywords"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.vendorsite.example/s2t")]
        public string licenceUrl {
            get {
                return ((string)(this["licenceUrl"]));
            }
            set {
                this["licenceUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://api.vendorsite.example")]
        public string apiUrl {
            get {
                return ((string)(this["apiUrl"]));
            }
            set {
                this["apiUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://s2t-log.cn-shanghai.log.aliyuncs.com")]
        public string logUrl {
            get {
                return ((string)(this["logUrl"]));
            }
            set {
                this["logUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://files.vendorsite.example/%E8%BD%AF%E4%BB%B6/")]
        public string downloadUrl {
            get {
                return ((string)(this["downloadUrl"]));
            }
            set {
                this["downloadUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://raasr.xfyun.cn/api")]
        public string lfasrUrl {
            get {
                return ((string)(this["lfasrUrl"]));
            }
            set {
                this["lfasrUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://oss-cn-shanghai.aliyuncs.com")]
        public string ossEndpoint {
            get {
                return ((string)(this["ossEndpoint"]));
            }
            set {
                this["ossEndpoint"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("s2t-audio")]
        public string ossBucket {
            get {
                return ((string)(this["ossBucket"]));
            }
            set {
                this["ossBucket"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("s2t-access-key-id")]
        public string accessKeyId {
            get {
                return ((string)(this["accessKeyId"]));
            }
            set {
                this["accessKeyId"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("s2t-access-key-secret")]
        public string accessKeySecret {
            get {
                return ((string)(this["accessKeySecret"]));
            }
            set {
                this["accessKeySecret"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://filetrans.cn-shanghai.aliyuncs.com")]
        public string filetransUrl {
            get {
                return ((string)(this["filetransUrl"]));
            }
            set {
                this["filetransUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://webapi.xfyun.cn/v1/service/v1/ocr/general")]
        public string ocrGeneralUrl {
            get {
                return ((string)(this["ocrGeneralUrl"]));
            }
            set {
                this["ocrGeneralUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://webapi.xfyun.cn/v1/service/v1/ocr/handwriting")]
        public string ocrHandwritingUrl {
            get {
                return ((string)(this["ocrHandwritingUrl"]));
            }
            set {
                this["ocrHandwritingUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123")]
        public string ocr_appid {
            get {
                return ((string)(this["ocr_appid"]));
            }
            set {
                this["ocr_appid"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123456")]
        public string ocr_api_key {
            get {
                return ((string)(this["ocr_api_key"]));
            }
            set {
                this["ocr_api_key"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("wss://rtasr.xfyun.cn/v1/ws")]
        public string rtasrUrl {
            get {
                return ((string)(this["rtasrUrl"]));
            }
            set {
                this["rtasrUrl"] = value;
            }
        }
    }
}

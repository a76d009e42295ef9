namespace InstallApp.CoreNew.Strings {
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Dashboard {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Dashboard() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute((global::System.ComponentModel.EditorBrowsableState.Advanced))]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("InstallApp.CoreNew.Strings.Dashboard", typeof(Dashboard).GetTypeInfo().Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute((global::System.ComponentModel.EditorBrowsableState.Advanced))]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to History.
        /// </summary>
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust TX.
        /// </summary>
        public static string AdjustTX {
            get {
                return ResourceManager.GetString("AdjustTX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LE only.
        /// </summary>
        public static string ConfigureLEOnly {
            get {
                return ResourceManager.GetString("ConfigureLEOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual mode.
        /// </summary>
        public static string ConfigureDualMode {
            get {
                return ResourceManager.GetString("ConfigureDualMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update firmware.
        /// </summary>
        public static string UpdateDFU {
            get {
                return ResourceManager.GetString("UpdateDFU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked addresses.
        /// </summary>
        public static string LinkedAddresses {
            get {
                return ResourceManager.GetString("LinkedAddresses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage linked addresses.
        /// </summary>
        public static string ManageLinkedAddresses {
            get {
                return ResourceManager.GetString("ManageLinkedAddresses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock settings.
        /// </summary>
        public static string LockSettings {
            get {
                return ResourceManager.GetString("LockSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware update module is not installed. Install it now?.
        /// </summary>
        public static string DFUModulePrompt {
            get {
                return ResourceManager.GetString("DFUModulePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Firmware update module.
        /// </summary>
        public static string DFUModulePromptTitle {
            get {
                return ResourceManager.GetString("DFUModulePromptTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The firmware update module is outdated. Update it now?.
        /// </summary>
        public static string DFUModuleVersionPrompt {
            get {
                return ResourceManager.GetString("DFUModuleVersionPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure online.
        /// </summary>
        public static string ConfigureOnline {
            get {
                return ResourceManager.GetString("ConfigureOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock.
        /// </summary>
        public static string Lock {
            get {
                return ResourceManager.GetString("Lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open.
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read logs.
        /// </summary>
        public static string ReadLogsOnline {
            get {
                return ResourceManager.GetString("ReadLogsOnline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read status.
        /// </summary>
        public static string ReadStatus {
            get {
                return ResourceManager.GetString("ReadStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replace unit.
        /// </summary>
        public static string ReplaceUnit {
            get {
                return ResourceManager.GetString("ReplaceUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore task.
        /// </summary>
        public static string RestoreJobAddress {
            get {
                return ResourceManager.GetString("RestoreJobAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jobs.
        /// </summary>
        public static string ShowJobs {
            get {
                return ResourceManager.GetString("ShowJobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test lock.
        /// </summary>
        public static string TestLock {
            get {
                return ResourceManager.GetString("TestLock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer test.
        /// </summary>
        public static string ManufacturerTest {
            get {
                return ResourceManager.GetString("ManufacturerTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update app.
        /// </summary>
        public static string UpdateApp {
            get {
                return ResourceManager.GetString("UpdateApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log out.
        /// </summary>
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
    }
}

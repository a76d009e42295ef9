namespace InstallApp.CoreNew.Strings {
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class JobAddress {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal JobAddress() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute((global::System.ComponentModel.EditorBrowsableState.Advanced))]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("InstallApp.CoreNew.Strings.JobAddress", typeof(JobAddress).GetTypeInfo().Assembly);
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
        ///   Looks up a localized string similar to Task {0}.
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string StartWizard {
            get {
                return ResourceManager.GetString("StartWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Complete task.
        /// </summary>
        public static string CompleteTask {
            get {
                return ResourceManager.GetString("CompleteTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Try again.
        /// </summary>
        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The unit must be restarted..
        /// </summary>
        public static string RebootRequiredMessage {
            get {
                return ResourceManager.GetString("RebootRequiredMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart required.
        /// </summary>
        public static string RebootRequiredTitle {
            get {
                return ResourceManager.GetString("RebootRequiredTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The unit failed several times. Check the battery and the mounting, then try again..
        /// </summary>
        public static string SuggestionsWithRepeatedFailText {
            get {
                return ResourceManager.GetString("SuggestionsWithRepeatedFailText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repeated failure.
        /// </summary>
        public static string SuggestionsWithRepeatedFailTitle {
            get {
                return ResourceManager.GetString("SuggestionsWithRepeatedFailTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The key could not be updated..
        /// </summary>
        public static string UpdateKeyFailed {
            get {
                return ResourceManager.GetString("UpdateKeyFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit {0} was not found.
        /// </summary>
        public static string FailedToScan {
            get {
                return ResourceManager.GetString("FailedToScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Looking for unit {0}.
        /// </summary>
        public static string ScanningForUnit {
            get {
                return ResourceManager.GetString("ScanningForUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reason for cancelling.
        /// </summary>
        public static string CancelReason_DialogTitle {
            get {
                return ResourceManager.GetString("CancelReason_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel this task?.
        /// </summary>
        public static string CancelJobAddress_DialogTitle {
            get {
                return ResourceManager.GetString("CancelJobAddress_DialogTitle", resourceCulture);
            }
        }
    }
}

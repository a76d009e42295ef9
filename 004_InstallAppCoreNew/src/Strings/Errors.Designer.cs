namespace InstallApp.CoreNew.Strings {
    using System.Reflection;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Errors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Errors() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute((global::System.ComponentModel.EditorBrowsableState.Advanced))]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("InstallApp.CoreNew.Strings.Errors", typeof(Errors).GetTypeInfo().Assembly);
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
        ///   Looks up a localized string similar to Bluetooth is off. Turn it on and try again..
        /// </summary>
        public static string BluetoothIsOff {
            get {
                return ResourceManager.GetString("BluetoothIsOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The unit was not found nearby..
        /// </summary>
        public static string FailedToFindUnitContent {
            get {
                return ResourceManager.GetString("FailedToFindUnitContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit not found.
        /// </summary>
        public static string FailedToFindUnitTitle {
            get {
                return ResourceManager.GetString("FailedToFindUnitTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No internet connection..
        /// </summary>
        public static string NoInternetConnection_ErrorDialog_Content {
            get {
                return ResourceManager.GetString("NoInternetConnection_ErrorDialog_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No unit was found nearby..
        /// </summary>
        public static string NoUnitScanned {
            get {
                return ResourceManager.GetString("NoUnitScanned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is not possible offline..
        /// </summary>
        public static string OfflineImpossible_ErrorDialog_Content {
            get {
                return ResourceManager.GetString("OfflineImpossible_ErrorDialog_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server failed. Try again later..
        /// </summary>
        public static string ServerFatal_ErrorDialog_Content {
            get {
                return ResourceManager.GetString("ServerFatal_ErrorDialog_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The operation did not succeed..
        /// </summary>
        public static string UnsuccessfullOperation_Content {
            get {
                return ResourceManager.GetString("UnsuccessfullOperation_Content", resourceCulture);
            }
        }
    }
}

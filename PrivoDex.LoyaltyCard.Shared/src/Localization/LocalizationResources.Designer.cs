namespace PrivoDex.LoyaltyCard.Shared.Localization {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Build.Tasks.StronglyTypedResourceBuilder", "15.1.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class LocalizationResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrivoDex.LoyaltyCard.Shared.Localization.LocalizationResources", typeof(LocalizationResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property, for
        ///   all resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera access is required to scan the QR code on a customer's loyalty card..
        /// </summary>
        public static string CameraPermissionRequiredAlertMessage {
            get {
                return ResourceManager.GetString("CameraPermissionRequiredAlertMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string CancelButton {
            get {
                return ResourceManager.GetString("CancelButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Free items to redeem: {0}.
        /// </summary>
        public static string FreeItemsToRedeemLabel {
            get {
                return ResourceManager.GetString("FreeItemsToRedeemLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The stamps could not be issued. Please try again..
        /// </summary>
        public static string IssueStampsErrorMessage {
            get {
                return ResourceManager.GetString("IssueStampsErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scan Loyalty Card.
        /// </summary>
        public static string LoyaltyCardScannerTitle {
            get {
                return ResourceManager.GetString("LoyaltyCardScannerTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Loyalty Card.
        /// </summary>
        public static string LoyaltyCardTitle {
            get {
                return ResourceManager.GetString("LoyaltyCardTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How many free items to redeem?.
        /// </summary>
        public static string RedeemHowManyItemsLabel {
            get {
                return ResourceManager.GetString("RedeemHowManyItemsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The free items could not be redeemed. Please try again..
        /// </summary>
        public static string RedeemItemsErrorMessage {
            get {
                return ResourceManager.GetString("RedeemItemsErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string RefreshButton {
            get {
                return ResourceManager.GetString("RefreshButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stamp.
        /// </summary>
        public static string StampButton {
            get {
                return ResourceManager.GetString("StampButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How many stamps to issue?.
        /// </summary>
        public static string StampHowManyItemsLabel {
            get {
                return ResourceManager.GetString("StampHowManyItemsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This QR code could not be read as a loyalty card. Please try again..
        /// </summary>
        public static string SubmitQRErrorMessage {
            get {
                return ResourceManager.GetString("SubmitQRErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submitting....
        /// </summary>
        public static string SubmittingLoyaltyCardActionMessage {
            get {
                return ResourceManager.GetString("SubmittingLoyaltyCardActionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What would you like to do?.
        /// </summary>
        public static string WhatNowLabel {
            get {
                return ResourceManager.GetString("WhatNowLabel", resourceCulture);
            }
        }
    }
}

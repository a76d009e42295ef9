namespace InstallApp.CoreNew.Strings {
    using System.Reflection;


    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан системой StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить условие или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Wizard {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
       
        internal Wizard() {
        }
      
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("InstallApp.CoreNew.Strings.Wizard", typeof(Wizard).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
 
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
  
        public static string AdjustTX {
            get {
                return ResourceManager.GetString("AdjustTX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_CannotContinueBecauseOfQr.
        /// </summary>
        public static string CannotContinueBecauseOfQr {
            get {
                return ResourceManager.GetString("CannotContinueBecauseOfQr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_CheckingUnit.
        /// </summary>
        public static string CheckingUnit {
            get {
                return ResourceManager.GetString("CheckingUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_ChooseUnit.
        /// </summary>
        public static string ChooseUnit {
            get {
                return ResourceManager.GetString("ChooseUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_Complete.
        /// </summary>
        public static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_Completing.
        /// </summary>
        public static string Completing {
            get {
                return ResourceManager.GetString("Completing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_Configure.
        /// </summary>
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_ConfigureUnit.
        /// </summary>
        public static string ConfigureUnit {
            get {
                return ResourceManager.GetString("ConfigureUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DeviceIsOff.
        /// </summary>
        public static string DeviceIsOff {
            get {
                return ResourceManager.GetString("DeviceIsOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUEnterReason.
        /// </summary>
        public static string DFUEnterReason {
            get {
                return ResourceManager.GetString("DFUEnterReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUNotEnoughImprovements.
        /// </summary>
        public static string DFUNotEnoughImprovements {
            get {
                return ResourceManager.GetString("DFUNotEnoughImprovements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUNotEnoughTime.
        /// </summary>
        public static string DFUNotEnoughTime {
            get {
                return ResourceManager.GetString("DFUNotEnoughTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUOther.
        /// </summary>
        public static string DFUOther {
            get {
                return ResourceManager.GetString("DFUOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUPromptText.
        /// </summary>
        public static string DFUPromptText {
            get {
                return ResourceManager.GetString("DFUPromptText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUPromptYes.
        /// </summary>
        public static string DFUPromptYes {
            get {
                return ResourceManager.GetString("DFUPromptYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUSelectReason.
        /// </summary>
        public static string DFUSelectReason {
            get {
                return ResourceManager.GetString("DFUSelectReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUUpToDate.
        /// </summary>
        public static string DFUUpToDate {
            get {
                return ResourceManager.GetString("DFUUpToDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DFUWIllLetBackground.
        /// </summary>
        public static string DFUWIllLetBackground {
            get {
                return ResourceManager.GetString("DFUWIllLetBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DoYouWantToDFU.
        /// </summary>
        public static string DoYouWantToDFU {
            get {
                return ResourceManager.GetString("DoYouWantToDFU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_DoYouWantToKeep.
        /// </summary>
        public static string DoYouWantToKeep {
            get {
                return ResourceManager.GetString("DoYouWantToKeep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_HowDoesUnitLooksLike.
        /// </summary>
        public static string HowDoesUnitLooksLike {
            get {
                return ResourceManager.GetString("HowDoesUnitLooksLike", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_IfNoUnit.
        /// </summary>
        public static string IfNoUnit {
            get {
                return ResourceManager.GetString("IfNoUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_IsCommunicating.
        /// </summary>
        public static string IsCommunicating {
            get {
                return ResourceManager.GetString("IsCommunicating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_KeepCurrent.
        /// </summary>
        public static string KeepCurrent {
            get {
                return ResourceManager.GetString("KeepCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_LeaveNote.
        /// </summary>
        public static string LeaveNote {
            get {
                return ResourceManager.GetString("LeaveNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_Maintaining.
        /// </summary>
        public static string Maintaining {
            get {
                return ResourceManager.GetString("Maintaining", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_Mounting.
        /// </summary>
        public static string Mounting {
            get {
                return ResourceManager.GetString("Mounting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_NeverShowAgain.
        /// </summary>
        public static string NeverShowAgain {
            get {
                return ResourceManager.GetString("NeverShowAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_NextStep.
        /// </summary>
        public static string NextStep {
            get {
                return ResourceManager.GetString("NextStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_NoUnit.
        /// </summary>
        public static string NoUnit {
            get {
                return ResourceManager.GetString("NoUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_OtherActionDialogTitle.
        /// </summary>
        public static string OtherActionDialogTitle {
            get {
                return ResourceManager.GetString("OtherActionDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_PerformedActions.
        /// </summary>
        public static string PerformedActions {
            get {
                return ResourceManager.GetString("PerformedActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_ReadCurrent.
        /// </summary>
        public static string ReadCurrent {
            get {
                return ResourceManager.GetString("ReadCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_ReadingCurrentConfiguration.
        /// </summary>
        public static string ReadingCurrentConfiguration {
            get {
                return ResourceManager.GetString("ReadingCurrentConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_ReadingDataFromUnit.
        /// </summary>
        public static string ReadingDataFromUnit {
            get {
                return ResourceManager.GetString("ReadingDataFromUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_ReadingDataFromUnitFailed.
        /// </summary>
        public static string ReadingDataFromUnitFailed {
            get {
                return ResourceManager.GetString("ReadingDataFromUnitFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_ReadyToComplete.
        /// </summary>
        public static string ReadyToComplete {
            get {
                return ResourceManager.GetString("ReadyToComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_Retry.
        /// </summary>
        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_ScanQr.
        /// </summary>
        public static string ScanQr {
            get {
                return ResourceManager.GetString("ScanQr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_SelectOneAction.
        /// </summary>
        public static string SelectOneAction {
            get {
                return ResourceManager.GetString("SelectOneAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_Skip.
        /// </summary>
        public static string Skip {
            get {
                return ResourceManager.GetString("Skip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_SpecialDoorInstructions.
        /// </summary>
        public static string SpecialDoorInstructions {
            get {
                return ResourceManager.GetString("SpecialDoorInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_SynchronizingUnitData.
        /// </summary>
        public static string SynchronizingUnitData {
            get {
                return ResourceManager.GetString("SynchronizingUnitData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_SynchronizingUnitDataFailed.
        /// </summary>
        public static string SynchronizingUnitDataFailed {
            get {
                return ResourceManager.GetString("SynchronizingUnitDataFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_TestLock.
        /// </summary>
        public static string TestLock {
            get {
                return ResourceManager.GetString("TestLock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_TestLockFailed.
        /// </summary>
        public static string TestLockFailed {
            get {
                return ResourceManager.GetString("TestLockFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_TestOpen.
        /// </summary>
        public static string TestOpen {
            get {
                return ResourceManager.GetString("TestOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_TestOpenFailed.
        /// </summary>
        public static string TestOpenFailed {
            get {
                return ResourceManager.GetString("TestOpenFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_UnitAlreadyMounted.
        /// </summary>
        public static string UnitAlreadyMounted {
            get {
                return ResourceManager.GetString("UnitAlreadyMounted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_UnitBoxShouldLookDifferently.
        /// </summary>
        public static string UnitBoxShouldLookDifferently {
            get {
                return ResourceManager.GetString("UnitBoxShouldLookDifferently", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_Unmounting.
        /// </summary>
        public static string Unmounting {
            get {
                return ResourceManager.GetString("Unmounting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_UpdateDFU.
        /// </summary>
        public static string UpdateDFU {
            get {
                return ResourceManager.GetString("UpdateDFU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_VerifyMount.
        /// </summary>
        public static string VerifyMount {
            get {
                return ResourceManager.GetString("VerifyMount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_WaitingForDevice.
        /// </summary>
        public static string WaitingForDevice {
            get {
                return ResourceManager.GetString("WaitingForDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Wizard_WhatBundles.
        /// </summary>
        public static string WhatBundles {
            get {
                return ResourceManager.GetString("WhatBundles", resourceCulture);
            }
        }
    }
}

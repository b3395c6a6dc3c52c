/*
 * Defines fixed string names for side-menu entries, tools, sketch functions, views, folders,
 * settings, onboarding toggles, dialogs, help, purchases, review choices and screens, and derives
 * feature names from a module. Two lookups map a module to a name. GetModuleName goes by the
 * runtime type of the module's active page, and GetNameBySketchType goes by the SketchType of the
 * sketch service's active sketch; both return an empty string when nothing matches.
 * GetActivityName builds on the sketch-type lookup, and GetPurchaseEvent composes a name from two
 * flags and a store id. Every constant and method is static, so no instance state is involved.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;

namespace Zalvalix.Jarvis.Shared.Utility;

public class FirebaseUtil
{
    /// <summary>
    /// Every side-menu value is the entry name prefixed with SideMenu_, so values stay distinct
    /// from same-named screen or settings values below.
    /// </summary>
    public const string SideMenuHome = "SideMenu_Home";
    public const string SideMenuSketchOnPhoto = "SideMenu_SketchOnPhoto";
    public const string SideMenuSketchPlan = "SideMenu_SketchPlan";
    public const string SideMenuP2PMeasure = "SideMenu_P2PMeasure";
    public const string SideMenuSmartRoom = "SideMenu_SmartRoom";
    public const string SideMenuWorkManager = "SideMenu_WorkManager";
    public const string SideMenuMyDevices = "SideMenu_MyDevices";
    public const string SideMenuMyPurchases = "SideMenu_MyPurchases";
    public const string SideMenuSettings = "SideMenu_Settings";
    public const string SideMenuHelp = "SideMenu_Help";
    public const string SideMenuAbout = "SideMenu_About";

    public const string ToolbarInAppPurchases = "Toolbar_InAppPurchases";

    /// <summary>
    /// Gallery and Camera carry a SketchOnPhoto_ prefix in their values that their constant names
    /// lack.
    /// </summary>
    public const string Gallery = "SketchOnPhoto_Gallery";
    public const string Camera = "SketchOnPhoto_Camera";

    /// <summary>
    /// Tool values share the Tools_ prefix but not always the constant's casing; for example,
    /// ToolsJpgExport holds Tools_JPGexport. Anything matching on these must compare the values,
    /// not the names.
    /// </summary>
    public const string ToolsText = "Tools_Text";
    public const string ToolsMarker = "Tools_Marker";
    public const string ToolsMoveToProject = "Tools_MoveToProject";
    public const string ToolsJpgExport = "Tools_JPGexport";
    public const string ToolsPdfExport = "Tools_PDFexport";
    public const string ToolsPdfExportBasic = "Tools_PDFexportBasic";
    public const string Tools2DdxfExport = "Tools_2DdxfExport";
    public const string Tools3DdxfExport = "Tools_3DdxfExport";
    public const string ToolsRawDxfExport = "Tools_RawDxfExport";
    public const string Tools2DdwgExport = "Tools_2DdwgExport";
    public const string Tools3DdwgExport = "Tools_3DdwgExport";
    public const string ToolsRawDwgExport = "Tools_RawDwgExport";

    //SketchFunction
    public const string New = "New";
    /// <summary>
    /// Together with New above, these sketch-function values are bare words. Delete is the
    /// exception: it holds Delete_SketchFunction, which keeps it apart from FileSettings_Delete.
    /// </summary>
    public const string Undo = "Undo";
    public const string Delete = "Delete_SketchFunction";
    public const string RemoteControl = "RemoteControl";
    public const string Modify = "Modify";
    public const string Point = "Point";
    public const string Line = "Line";
    public const string Area = "Area";
    public const string SecurePoint = "SecurePoint";
    public const string EnterValue = "EnterValue";
    public const string Intersect = "Intersect";
    public const string HiddenCorner = "HiddenCorner";
    public const string RemoveMeasurment = "RemoveMeasurment";
    public const string EditTags = "EditTags";

    //View
    public const string HomeView3D = "View_3D_HomeView";
    /// <summary>
    /// The 3D camera views share the View_3D_ prefix, while SketchView has no prefix at all.
    /// </summary>
    public const string FrontView3D = "View_3D_FrontView";
    public const string SideView3D = "View_3D_SideView";
    public const string TopView3D = "View_3D_TopView";
    public const string SketchView = "SketchView";
    public const string View3D = "View_3D";
    public const string P2PView = "View_P2P";

    //Folders
    public const string FolderAll = "Folder_All";
    /// <summary>
    /// RecentlyOpened also uses the Folder_ prefix even though its constant name does not.
    /// </summary>
    public const string FolderProjects = "Folder_Projects";
    public const string FolderSketchOnPhoto = "Folder_SketchOnPhoto";
    public const string FolderPlans = "Folder_Plans";
    public const string RecentlyOpened = "Folder_RecentlyOpened";

    public const string FileSettingsSearch = "FileSettings_Search";
    public const string FileSettingsSort = "FileSettings_Sort";
    public const string FileSettingsTags = "FileSettings_Tags";
    public const string FileSettingsRename = "FileSettings_Rename";
    public const string FileSettingsProjectDetail = "FileSettings_ProjectDetail";
    public const string FileSettingsMove = "FileSettings_Move";
    public const string FileSettingsDelete = "FileSettings_Delete";

    //Settings
    public const string User = "UserSettings";
    /// <summary>
    /// Several settings values differ from their constant names; for example, Regulatory holds
    /// UserRegulatory and User holds UserSettings.
    /// </summary>
    public const string Unit = "UnitSettings";
    public const string DrawSettings = "DrawSettings";
    public const string Language = "LanguageSettings";
    public const string Accessories = "AccessoriesSettings";
    public const string Sensors = "SensorsSettings";
    public const string Regulatory = "UserRegulatory";
    public const string ResetSettings = "ResetSettings";
    public const string OnboardingSettings = "OnboardingSettings";
    public const string SoundsSettings = "SoundsSettings";
    public const string UnitValue = "UnitValue";
    public const string LanguageValue = "LanguageValue";
    public const string LanguageValueAppStarted = "LanguageValue_AppStarted";
    public const string SnapOn = "SnapOn";

    /// <summary>
    /// Toggle settings come as separate On and Off values rather than one name with a state. The
    /// snap toggle for SketchOnPhoto puts the feature after the state, as in
    /// SnapOnForSketchOnPhoto.
    /// </summary>
    public const string SnapOff = "SnapOff";
    public const string SketchOnPhotoSnapOn = "SnapOnForSketchOnPhoto";
    public const string SketchOnPhotoSnapOff = "SnapOffForSketchOnPhoto";
    public const string DistanceShowLabelsOn = "DistanceShowLabelsOn";
    public const string DistanceShowLabelsOff = "DistanceShowLabelsOff";
    public const string AreaShowLabelsOn = "AreaShowLabelsOn";
    public const string AreaShowLabelsOff = "AreaShowLabelsOff";
    public const string CircumferenceShowLabelsOn = "CircumferenceShowLabelsOn";
    public const string CircumferenceShowLabelsOff = "CircumferenceShowLabelsOff";
    public const string SettingsDrawFontSize = "SettingsDrawFontSize";
    public const string AutoConnectOn = "AutoConnectOn";
    public const string AutoConnectOff = "AutoConnectOff";
    public const string InAppSoundsOn = "InAppSoundsOn";
    public const string InAppSoundsOff = "InAppSoundsOff";
    public const string DeviceConnect = "DeviceConnect";
    public const string DeviceDisonnect = "DeviceDisonnect";
    public const string DeviceInfo = "DeviceInfo";

    //Onboarding
    public const string OnboardingMeasurePlanOn = "OnboardingOn_MeasurePlan";
    /// <summary>
    /// Onboarding values put the state before the feature, as in OnboardingOn_MeasurePlan, which is
    /// the reverse of the constant names. Each feature has exactly one On and one Off value.
    /// </summary>
    public const string OnboardingMeasurePlanOff = "OnboardingOff_MeasurePlan";
    public const string OnboardingSmartRoomOn = "OnboardingOn_SmartRoom";
    public const string OnboardingSmartRoomOff = "OnboardingOff_SmartRoom";
    public const string OnboardingSketchOnPhotoOn = "OnboardingOn_SketchOnPhoto";
    public const string OnboardingSketchOnPhotoOff = "OnboardingOff_SketchOnPhoto";
    public const string OnboardingSketchPlanOn = "OnboardingOn_SketchPlan";
    public const string OnboardingSketchPlanOff = "OnboardingOff_SketchPlan";
    public const string OnboardingMeasure3DOn = "OnboardingOn_Measure3D";
    public const string OnboardingMeasure3DOff = "OnboardingOff_Measure3D";
    public const string OnboardingStartScreenOn = "OnboardingOn_StartScreen";
    public const string OnboardingStartScreenOff = "OnboardingOff_StartScreen";
    public const string OnboardingWhatsNewScreenOn = "OnboardingOn_WhatsNewScreen";
    public const string OnboardingWhatsNewScreenOff = "OnboardingOff_WhatsNewScreen";

    //Dialogs
    public const string CheckForDistoUpdate = "CheckForDistoUpdate";
    /// <summary>
    /// The firmware results cover five device models, X3, X4, WDM622, D5 and X6, each with one
    /// success and one failure value of the form FirmwareFor&lt;model&gt;Update&lt;result&gt;.
    /// </summary>
    public const string FirmwareX3UpdateSeccessfully = "FirmwareForX3UpdateSuccessfully";
    public const string FirmwareX4UpdateSuccessfully = "FirmwareForX4UpdateSuccessfully";
    public const string FirmwareWDM622UpdateSuccessfully = "FirmwareForWDM622UpdateSuccessfully";
    public const string FirmwareD5UpdateSuccessfully = "FirmwareForD5UpdateSuccessfully";
    public const string FirmwareX6UpdateSuccessfully = "FirmwareForX6UpdateSuccessfully";
    public const string FirmwareX3UpdateFailed = "FirmwareForX3UpdateFailed";
    public const string FirmwareX4UpdateFailed = "FirmwareForX4UpdateFailed";
    public const string FirmwareD5UpdateFailed = "FirmwareForD5UpdateFailed";
    public const string FirmwareX6UpdateFailed = "FirmwareForX6UpdateFailed";
    public const string FirmwareWDM622UpdateFailed = "FirmwareForWDM622UpdateFailed";
    public const string UpdateNow = "UpdateNow";
    public const string RegisterYourDisto = "RegisterYourDisto";
    public const string SeeAllAppsForYourDisto = "SeeAllAppsForYourDisto";
    public const string TroubleConnecting = "TroubleConnecting";
    public const string LearnMore = "LearnMore";
    public const string MyDeviceAccessories = "MyDeviceAccessories";
    public const string ForgetDevice = "ForgetDevice";

    //Help
    public const string Manual = "Manual";
    /// <summary>
    /// Help values are bare words, as are NewDocument and the update and registration dialog values
    /// above.
    /// </summary>
    public const string Video = "Video";

    public const string NewDocument = "NewDocument";

    public const string InAppPurchases = "InAppPurchaseScreen";
    public const string MyPurchases = "MyPurchasesScreen";
    public const string StoreScreen = "StoreScreen";

    public const string PurchaseSuccessfulEvent = "Purchase_Successful";

    /// <summary>
    /// Review outcomes all share the Review_ prefix; the three initial-dialog choices add Initial_
    /// after it.
    /// </summary>
    public const string InitialReviewDialogLiked = "Review_Initial_Liked";
    public const string InitialReviewDialogNotLiked = "Review_Initial_NotLiked";
    public const string InitialReviewDialogPostponed = "Review_Initial_Postponed";
    public const string ReviewOpenAppStore = "Review_OpenAppStore";
    public const string PostponeReview = "Review_PostponeReview";
    public const string ReviewOpenEmail = "Review_OpenEmail";
    public const string ReviewDoNotShowAgain = "Review_NotShowAgain";

    // Screen Names
    public const string AboutScreen = "About";
    /// <summary>
    /// Screen values do not follow their constant names in every case. SketchOnPhotoScreen and
    /// SketchPlanScreen both start with SketchPlan_, and WorkManagerNewScreen holds NewProject.
    /// </summary>
    public const string HomeScreen = "HomeScreen";
    public const string MyDevicesScreen = "MyDevices";
    public const string SettingsScreen = "Settings";
    public const string SketchOnPhotoScreen = "SketchPlan_SketchOnPhoto";
    public const string SketchPlanScreen = "SketchPlan_Sketch";
    public const string SmartRoomCaptureScreen = "SmartRoom_CaptureProcess";
    public const string WorkManagerScreen = "WorkManager";
    public const string WorkManagerNewScreen = "NewProject";

    /// <summary>
    /// Appends an underscore to the sketch-type name. A Jarvis sketch module whose active sketch is
    /// MeasurePlan gives MeasurePlan_, while any other module, or an unmatched sketch type, gives
    /// just the underscore.
    /// </summary>
    public static string GetActivityName(ModuleModel module)
    {
        return GetNameBySketchType(module) + "_";
    }

    /// <summary>
    /// Names the module from its active page rather than from its sketch type. Only
    /// ModuleJarvisSketchModel instances are resolved; any other module, including null, fails the
    /// type pattern and gives an empty string.
    /// </summary>
    public static string GetModuleName(ModuleModel module)
    {
        if (module is ModuleJarvisSketchModel jarvisSketchModule)
        {
            return GetModuleNameOnSketchType(jarvisSketchModule.ActivePage);
        }

        return string.Empty;
    }

    public static string GetModuleNameOnSketchType(PageModel activePage)
    {
        // The checks compare exact runtime types, so a subclass of one of these page models
        // matches none of them and yields an empty string. activePage must not be null, because
        // GetType is called on it.
        var pT = activePage.GetType();
        if (pT == typeof(PageSketchOnPhotoModel))
            return "SketchOnPhoto";
        if (pT == typeof(PageSketchOnPlanModel))
            return "SketchPlan";
        // P2P pages are the only case that reads the sketch itself, through the page's
        // P2PController. One page type can therefore name either MeasurePlan or MeasureFacade.
        if (pT == typeof(PageJarvisP2PModel))
        {
            // A P2P sketch that is neither MeasurePlan nor MeasureFacade falls through to an empty
            // string.
            var SketchType = ((PageJarvisP2PModel)activePage).P2PController.GetSketch().SketchType;
            if (SketchType == SketchType.MeasurePlan)
                return "MeasurePlan";
            if (SketchType == SketchType.MeasureFacade)
                return "MeasureFacade";
        }
        else if (pT == typeof(PageSmartRoomModel))
            return "SmartRoom";

        return string.Empty;
    }

    /// <summary>
    /// Resolves through SketchService.ActiveSketch instead of the page. Because of this it can name
    /// Excavation and Stockpile sketches, which the page-based overload never returns.
    /// </summary>
    public static string GetNameBySketchType(ModuleModel module)
    {
        if (module is ModuleJarvisSketchModel jarvisSketchModule)
        {
            return GetModuleNameOnSketchType(jarvisSketchModule.SketchService.ActiveSketch.SketchType);
        }

        return string.Empty;
    }

    /// <summary>
    /// This overload is picked when a SketchType is passed. PointAnnotation maps to SketchOnPhoto
    /// and MeasureRoom to SmartRoom, giving the same strings the page-based overload uses for those
    /// features; any other value returns an empty string.
    /// </summary>
    public static string GetModuleNameOnSketchType(SketchType sketchType)
    {
        var sT = sketchType;
        if (sT == SketchType.PointAnnotation)
            return "SketchOnPhoto";
        if (sT == SketchType.SketchPlan)
            return "SketchPlan";
        if (sT == SketchType.MeasurePlan)
            return "MeasurePlan";
        if (sT == SketchType.MeasureFacade)
            return "MeasureFacade";
        if (sT == SketchType.MeasureRoom)
            return "SmartRoom";
        if (sT == SketchType.Excavation)
            return "Excavation";
        if (sT == SketchType.Stockpile)
            return "Stockpile";
        return string.Empty;
    }

    /// <summary>
    /// Joins source, action and store id with underscores. For example, isFromStore true, isBought
    /// false and storeId pro give S_Remove_pro, while isFromStore false and isBought true give
    /// MP_Buy_pro. A null storeId leaves nothing after the last underscore, since string
    /// concatenation treats null as empty.
    /// </summary>
    public static string GetPurchaseEvent(bool isFromStore, bool isBought, string storeId)
    {
        return (isFromStore ? "S" : "MP") + "_" + (isBought ? "Buy" : "Remove") + "_" + storeId;
    }
}

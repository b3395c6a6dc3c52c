/*
 * Carries one application's configuration as settable properties. These are text such as names,
 * footer and impressum text, store id and email; flags that show or hide features and about-screen
 * details; and collections for exports, colors, about info, help videos and per-feature onboarding
 * pages. It holds no logic or validation, and no property has an initializer, so every string and
 * collection reads null and every flag reads false until assigned.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.Help;
using Zalvalix.DataModel.ApplicationManagement.Module.Onboardings;

namespace Zalvalix.Jarvis.Shared;

public class AppConfigurationData
{
    public string ApplicationName { get; set; }
    public string JpgExportFooterText { get; set; }
    public string AlrinorRealKeyLicense { get; set; }
    public string AlrinorUpdateKeyLicense { get; set; }
    public string DirectoryName { get; set; }
    public string FolderName { get; set; }
    public string ClientName { get; set; }
    public bool IsReviewDialogVisible { get; set; }
    public bool IsSketchPlanVisible { get; set; }
    public bool IsSketchOnPhotoVisible { get; set; }
    public bool IsMeasurePlanVisible { get; set; }
    public bool IsMeasureFacadeVisible { get; set; }
    public bool IsExcavationVisible { get; set; }
    public bool IsMeasure3DVisible { get; set; }
    public bool IsSmartRoomVisible { get; set; }
    public bool IsPurchaseVisible { get; set; }
    public string SideMenuTitle { get; set; }
    public bool IsLicenseAgreementEnabled { get; set; }
    public string ImpressumText { get; set; }
    public string JpgBottomBarName { get; set; }
    /// <summary>
    /// Keyed by string with a flag per key. Reading a key that was never added through the indexer
    /// throws KeyNotFoundException, so TryGetValue avoids that.
    /// </summary>
    public Dictionary<string, bool> IncludedExport { get; set; }
    public bool IsIOSWifiButtonVisible { get; set; }
    public string AppleStoreId { get; set; }
    public bool IsHelpVisible { get; set; }
    public List<VideoInfo> HelpInfo { get; set; }
    public bool IsEmailVisible { get; set; }
    public string Email { get; set; }
    public bool IsDeviceNameVisible { get; set; }
    public bool IsDeviceModelVisible { get; set; }
    public bool IsSoftwareVersionVisible { get; set; }
    public bool IsSoftwareCodeVisible { get; set; }
    public bool IsIosAndroidVersionVisible { get; set; }
    /// <summary>
    /// AboutInfo and Colors both map string keys to string values, and nothing here restricts which
    /// keys are present.
    /// </summary>
    public Dictionary<string, string> AboutInfo { get; set; }
    public Dictionary<string, string> Colors { get; set; }
    /// <summary>
    /// There are five onboarding lists, one each for SketchOnPhoto, SketchPlan, SmartRoom,
    /// MeasurePlan and Measure3D; there is none for facade or excavation.
    /// </summary>
    public List<OnboardingData> SketchOnPhotoOnboardings { get; set; }
    public List<OnboardingData> SketchPlanOnboardings { get; set; }
    public List<OnboardingData> SmartRoomOnboardings { get; set; }
    public List<OnboardingData> MeasurePlanOnboardings { get; set; }
    public List<OnboardingData> Measure3DOnboardings { get; set; }
    public bool IsCrashlyticsEnabled { get; set; }
    public bool IsFirebaseEnabled { get; set; }
    public string GuaranteeExtensionUrl { get; set; }
    public bool EnableStartScreens { get; set; }
    public bool EnableWhatsNewScreens { get; set; }
    public bool IsLicenseAgreemendAccepted { get; set; }
    public bool IsUpdateAvailable { get; set; }
    public bool ShowDistanceLabels { get; set; }
    public bool ShowAreaLabels { get; set; }
    public bool ShowCircumferenceLabels { get; set; }
}

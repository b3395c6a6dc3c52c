/*
 * Settable keys for one onboarding page's title, description and extra info, plus an image name.
 */
namespace Zalvalix.DataModel.ApplicationManagement.Module.Onboardings
{
    public class OnboardingData
    {
        public string TitleKey { get; set; }
        public string DescriptionKey { get; set; }
        public string AdditionalInfoKey { get; set; }
        public string ImageName { get; set; }
    }
}

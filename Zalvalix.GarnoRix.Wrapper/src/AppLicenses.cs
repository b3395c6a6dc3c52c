namespace Zalvalix.GarnoRix.Wrapper
{
    public class AppLicenses : Java.Lang.Object
    {
        private Android.Runtime.JavaList<string> _licenses;
        /// <summary>
        /// Returns the stored list itself, so changes made through this property change the held
        /// keys.
        /// </summary>
        public Android.Runtime.JavaList<string> Licenses => _licenses;

        public AppLicenses(string alrinorRealKey, string updateRealKey)
        {
            _licenses = new Android.Runtime.JavaList<string>();
            // Keys are added in argument order, so index 0 holds the first key and index 1 the
            // second.
            _licenses.Add(alrinorRealKey);
            _licenses.Add(updateRealKey);
        }
    }
}

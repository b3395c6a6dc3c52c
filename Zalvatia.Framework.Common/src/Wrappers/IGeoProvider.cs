namespace Zalvatia.Framework.Common.Wrappers
{
    public interface IGeoProvider
    {
        /// <summary>
        /// A map image of the given position.
        /// </summary>
        byte[] GenerateMap(double latitude, double longitude);

        /// <summary>
        /// The address of the given position, in the language given by its two letter ISO code.
        /// </summary>
        string ReverseGeocoding(double latitude, double longitude, string languageIsoTwoChar);
    }
}

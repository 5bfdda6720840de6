namespace AppodealAds.Unity.Api
{
    /// <summary>
    /// Appodeal extra data betwen Unity and native code
    /// </summary>
    public class ExtraData
    {
        /// <summary>
        /// AppsFlyer ID
        /// </summary>
        public static string APPSFLYER_ID = "appsflyer_id";
    }
}

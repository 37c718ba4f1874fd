/*
 * Settings singleton: every read of Default returns the same synchronized instance, created once
 * when the class is first used.
 */
namespace App
{
    #region Application settings
    internal sealed partial class AppSettings
    #endregion
    {

        #region Class construct
        public AppSettings()
        {
        }
        #endregion
        #region Class instance
        /// <summary>
        /// Synchronized wraps the new instance so that access to its settings is synchronized.
        /// </summary>
        private static AppSettings defaultInstance = ((AppSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AppSettings())));
        #endregion
        #region Class builder
        public static AppSettings Default
        {
            get
            {
                return defaultInstance;
            }
        }



        #endregion
    }
}

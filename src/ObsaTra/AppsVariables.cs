/*
 * Process-wide mutable values held in static fields: server addresses and the production switch
 * used to pick a request target, identity numbers sent with update checks, and flags and values
 * that windows share for filtering and file output. None of the fields is synchronized, so every
 * reader and writer works on the same single copy.
 */
using System.Collections.Generic;

namespace ObsaTra
{
    class AppsVariables
    {
        /// <summary>
        /// When true, LicenseClient posts to the server address passed by its caller; when false,
        /// it posts to ApiTestServer.
        /// </summary>
        internal static bool AppProduction = true;
        internal static string ApiMainServer = "https://www.vendor.example/app/";
        internal static string ApiFallbackServer = "https://www.vendor-backup.example/";
        internal static string ApiTestServer = "https://localhost:44369/";
        /// <summary>
        /// A relative path prefix that callers extend with an action name, e.g. ApiBase +
        /// "checkupdate" gives "api/init=checkupdate", which is resolved against the chosen server.
        /// </summary>
        internal static string ApiBase = "api/init=";
        internal static string UserDashboardUrl = "https://www.vendor.example/manage/";
        internal static string ApiAuthorizationCode = "YOUR_API_AUTHORIZATION_CODE";
        internal static int OnUserPanel = 0;
        internal static bool CanSkipFirstLogin = true;
        internal static int App_Id = 6;
        internal static string App_Code = "YOUR_APP_CODE";
        internal static string App_Name = "Advanced File Email Extractor";
        internal static string App_Version = "11.4";
        internal static int App_Build = 2206;
        /// <summary>
        /// UpdateDialog compares the stored available build against this value, not against
        /// App_Build, to decide whether an update is already known.
        /// </summary>
        internal static int App_Revision = 40;
        internal static string App_Variant = "Premium Trial";
        internal static string Alert_Message = "";
        internal static string Alert_Title = "";
        internal static int ErrorState = 0;
        internal static int fallCount = 0;
        internal static string Update_Message = "";
        internal static string Custom_Message = "";
        internal static string ResetEmail = "";
        internal static string ResetPass = "";

        //FILTER VARIABLES
        internal static bool dialogResult = false;
        internal static int defFilter = 0;
        internal static int defCount = 7;
        internal static int defName = 0;
        internal static string strName = "";
        internal static string strValue1 = "25";
        internal static string strValue2 = "";
        internal static bool filterDomain = false;

        //USERS VARIABLES
        internal static int defFilterUser = 0;
        internal static int defCountUser = 7;
        internal static int defNameUser = 0;
        internal static string strNameUser = "";
        internal static string strValueUser1 = "25";
        internal static string strValueUser2 = "";
        internal static bool filterUser = false;

        //CSV FILTER VARIABLES
        internal static int defFilterNumber1 = 0;
        internal static int defFilterNumber2 = 0;
        internal static bool defFilterOperatorAnd = true;
        internal static string strValueNumber1 = "(";
        internal static string strValueNumber2 = "";
        internal static bool filterContent = false;

        //GENERAL FILTER VARIABLES
        internal static string filter = "";
        internal static List<string> lstRestricted = new List<string>();

        /// <summary>
        /// Path of the last saved output; ProgressDialog opens it when it is non-empty and does
        /// nothing when it is empty.
        /// </summary>
        internal static string SavedFileName = "";
    }
}

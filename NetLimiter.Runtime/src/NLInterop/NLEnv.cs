namespace NLInterop
{
    public class NLEnv
    {
		// NL internal constants

        /// <summary>
        /// Default name of filter which is always applied to everything.
        /// </summary>
        public const string DefFilterIdAny = "{c053e57e-d554-49cb-ac70-e0ce95302faa}";

        /// <summary>
        /// Default zone id which represents Internet zone.
        /// </summary>
        public const string DefZoneIdInternet = "{2bc7c021-b058-45dc-b22f-73d8e10e3fef}";

        /// <summary>
        /// Default zone id which represents local network zone.
        /// </summary>
        public const string DefZoneIdLocalNetwork = "{cbe59154-31dc-4cfb-a12c-7fffb87ff400}";


		// public constants

        /// <summary>
        /// Maximum path. Equal to MAX_PATH.
        /// </summary>
        public const int MaxPath = 260;

        /// <summary>
        /// NetLimiter version string - deprecated
        /// </summary>
        public const string NLVersion = VersionString;

        /// <summary>
        /// Product long name without version string - deprecated
        /// </summary>
        public const string NLAppName = ProductName + " 4";

        /// <summary>
        /// Product long name without version string - deprecated
        /// </summary>
        public const string NLLiteAppName = ProductName + " 4 Lite";

        /// <summary>
        /// Product long name without version string - deprecated
        /// </summary>
        public const string NLProAppName = ProductName + " 4 Pro";

        /// <summary>
        /// Product long name without version string - deprecated
        /// </summary>
        public const string NLGuiAppName = ProductName + " 4 Client";

        /// <summary>
        /// Product long name with version string - deprecated
        /// </summary>
        public const string NLAppVerName = ProductName + " 4";



        public const string CompanyLongName = "Veltabex Software";
        public const string CompanyShortName = "Veltabex";

        public const string ProductName = "NetLimiter";

        public const string CopyRight = "(c) " + CompanyLongName + ".  All rights reserved.";

        /// <summary>
        /// Derived names below are built from these constants at compile time, so a change here
        /// alters the registry key, data path, product codes and log name together.
        /// </summary>
        public const string VersionString = "4.0.68.0";
        /// <summary>
        /// Lite and Pro codes append a suffix to this value, giving "nl4lite" and "nl4pro".
        /// </summary>
        public const string ProductCode = "nl4";
        public const string ProductCodeLite = ProductCode + "lite";
        public const string ProductCodePro = ProductCode + "pro";

        /// <summary>
        /// Built from the long company name, giving Software\Veltabex Software\NetLimiter\4, while
        /// the data path uses the short company name.
        /// </summary>
        public const string AppRegKeyName = @"Software\" + CompanyLongName + @"\" + ProductName + @"\4";

        public const string NLLogName = ProductName;

        /// <summary>
        /// Relative application path 
        /// </summary>
        public const string AppPath = CompanyShortName + @"\" + ProductName + @"\4";

        /// <summary>
        /// File name only; the folder it lives in comes from the settings folder of the in-process
        /// service.
        /// </summary>
        public const string SvcSettingsFileName = @"nl_settings.xml";
    }
}

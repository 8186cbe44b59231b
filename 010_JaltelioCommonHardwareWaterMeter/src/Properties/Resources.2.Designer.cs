namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() { }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan is null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string StrFileAppInvalid
        {
            get
            {
                return ResourceManager.GetString("StrFileAppInvalid", resourceCulture);
            }
        }

        public static string StrInvalidCrc
        {
            get
            {
                return ResourceManager.GetString("StrInvalidCrc", resourceCulture);
            }
        }

        public static string StrMeterAppDownloadActive
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppDownloadActive", resourceCulture);
            }
        }

        public static string StrMeterAppDownloadFailed
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppDownloadFailed", resourceCulture);
            }
        }

        public static string StrMeterAppDownloadSucceeded
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppDownloadSucceeded", resourceCulture);
            }
        }

        public static string StrMeterAppDownloadSuspicious
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppDownloadSuspicious", resourceCulture);
            }
        }

        public static string StrMeterAppErasureRequired
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppErasureRequired", resourceCulture);
            }
        }

        public static string StrMeterAppInstallationRequired
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppInstallationRequired", resourceCulture);
            }
        }

        public static string StrMeterAppNotInstalled
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppNotInstalled", resourceCulture);
            }
        }

        public static string StrMeterAppSuccessfulErased
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppSuccessfulErased", resourceCulture);
            }
        }

        public static string StrMeterAppSuccessfulUpdated
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppSuccessfulUpdated", resourceCulture);
            }
        }

        public static string StrMeterAppUpToDate
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppUpToDate", resourceCulture);
            }
        }

        public static string StrMeterAppVersionOutdated
        {
            get
            {
                return ResourceManager.GetString("StrMeterAppVersionOutdated", resourceCulture);
            }
        }
    }
}

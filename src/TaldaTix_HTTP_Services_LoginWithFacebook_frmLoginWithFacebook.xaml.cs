using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.Static_File;
using TaldaTix.HTTPServices.Http;
using TaldaTix.Models.Token;
using TaldaTix.Services.Login;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace TaldaTix.HTTP_Services.LoginWithFacebook
{
    /// <summary>
    /// Interaction logic for frmLoginWithFacebook.xaml
    /// </summary>
    public partial class frmLoginWithFacebook : Window
    {
        private const string _appId = "YOUR_FACEBOOK_APP_ID";
        private const string _redirectUri = "https://www.facebook.com/v12.0/dialog/oauth";
        private const string _scope = "email public_profile";
        private const string _responseType = "code";
        private const string _server = "https://server.example/api/facebook-login/oauth";
        public frmLoginWithFacebook(frmLoginTaldaTix _parentForm)
        {
            SetWebBrowserFeatureEmulation();
            InitializeComponent();
            string address = FacebookLogin.LoginWithFacebook();
            browser.Navigate(address);
        }
        private static void SetWebBrowserFeatureEmulation()
        {
            if (System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime)
                return;

            var appName = System.IO.Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName);

            const string featureControlRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\";

            Registry.SetValue(featureControlRegKey + "FEATURE_BROWSER_EMULATION",
                appName, GetBrowserEmulationMode(), RegistryValueKind.DWord);

            // enable the features which are "On" for the full Internet Explorer browser

            Registry.SetValue(featureControlRegKey + "FEATURE_ENABLE_CLIPCHILDREN_OPTIMIZATION",
                appName, 1, RegistryValueKind.DWord);

            Registry.SetValue(featureControlRegKey + "FEATURE_AJAX_CONNECTIONEVENTS",
                appName, 1, RegistryValueKind.DWord);

            Registry.SetValue(featureControlRegKey + "FEATURE_GPU_RENDERING",
                appName, 1, RegistryValueKind.DWord);

            //Enable dpi based scaling of content on high dpi monitor , Known as per monitor dpi aware , works only for IE 11.
            Registry.SetValue(featureControlRegKey + "FEATURE_96DPI_PIXEL",
               appName, 1, RegistryValueKind.DWord);

            Registry.SetValue(featureControlRegKey + "FEATURE_ALLOW_HIGH_DPI_PP",
               appName, 0, RegistryValueKind.DWord);
        }

        private static UInt32 GetBrowserEmulationMode()
        {
            int browserVersion = 0;
            using (var ieKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer",
                RegistryKeyPermissionCheck.ReadSubTree,
                System.Security.AccessControl.RegistryRights.QueryValues))
            {
                var version = ieKey.GetValue("svcVersion");
                if (null == version)
                {
                    version = ieKey.GetValue("Version");
                    if (null == version)
                        throw new ApplicationException("Microsoft Internet Explorer is required!");
                }
                int.TryParse(version.ToString().Split('.')[0], out browserVersion);
            }

            if (browserVersion < 7)
            {
                throw new ApplicationException("Unsupported version of Microsoft Internet Explorer!");
            }

            UInt32 mode = 11000; // Internet Explorer 11. Webpages containing standards-based !DOCTYPE directives are displayed in IE11 Standards mode.

            switch (browserVersion)
            {
                case 7:
                    mode = 7000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE7 Standards mode.
                    break;
                case 8:
                    mode = 8000; // Webpages containing standards-based !DOCTYPE directives are displayed in IE8 mode.
                    break;
                case 9:
                    mode = 9000; // Internet Explorer 9. Webpages containing standards-based !DOCTYPE directives are displayed in IE9 mode.                    
                    break;
                case 10:
                    mode = 10000; // Internet Explorer 10.
                    break;
            }

            return mode;
        }
    }
}

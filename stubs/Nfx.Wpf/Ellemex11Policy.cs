// Stand-in for Ellemex.Framework.Policy.Ellemex11Policy of the maker's WPF framework (Nfx.Wpf):
// the application policy of generation 11. It names the application and hands out the licence
// objects of the licence stand-in (Ellemex.License), which refuse everything.
using System;
using System.Globalization;
using Ellemex.Framework.Toolkit;
using Ellemex.License;

namespace Ellemex.Framework.Policy
{
    public class Ellemex11Policy : IApplicationPolicy
    {
        private readonly EllemexApplicationId applicationId;

        /// <summary>useLicense changes nothing: the licence objects refuse either way.</summary>
        public Ellemex11Policy(EllemexApplicationId applicationId, bool useLicense)
        {
            this.applicationId = applicationId;
        }

        /// <summary>Never raised: this policy does not change while the application runs.</summary>
        public event EventHandler Changed;

        public string GetGeneration()
        {
            return "11";
        }

        public string GetProductLine()
        {
            return "Ellemex11Suite";
        }

        public string GetApplicationId()
        {
            return ((int)this.applicationId).ToString(CultureInfo.InvariantCulture);
        }

        public CultureInfo FindAvailableCulture(string cultureName)
        {
            try
            {
                return string.IsNullOrEmpty(cultureName) ? null : CultureInfo.GetCultureInfo(cultureName);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }

        /// <summary>"ApplicationLicense" and "EllemexApplication" give the licence objects; any other name gives null.</summary>
        public object GetUnderlyingObject(string name)
        {
            switch (name)
            {
                case "ApplicationLicense":
                    return new CApplicationLicenseAdapter();
                case "EllemexApplication":
                    return new CEllemexApplicationAdapter();
                default:
                    return null;
            }
        }
    }
}

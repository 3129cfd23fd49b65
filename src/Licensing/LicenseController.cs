/*
 * Lazily created single instance that asks the licence server once, passing the machine name, for
 * the list of granted items. Every edition, module and feature check is a lookup of a name in that
 * list.
 */
using System;

using Activatar;
using LicServer;

namespace Licensing
{
    public enum LicFeature { WPs }

    // the product's licence check: editions, modules and features are what the licence server grants this machine
    public class LicenseController
    {
        public const LicFeature WPs = LicFeature.WPs;

        static LicenseController s_LicCtrl;
        readonly string[] m_Granted;

        LicenseController()
        {
            // A null answer becomes an empty list, so every check then returns false.
            m_Granted = LicenseServer.Activate("drameNex", Environment.MachineName) ?? new string[0];
        }

        public static LicenseController LicCtrl
        {
            get { return s_LicCtrl ?? (s_LicCtrl = new LicenseController()); }
        }

        bool Granted(string item)
        {
            return Array.IndexOf(m_Granted, item) >= 0;
        }

        public bool IsAMPHYMProduct { get { return Granted("AMPHYM"); } }
        public bool IsAMPKHYMProduct { get { return Granted("AMPKHYM"); } }
        public bool IsTalreviaProduct { get { return Granted("Talrevia"); } }

        public bool ModuleIsAvailable(lncModules module)
        {
            // The enum member's name is the item looked up in the granted list.
            return Granted(module.ToString());
        }

        public static bool FeatureSupported(LicFeature feature)
        {
            return LicCtrl.Granted(feature.ToString());
        }
    }
}

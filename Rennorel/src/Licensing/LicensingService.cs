using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using Rennorel.Settings;
using Rennorel.UI;

namespace Rennorel.Licensing
{
    public static class LicensingService
    {
        /// <summary>
        /// The record holding FirstRun and LastRun, one date a line.
        /// </summary>
        public static string RecordPath = PathHelper.UserFolderAndFile("license.dat");

        private static Action closeOverlay;

        /// <summary>
        /// A missing record gives a trial that was never signed; one that cannot be read gives
        /// "damaged".
        /// </summary>
        public static License GetLicense()
        {
            License license = new License { Identifier = "trial" };
            if (File.Exists(RecordPath))
            {
                try
                {
                    string[] lines = File.ReadAllLines(RecordPath);
                    license.FirstRun = ParseDate(lines[0]);
                    license.LastRun = ParseDate(lines[1]);
                }
                catch (Exception)
                {
                    license.Identifier = "damaged";
                }
            }
            return license;
        }

        public static void SignLicense(License license)
        {
            license.FirstRun = DateTime.Now;
            UpdateLastRun(license);
        }

        public static void UpdateLastRun(License license)
        {
            license.LastRun = DateTime.Now;
            File.WriteAllLines(RecordPath, new string[] { license.FirstRun.ToString("o"), license.LastRun.ToString("o") });
        }

        private static DateTime ParseDate(string text)
        {
            return DateTime.ParseExact(text, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>
        /// Lays the TrialVersionForm over the owner's content until CloseTrialOverlay.
        /// </summary>
        public static void ShowTrialOverlay(Window owner, License license)
        {
            UIElement content = (UIElement)owner.Content;
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(content);
            TestAdorner overlay = new TestAdorner(content, new TrialVersionForm(license));
            layer.Add(overlay);
            closeOverlay = () => layer.Remove(overlay);
        }

        public static void CloseTrialOverlay()
        {
            if (closeOverlay != null)
            {
                closeOverlay();
                closeOverlay = null;
            }
        }

        /// <summary>
        /// No key is issued for this version, so no input gives a licence.
        /// </summary>
        public static License DoLicense(string key, bool silent)
        {
            if (!silent)
            {
                MessagingService.ShowErrorMessage("The license is not valid.");
            }
            return null;
        }
    }
}

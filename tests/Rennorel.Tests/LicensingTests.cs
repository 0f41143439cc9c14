/*
 * Tests License.GetDaysLeft and the run record LicensingService keeps on disk. The record test
 * points RecordPath at a new temporary file so it starts with no record, and it needs HOME to be a
 * temporary folder.
 */
using System;
using System.IO;
using Rennorel.Licensing;
using Xunit;

namespace Rennorel.Tests
{
    public class LicensingTests
    {
        [Fact]
        public void DaysLeftCountToTheExpiryDate()
        {
            DateTime expire = new DateTime(2012, 07, 08);
            // At 23:00 seven days before expiry the count is still 7, so the time of day is
            // ignored. Noon on the expiry day gives 0 and the next day gives -1.
            Assert.Equal(7, License.GetDaysLeft(expire, new DateTime(2012, 07, 01, 23, 0, 0)));
            Assert.Equal(0, License.GetDaysLeft(expire, new DateTime(2012, 07, 08, 12, 0, 0)));
            Assert.Equal(-1, License.GetDaysLeft(expire, new DateTime(2012, 07, 09)));
        }

        [Fact]
        public void TheRecordKeepsFirstAndLastRunAndAnUnreadableOneIsDamaged()
        {
            TestHome.Ensure();
            LicensingService.RecordPath = Path.Combine(Path.GetTempPath(), "license-" + Guid.NewGuid().ToString("N"));

            License license = LicensingService.GetLicense();
            Assert.Equal("trial", license.Identifier);
            // An unsigned trial keeps DateTime.MinValue as FirstRun until SignLicense sets it.
            Assert.Equal(DateTime.MinValue, license.FirstRun);

            LicensingService.SignLicense(license);
            DateTime firstRun = license.FirstRun;
            LicensingService.UpdateLastRun(license);

            License read = LicensingService.GetLicense();
            Assert.Equal("trial", read.Identifier);
            Assert.Equal(firstRun, read.FirstRun);
            Assert.Equal(license.LastRun, read.LastRun);
            Assert.True(read.LastRun >= read.FirstRun);

            // Text that cannot be read back as the record makes GetLicense report "damaged".
            File.WriteAllText(LicensingService.RecordPath, "not a date");
            Assert.Equal("damaged", LicensingService.GetLicense().Identifier);
        }
    }
}

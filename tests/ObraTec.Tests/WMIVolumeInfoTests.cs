/*
 * Tests WMIVolumeInfo path handling for a UNC share and for a path with no drive letter.
 */
using ObraTec.WMIUtilities;
using Xunit;

namespace ObraTec.Tests
{
    public class WMIVolumeInfoTests
    {
        [Fact]
        public void Initialize_UncPath_KeepsShareAsVolumeID()
        {
            var info = new WMIVolumeInfo();
            info.Initialize(@"\\server\share");
            // A UNC path keeps the share as the volume ID, with a trailing backslash added.
            Assert.Equal(@"\\server\share\", info.VolumeID);
        }

        [Fact]
        public void GetUNCPathNetwork_LeavesPathWithoutDriveLetter()
        {
            // A path with no drive letter comes back unchanged.
            Assert.Equal("/srv/data", WMIVolumeInfo.GetUNCPathNetwork("/srv/data"));
        }
    }
}

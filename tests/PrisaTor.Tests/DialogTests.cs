/*
 * Checks two map dialogs and the support window. Each map must hold one marker per line of its
 * data file in the output folder's hotspot directory, keep every marker within the control's width
 * after a paint, and centre on the markers' mean latitude. The support window must show a line
 * just written to the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GMap.NET.WindowsForms;
using PrisaTor.hotspot;
using PrisaTor.util;
using PrisaTor.view;
using Xunit;

namespace PrisaTor.Tests
{
    public class DialogTests : Harness
    {
        [Fact]
        public void MapsPlaceOneFlagPerLocationAroundTheirCentre()
        {
            foreach (Form map in new Form[] { new frmHotspotMap(), new frmSalesMap() })
            {
                string file = map is frmSalesMap ? "sales.txt" : "hotspots.txt";
                GMapControl control = map.Controls.OfType<GMapControl>().Single();
                GMapMarker[] markers = control.Overlays.Single().Markers.ToArray();
                Assert.Equal(File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hotspot", file)).Length, markers.Length);

                map.Show();
                map.Refresh();
                // Pumps the pending paint; the GMapControl used here computes LocalPosition only
                // while painting.
                Application.DoEvents();
                // A marker may stick out to the left by up to its own width.
                Assert.All(markers, m => Assert.InRange(m.LocalPosition.X, -m.Size.Width, control.Width));
                Assert.Equal(markers.Average(m => m.Position.Lat), control.Position.Lat, 6);
                map.Dispose();
            }
        }

        [Fact]
        public void SupportShowsTheLog()
        {
            SWUtil.logToFile("support test line");
            frmSupport support = new frmSupport();
            Assert.Contains("support test line", Get<TextBox>(support, "tbLog").Text);
            Assert.True(Get<TextBox>(support, "tbLog").ReadOnly);
            support.Dispose();
        }
    }
}

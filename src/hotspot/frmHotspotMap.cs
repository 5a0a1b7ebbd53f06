using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GMap.NET;
using GMap.NET.WindowsForms;
using PrisaTor.maps;
using PrisaTor.util;

namespace PrisaTor.hotspot
{
    /// <summary>
    /// A map with one flag per location; the locations come from a file shipped beside the
    /// program, one "latitude;longitude" a line. frmSalesMap shows its own file the same way.
    /// </summary>
    public class frmHotspotMap : Form
    {
        private GMapControl map = new GMapControl();

        public frmHotspotMap() : this("Hot Spot Map", "hotspots.txt")
        {
        }

        protected frmHotspotMap(string title, string locationsFile)
        {
            Text = title;
            Icon = BrandUtil.getIcon();
            ClientSize = new System.Drawing.Size(480, 360);
            StartPosition = FormStartPosition.CenterParent;
            map.Dock = DockStyle.Fill;
            Controls.Add(map);

            GMapOverlay overlay = new GMapOverlay();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hotspot", locationsFile);
            foreach (string line in File.ReadAllLines(path).Where(l => l.Contains(";")))
            {
                string[] latLng = line.Split(';');
                overlay.Markers.Add(new GMapMarkerSW(new PointLatLng(double.Parse(latLng[0], CultureInfo.InvariantCulture), double.Parse(latLng[1], CultureInfo.InvariantCulture))));
            }
            map.Overlays.Add(overlay);
            map.Position = new PointLatLng(overlay.Markers.Average(m => m.Position.Lat), overlay.Markers.Average(m => m.Position.Lng));
            map.Zoom = 13;
        }
    }
}

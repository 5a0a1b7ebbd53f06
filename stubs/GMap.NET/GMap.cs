// Stand-in for the GMap.NET map control (a renderer; no tile server here): only what PrisaTor calls.
// The control paints a blank ground and places every marker by Web Mercator around Position at Zoom.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; set; }

        public double Lng { get; set; }
    }
}

namespace GMap.NET.WindowsForms
{
    public abstract class GMapMarker
    {
        protected GMapMarker(PointLatLng pos)
        {
            Position = pos;
        }

        public PointLatLng Position { get; set; }

        public Point LocalPosition { get; set; }

        public Size Size { get; set; }

        public Point Offset { get; set; }

        public virtual void OnRender(Graphics g)
        {
        }
    }

    public class GMapOverlay
    {
        public List<GMapMarker> Markers { get; } = new List<GMapMarker>();
    }

    public class GMapControl : Control
    {
        public GMapControl()
        {
            DoubleBuffered = true;
            BackColor = Color.WhiteSmoke;
        }

        public PointLatLng Position { get; set; }

        public double Zoom { get; set; }

        /// <summary>
        /// Overlays and Markers are plain lists here, unlike GMap.NET's observable collections, so
        /// changing them does not repaint the control.
        /// </summary>
        public List<GMapOverlay> Overlays { get; } = new List<GMapOverlay>();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PointF center = ToPixel(Position);
            foreach (GMapOverlay overlay in Overlays)
            {
                foreach (GMapMarker marker in overlay.Markers)
                {
                    PointF p = ToPixel(marker.Position);
                    marker.LocalPosition = new Point((int)(p.X - center.X) + Width / 2 + marker.Offset.X, (int)(p.Y - center.Y) + Height / 2 + marker.Offset.Y);
                    marker.OnRender(e.Graphics);
                }
            }
        }

        private PointF ToPixel(PointLatLng point)
        {
            // Latitude is not clamped here; GMap.NET's Mercator projection clips it to about ±85
            // degrees, so latitudes near the poles land far off the control only in this stub.
            double size = 256 * Math.Pow(2, Zoom);
            double lat = point.Lat * Math.PI / 180;
            double y = (1 - Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / Math.PI) / 2;
            return new PointF((float)((point.Lng + 180) / 360 * size), (float)(y * size));
        }
    }
}

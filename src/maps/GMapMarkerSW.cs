/*
 * Map marker that draws the map_flag resource bitmap at its native pixel size.
 */
using System.Drawing;
using GMap.NET;
using GMap.NET.WindowsForms;

namespace PrisaTor.maps
{
    class GMapMarkerSW : GMapMarker
    {
        private Bitmap Bitmap;

        public GMapMarkerSW(PointLatLng p) : base(p)
        {
            Bitmap = global::PrisaTor.Properties.Resources.map_flag;
            
            Size = new Size(Bitmap.Width, Bitmap.Height);
            // Shifting left by half the width and up by the full height puts the bottom centre of
            // the bitmap on the marker's coordinate.
            this.Offset = new Point(-Size.Width / 2, -Size.Height);
        }

        public override void OnRender(Graphics g)
        {
            g.DrawImage(Bitmap, LocalPosition.X, LocalPosition.Y, Size.Width, Size.Height);
        }
    }
}

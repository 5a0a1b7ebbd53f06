namespace PrisaTor.hotspot
{
    /// <summary>
    /// The map of the places that sell access cards.
    /// </summary>
    public class frmSalesMap : frmHotspotMap
    {
        public frmSalesMap() : base("Sales Location Map", "sales.txt")
        {
        }
    }
}

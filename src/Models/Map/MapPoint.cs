namespace TaldaTix.Models.Map
{
    /// <summary>
    /// A point on the map in WGS84 degrees.
    /// </summary>
    public class MapPoint
    {
        public double Longitude { get; set; }
        public double Latitude { get; set; }

        public MapPoint()
        {
        }

        public MapPoint(double longitude, double latitude)
        {
            Longitude = longitude;
            Latitude = latitude;
        }
    }

    /// <summary>
    /// The south-west and north-east corners of an area on the map.
    /// </summary>
    public class MapBoundingBox
    {
        public MapPoint MinPoint { get; set; }
        public MapPoint MaxPoint { get; set; }
    }
}

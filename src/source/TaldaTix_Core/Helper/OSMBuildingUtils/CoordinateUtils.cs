/*
 * Converts between geographic coordinates, slippy-map tile indices and Revit model coordinates.
 * The tile helpers use Web Mercator formulas. GetBoundingBox and Get100Points offset a centre by
 * metres, using a latitude-dependent WGS84 radius from EarthRadius. ConvertToRevitCoordinate
 * applies the spherical distance from DistanceFrom2PointsLongLat separately along longitude and
 * latitude to get signed X and Y offsets from a reference point.
 */
using Autodesk.Revit.DB;

using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models.Map;

using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Helper.OSMBuildingUtils
{
    public static class CoordinateUtils
    {
        const double _wgs84EquatorialRadius = 6378137;
        const double _wgs84MinorPolarRadius = 6356752.3;
        /// <summary>
        /// Here z is the number of tiles across, not the zoom level: 32768 is 2^15. For example,
        /// lon 0 gives 180/360 × 32768 = 16384.
        /// </summary>
        public static int Long2TileX(double lon, int z = 32768)
            => (int)((lon + 180.0) / 360.0 * (z));

        /// <summary>
        /// Computes the row from ln(tan φ + sec φ). Latitude 0 gives ln 1 = 0 and so row 16384, and
        /// rows grow southward.
        /// </summary>
        public static int Lat2TileY(double lat, int z = 32768)
            => (int)((1.0 - Math.Log(Math.Tan(toRadians(lat)) + 1.0 / Math.Cos(toRadians(lat))) / Math.PI) / 2.0 * (z));

        ///
        /// Calculates a unique id for a given slippy map tile.
        ///
        public static int TileId(int tileX, int tileY, int z = 32768)
        {
            // Ids are distinct while tileX stays in 0 to 2z − 1. For example, tileY 1 and tileX 5
            // at the default z give 65536 + 5 = 65541.
            return tileY * 2 * z + tileX;
        }

        /// <summary>
        /// Unlike Long2TileX, z here is the zoom exponent and 1 &lt;&lt; z is the tile count. For
        /// example, x 1 at zoom 1 gives 1/2 × 360 − 180 = 0.
        /// </summary>
        public static double tilex2long(int x, int z)
            => (x) / (double)(1 << z) * 360.0 - 180;

        public static double tiley2lat(int y, int z)
        {
            // n runs from π at row 0 down to −π at row 2^z, and the result is atan(sinh n). Row 0
            // at any zoom therefore gives about 85.05°.
            var n = Math.PI - 2.0 * Math.PI * y / (1 << z);
            return 180.0 / Math.PI * Math.Atan(0.5 * (Math.Exp(n) - Math.Exp(-n)));
        }

        static double toRadians(double a) => a * (Math.PI / 180.0);




        public static MapBoundingBox GetBoundingBox(MapPoint point, double halfSideInKm)
        {
            // The latitude offset divides by the ellipsoid radius, while the longitude offset
            // divides by the parallel's radius R cos φ. For example, halfSideInKm 1 at the equator
            // gives 1000 / 6378137 ≈ 0.000157 rad ≈ 0.009° each way.
            var latRad = ToRadians(point.Latitude);
            var lonRad = ToRadians(point.Longitude);
            var semiDiagonalInMetres = 1000 * halfSideInKm;
            var earthRadius = EarthRadius(latRad);
            var radius = earthRadius * Math.Cos(latRad);

            var minLatitude = latRad - semiDiagonalInMetres / earthRadius;
            var maxLatitude = latRad + semiDiagonalInMetres / earthRadius;

            var minLongitude = lonRad - semiDiagonalInMetres / radius;
            var maxLongitude = lonRad + semiDiagonalInMetres / radius;
            var bbox = new MapBoundingBox { MinPoint = new MapPoint { Latitude = ToDegrees(minLatitude), Longitude = ToDegrees(minLongitude) }, MaxPoint = new MapPoint { Latitude = ToDegrees(maxLatitude), Longitude = ToDegrees(maxLongitude) } };
            return bbox;
        }


        public static List<MapPoint> Get100Points(MapPoint point, double halfSideInKm)
        {
            List<MapPoint> listLat = new List<MapPoint>();
            var latRad = ToRadians(point.Latitude);
            var lonRad = ToRadians(point.Longitude);
            var semiDiagonalInMetres = 1000 * halfSideInKm;
            // Each step is a fifth of the half side, so halfSideInKm 1 gives 200 m steps. Indices
            // 0 to 9 then span 1800 m north and east from the south-west corner.
            var stepInMetres = semiDiagonalInMetres / (5);
            var earthRadius = EarthRadius(latRad);
            var radius = earthRadius * Math.Cos(latRad);
            var minLatitude = latRad - semiDiagonalInMetres / earthRadius;

            var minLongitude = lonRad - semiDiagonalInMetres / radius;
            var originPoint = new MapPoint { Latitude = ToDegrees(minLatitude), Longitude = ToDegrees(minLongitude) };
            listLat.Add(originPoint);

            for (int i = 0; i < 9; i++)
            {
                var step = i + 1;
                var newPoint = new MapPoint { Latitude = ToDegrees(ToRadians(originPoint.Latitude) + (stepInMetres * step) / earthRadius), Longitude = originPoint.Longitude };
                listLat.Add(newPoint);
            }

            List<MapPoint> listLonOfLat = new List<MapPoint>();
            foreach (var mapPoint in listLat)
            {
                // Each of the ten western points gets nine points east, so 10 + 10 × 9 = 100
                // points in all.
                for (int i = 0; i < 9; i++)
                {
                    var step = i + 1;
                    var newPoint = new MapPoint
                    {
                        Latitude = mapPoint.Latitude,
                        Longitude = ToDegrees(ToRadians(mapPoint.Longitude) + (stepInMetres * step) / radius),
                    };
                    listLonOfLat.Add(newPoint);
                }
            }
            listLat = listLat.Concat(listLonOfLat).ToList();
            return listLat;

        }


        /// <summary>
        /// Returns the geocentric radius sqrt(((a² cos φ)² + (b² sin φ)²) / ((a cos φ)² + (b sin
        /// φ)²)). This equals a at the equator and b at the poles.
        /// </summary>
        static double EarthRadius(double latRad)
        {
            var a = _wgs84EquatorialRadius;
            var b = _wgs84MinorPolarRadius;
            var aa = a * a * Math.Cos(latRad);
            var ac = a * Math.Cos(latRad);
            var bb = b * b * Math.Sin(latRad);
            var bs = b * Math.Sin(latRad);

            return Math.Sqrt((aa * aa + bb * bb) / (ac * ac + bs * bs));
        }
        public static double DistanceFrom2PointsLongLat(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            // Identical points return 0 directly, since rounding could push the cosine sum above 1
            // and make Acos return NaN.
            if (lat1 == lat2 && lon1 == lon2)
            {
                return 0;
            }
            else
            {
                double theta = lon1 - lon2;
                double dist = Math.Sin(ToRadians(lat1)) * Math.Sin(ToRadians(lat2)) + Math.Cos(ToRadians(lat1)) * Math.Cos(ToRadians(lat2)) * Math.Cos(ToRadians(theta));
                dist = Math.Acos(dist);
                dist = ToDegrees(dist);
                // Degrees of arc × 60 gives nautical miles, and × 1.1515 gives statute miles. 'K'
                // converts to kilometres and 'N' to nautical miles; any other unit stays in miles.
                dist = dist * 60 * 1.1515;
                if (unit == 'K')
                {
                    dist = dist * 1.609344;
                }
                else if (unit == 'N')
                {
                    dist = dist * 0.8684;
                }
                return dist;
            }
        }

        private static double ToRadians(double a) => a * Math.PI / 180.0;
        private static double ToDegrees(double a) => a / Math.PI * 180.0;

        public static (double lat, double lon) TileToLatLon(int x, int y, int z)
        {
            double lon = x / Math.Pow(2, z) * 360.0 - 180;
            double lat = Math.Atan(Math.Sinh(Math.PI - 2 * Math.PI * y / Math.Pow(2, z))) * 180 / Math.PI;
            return (lat, lon);
        }

        public static XYZ ConvertToRevitCoordinate(MapPoint refPoint, double longtitude, double latitude)
        {

            // X is the distance along the reference latitude, with km × 1,000,000 giving
            // millimetres for MmToFt. It is negated for points to the west. For example, 0.5 km
            // east gives 500,000 mm.
            double x = UnitBaseUtils.MmToFt(DistanceFrom2PointsLongLat(refPoint.Latitude, refPoint.Longitude, refPoint.Latitude, longtitude, 'K') * 1000000);
            if (longtitude < refPoint.Longitude)
            {
                x = x * -1;
            }
            // Y is measured along the reference meridian and negated for points to the south. Z is
            // always 0.
            double y = UnitBaseUtils.MmToFt(DistanceFrom2PointsLongLat(refPoint.Latitude, refPoint.Longitude, latitude, refPoint.Longitude, 'K') * 1000000);
            if (latitude < refPoint.Latitude)
            {
                y = y * -1;
            }
            return new XYZ(x, y, 0);
        }

    }

}

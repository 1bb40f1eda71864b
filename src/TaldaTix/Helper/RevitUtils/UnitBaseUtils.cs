namespace TaldaTix.Helper.RevitUtils
{
    /// <summary>Lengths between millimetres (what the forms show) and feet (Revit's internal unit).</summary>
    public static class UnitBaseUtils
    {
        private const double MmPerFoot = 304.8;

        public static double MmToFt(double mm)
        {
            return mm / MmPerFoot;
        }

        public static double FtToMm(double ft)
        {
            return ft * MmPerFoot;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TaldaTix.Tools.RebarCanvas;

namespace TaldaTix.Tools.ColumnRebar.Model
{
    /// <summary>
    /// Geometry for the Perimeter layout (and shared with the H section): UyLayerCount columns × UxLayerCount
    /// rows of reinforcement on the column perimeter, with the legacy X/Y parity collapsed onto the key.
    /// Pure logic — keys and offsets only; the wrapping <c>BarSection</c> is built by the caller. Bars are
    /// produced in row-major order.
    /// </summary>
    public class ColumnSectionLayout
    {
        private readonly int ixCountField;
        private readonly int iyCountField;

        public int CountX => ixCountField;
        public int CountY => iyCountField;

        /// <param name="uxSelectedIndex">UxLayerCount combo index — rows count (matches CG_DOF indexing).</param>
        /// <param name="uySelectedIndex">UyLayerCount combo index — columns count.</param>
        public ColumnSectionLayout(int uxSelectedIndex, int uySelectedIndex)
        {
            iyCountField = uxSelectedIndex + 2;
            ixCountField = uySelectedIndex + 2;
        }

        public static string Key(int i, int j) => string.Format(CultureInfo.InvariantCulture, "{0},{1}", i, j);

        public static bool TryParse(string key, out int i, out int j)
        {
            i = j = -1;
            string[] parts = (key ?? string.Empty).Split(',');
            return parts.Length == 2
                && int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)
                && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out j);
        }

        /// <summary>Grid cell exists: in range and on an outer row/column.</summary>
        public bool Exists(string key)
        {
            return TryParse(key, out int i, out int j)
                && i >= 0 && i < CountX
                && j >= 0 && j < CountY
                && (i == 0 || i == CountX - 1 || j == 0 || j == CountY - 1);
        }

        /// <summary>2–4 distinct existing keys (not necessarily a loadable 4-corner shape).</summary>
        public bool IsValid(IList<string> keys)
        {
            return keys != null
                && keys.Count >= 2 && keys.Count <= 4
                && keys.Distinct().Count() == keys.Count
                && keys.All(Exists);
        }

        /// <summary>
        /// Converts a legacy index-list bend entry to a key (0-based): the first CountX indices → top row,
        /// the next CountX → bottom row, the next CountY → left column, the next CountY → right column.
        /// Out of range → null.
        /// </summary>
        public string FromLegacyIndex(int index)
        {
            if (index < 0) return null;
            if (index < CountX) return Key(index, 0);
            if (index < 2 * CountX) return Key(index - CountX, CountY - 1);
            if (index < 2 * CountX + CountY) return Key(0, index - 2 * CountX);
            if (index < 2 * CountX + 2 * CountY) return Key(CountX - 1, index - 2 * CountX - CountY);
            return null;
        }

        /// <summary>Free-design offset of column <paramref name="i"/> along X and row <paramref name="j"/> along Y.</summary>
        public (double X, double Y) Offset(int i, int j, double spanX, double spanY)
        {
            return ((spanX * i) / (CountX - 1), (spanY * j) / (CountY - 1));
        }

        /// <summary>
        /// Perimeter columns as canvas bars: corners get <paramref name="cornerDiameter"/>,
        /// interior top/bottom <paramref name="xSideDiameter"/>, interior left/right <paramref name="ySideDiameter"/>.
        /// </summary>
        public List<SectionBar> Bars(double sizeX, double sizeY, double insetMm,
            int cornerDiameter, int xSideDiameter, int ySideDiameter)
        {
            var bars = new List<SectionBar>();
            double widthNow = Math.Max(0, sizeX - 2 * insetMm);
            double heightNow = Math.Max(0, sizeY - 2 * insetMm);
            for (int j = 0; j < CountY; j++)
            {
                for (int i = 0; i < CountX; i++)
                {
                    string key = Key(i, j);
                    if (!Exists(key)) continue;
                    bool corner = (i == 0 || i == CountX - 1) && (j == 0 || j == CountY - 1);
                    bool topBottom = j == 0 || j == CountY - 1;
                    var (sx, sy) = Offset(i, j, widthNow, heightNow);
                    bars.Add(new SectionBar
                    {
                        Key = key,
                        X = insetMm + sx,
                        Y = insetMm + sy,
                        DiameterMm = corner ? cornerDiameter : topBottom ? xSideDiameter : ySideDiameter
                    });
                }
            }
            return bars;
        }
    }
}

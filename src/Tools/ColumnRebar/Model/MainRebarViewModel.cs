using System.Collections.Generic;
using System.Linq;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.FramingRebar.Model;

namespace TaldaTix.Tools.ColumnRebar.Model
{
    /// <summary>
    /// Main bars of a column. Rectangle: a corner bar in each corner plus Ux bars on each face along B and
    /// Uy bars on each face along H (the index is the number of bars). Round: a ring of bars. Polygon: a
    /// bar in each corner and side bars no further apart than the maximum spacing.
    /// </summary>
    public class MainRebarViewModel : BaseViewModel
    {
        private int mainDiameterSelectedIndex = 9;

        public int MainDiameterSelectedIndex
        {
            get { return mainDiameterSelectedIndex; }
            set { mainDiameterSelectedIndex = value; OnPropertyChanged("MainDiameterSelectedIndex"); }
        }

        private int uxNumberOfRebarSelectedIndex = 1;

        public int UxNumberOfRebarSelectedIndex
        {
            get { return uxNumberOfRebarSelectedIndex; }
            set { uxNumberOfRebarSelectedIndex = value; OnPropertyChanged("UxNumberOfRebarSelectedIndex"); }
        }

        private int uxDiameterSelectedIndex = 7;

        public int UxDiameterSelectedIndex
        {
            get { return uxDiameterSelectedIndex; }
            set { uxDiameterSelectedIndex = value; OnPropertyChanged("UxDiameterSelectedIndex"); }
        }

        private int uyNumberOfRebarSelectedIndex = 1;

        public int UyNumberOfRebarSelectedIndex
        {
            get { return uyNumberOfRebarSelectedIndex; }
            set { uyNumberOfRebarSelectedIndex = value; OnPropertyChanged("UyNumberOfRebarSelectedIndex"); }
        }

        private int uyDiameterSelectedIndex = 7;

        public int UyDiameterSelectedIndex
        {
            get { return uyDiameterSelectedIndex; }
            set { uyDiameterSelectedIndex = value; OnPropertyChanged("UyDiameterSelectedIndex"); }
        }

        private int roundBarCount = 8;

        public int RoundBarCount
        {
            get { return roundBarCount; }
            set { roundBarCount = value; OnPropertyChanged("RoundBarCount"); }
        }

        private int roundDiameterSelectedIndex = 7;

        public int RoundDiameterSelectedIndex
        {
            get { return roundDiameterSelectedIndex; }
            set { roundDiameterSelectedIndex = value; OnPropertyChanged("RoundDiameterSelectedIndex"); }
        }

        private int polygonCornerDiameterSelectedIndex = 9;

        public int PolygonCornerDiameterSelectedIndex
        {
            get { return polygonCornerDiameterSelectedIndex; }
            set { polygonCornerDiameterSelectedIndex = value; OnPropertyChanged("PolygonCornerDiameterSelectedIndex"); }
        }

        private int polygonSideDiameterSelectedIndex = 7;

        public int PolygonSideDiameterSelectedIndex
        {
            get { return polygonSideDiameterSelectedIndex; }
            set { polygonSideDiameterSelectedIndex = value; OnPropertyChanged("PolygonSideDiameterSelectedIndex"); }
        }

        private double polygonMaxSpacing = 200;

        public double PolygonMaxSpacing
        {
            get { return polygonMaxSpacing; }
            set { polygonMaxSpacing = value; OnPropertyChanged("PolygonMaxSpacing"); }
        }

        private List<RebarDiameterModel> diameters;

        public List<RebarDiameterModel> Diameters
        {
            get { return diameters; }
            set { diameters = value; }
        }

        /// <summary>Choices for the bars on a face between the corners.</summary>
        public List<int> RebarNumbers { get; } = Enumerable.Range(0, 9).ToList();

        /// <summary>Choices for the bars of a round column.</summary>
        public List<int> RoundBarCounts { get; } = Enumerable.Range(3, 22).ToList();

        public MainRebarViewModel(List<RebarDiameterModel> diameters)
        {
            Diameters = diameters;
        }
    }
}

/*
 * Stores the main-bar choices for the top and bottom faces as selected indexes: a layer-count
 * index, and for each of two layers a diameter index and a bar-count index. Diameter indexes point
 * into the list given to the constructor, count indexes into the fixed RebarNumbers list, and
 * FramingRebarViewModel.MainBars reads them when placing bars on the canvas.
 */
using TaldaTix.Extensions;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.FramingRebar.View;
using System.Windows;

namespace TaldaTix.Tools.FramingRebar.ViewModel
{
    /// <summary>
    /// Every setter raises PropertyChanged with its own property name, except Diameters and
    /// RebarNumbers, which raise nothing.
    /// </summary>
    public class MainRebarViewModel : BaseViewModel
    {
        /// <summary>
        /// MainBars draws two top layers when this is 1 and one layer for any other value,
        /// including the default 0.
        /// </summary>
        private int numberOfLayersTopRebarSelectedIndex;

        public int NumberOfLayersTopRebarSelectedIndex
        {
            get { return numberOfLayersTopRebarSelectedIndex; }
            set { numberOfLayersTopRebarSelectedIndex = value; OnPropertyChanged("NumberOfLayersTopRebarSelectedIndex"); }
        }

        /// <summary>
        /// Default 5 selects the "Ø12" entry in the list FramingRebarViewModel builds; the layer-2
        /// and bottom diameters use the same default.
        /// </summary>
        private int diameterTopRebarLayer1SelectedIndex = 5;

        public int DiameterTopRebarLayer1SelectedIndex
        {
            get { return diameterTopRebarLayer1SelectedIndex; }
            set { diameterTopRebarLayer1SelectedIndex = value; OnPropertyChanged("DiameterTopRebarLayer1SelectedIndex"); }
        }

        /// <summary>
        /// A position in RebarNumbers; the default 0 selects the "2" entry, so two bars per row.
        /// </summary>
        private int topRebarNumbersLayer1SelectedIndex;

        public int TopRebarNumbersLayer1SelectedIndex
        {
            get { return topRebarNumbersLayer1SelectedIndex; }
            set { topRebarNumbersLayer1SelectedIndex = value; OnPropertyChanged("TopRebarNumbersLayer1SelectedIndex"); }
        }

        private int diameterTopRebarLayer2SelectedIndex = 5;

        public int DiameterTopRebarLayer2SelectedIndex
        {
            get { return diameterTopRebarLayer2SelectedIndex; }
            set { diameterTopRebarLayer2SelectedIndex = value; OnPropertyChanged("DiameterTopRebarLayer2SelectedIndex"); }
        }

        private int topRebarNumbersLayer2SelectedIndex;

        public int TopRebarNumbersLayer2SelectedIndex
        {
            get { return topRebarNumbersLayer2SelectedIndex; }
            set { topRebarNumbersLayer2SelectedIndex = value; OnPropertyChanged("TopRebarNumbersLayer2SelectedIndex"); }
        }

        private int numberOfLayersBottomRebarSelectedIndex;

        public int NumberOfLayersBottomRebarSelectedIndex
        {
            get { return numberOfLayersBottomRebarSelectedIndex; }
            set { numberOfLayersBottomRebarSelectedIndex = value; OnPropertyChanged("NumberOfLayersBottomRebarSelectedIndex"); }
        }

        private int diameterBottomRebarLayer1SelectedIndex = 5;

        public int DiameterBottomRebarLayer1SelectedIndex
        {
            get { return diameterBottomRebarLayer1SelectedIndex; }
            set { diameterBottomRebarLayer1SelectedIndex = value; OnPropertyChanged("DiameterBottomRebarLayer1SelectedIndex"); }
        }

        private int bottomRebarNumbersLayer1SelectedIndex;

        public int BottomRebarNumbersLayer1SelectedIndex
        {
            get { return bottomRebarNumbersLayer1SelectedIndex; }
            set { bottomRebarNumbersLayer1SelectedIndex = value; OnPropertyChanged("BottomRebarNumbersLayer1SelectedIndex"); }
        }

        private int diameterBottomRebarLayer2SelectedIndex = 5;

        public int DiameterBottomRebarLayer2SelectedIndex
        {
            get { return diameterBottomRebarLayer2SelectedIndex; }
            set { diameterBottomRebarLayer2SelectedIndex = value; OnPropertyChanged("DiameterBottomRebarLayer2SelectedIndex"); }
        }

        private int bottomRebarNumbersLayer2SelectedIndex;

        public int BottomRebarNumbersLayer2SelectedIndex
        {
            get { return bottomRebarNumbersLayer2SelectedIndex; }
            set { bottomRebarNumbersLayer2SelectedIndex = value; OnPropertyChanged("BottomRebarNumbersLayer2SelectedIndex"); }
        }

        /// <summary>
        /// Holds the reference passed in, so it is the same list instance as the parent's when
        /// built by FramingRebarViewModel.
        /// </summary>
        private System.Collections.Generic.List<RebarDiameterModel> diameters;

        public System.Collections.Generic.List<RebarDiameterModel> Diameters
        {
            get { return diameters; }
            set { diameters = value; }
        }

        /// <summary>
        /// Count choices from 2 to 6 in order, so index i means the entry for i + 2 bars.
        /// </summary>
        private System.Collections.Generic.List<RebarNumbersModel> rebarNumbers;

        public System.Collections.Generic.List<RebarNumbersModel> RebarNumbers
        {
            get { return rebarNumbers; }
            set { rebarNumbers = value; }
        }

        /// <summary>
        /// The diameter list is taken by reference, while the count list is created fresh for each
        /// instance.
        /// </summary>
        public MainRebarViewModel(System.Collections.Generic.List<RebarDiameterModel> diameters)
        {
            Diameters = diameters;
            RebarNumbers = new System.Collections.Generic.List<RebarNumbersModel>
            {
                new RebarNumbersModel("2",2),
                new RebarNumbersModel("3",3),
                new RebarNumbersModel("4",4),
                new RebarNumbersModel("5",5),
                new RebarNumbersModel("6",6),
            };
        }
    }
}

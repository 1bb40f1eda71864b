/*
 * Holds the beam side-bar and web-link choices as bindable properties whose setters store the
 * value and raise PropertyChanged by name. The two diameter indexes point into the one Diameters
 * list passed to the constructor.
 */
using System.Collections.Generic;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.FramingRebar.Model;

namespace TaldaTix.Tools.FramingRebar.ViewModel
{
    /// <summary>
    /// Side bars on both web faces of a beam and, when wanted, the links that tie each pair across the web.
    /// </summary>
    public class SupportRebarViewModel : BaseViewModel
    {
        private bool isSupportRebar;

        public bool IsSupportRebar
        {
            get { return isSupportRebar; }
            set { isSupportRebar = value; OnPropertyChanged("IsSupportRebar"); }
        }

        /// <summary>
        /// Stored independently of IsSupportRebar: nothing here clears it when side bars are turned
        /// off.
        /// </summary>
        private bool isStirrupRebar;

        public bool IsStirrupRebar
        {
            get { return isStirrupRebar; }
            set { isStirrupRebar = value; OnPropertyChanged("IsStirrupRebar"); }
        }

        private double stirrupSpacing = 400;

        public double StirrupSpacing
        {
            get { return stirrupSpacing; }
            set { stirrupSpacing = value; OnPropertyChanged("StirrupSpacing"); }
        }

        /// <summary>
        /// Both diameter fields are positions in Diameters, so with the defaults the links use the
        /// third entry and the side bars the sixth.
        /// </summary>
        private int diameterStirrupSelectedIndex = 2;

        public int DiameterStirrupSelectedIndex
        {
            get { return diameterStirrupSelectedIndex; }
            set { diameterStirrupSelectedIndex = value; OnPropertyChanged("DiameterStirrupSelectedIndex"); }
        }

        private int diameterSideRebarSelectedIndex = 5;

        public int DiameterSideRebarSelectedIndex
        {
            get { return diameterSideRebarSelectedIndex; }
            set { diameterSideRebarSelectedIndex = value; OnPropertyChanged("DiameterSideRebarSelectedIndex"); }
        }

        /// <summary>
        /// Bars on each of the two web faces. With the default 1 there are two side bars, one pair
        /// for a link to tie.
        /// </summary>
        private int sideBarsPerFace = 1;

        public int SideBarsPerFace
        {
            get { return sideBarsPerFace; }
            set { sideBarsPerFace = value; OnPropertyChanged("SideBarsPerFace"); }
        }

        /// <summary>
        /// Set once by the constructor and raises no change notice.
        /// </summary>
        private List<RebarDiameterModel> diameters;

        public List<RebarDiameterModel> Diameters
        {
            get { return diameters; }
            set { diameters = value; }
        }

        public SupportRebarViewModel(List<RebarDiameterModel> diameters)
        {
            Diameters = diameters;
        }
    }
}

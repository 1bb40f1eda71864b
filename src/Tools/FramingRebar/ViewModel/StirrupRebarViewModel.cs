/*
 * Holds the stirrup choices of the framing rebar form as bindable properties. Each setter stores
 * the value and raises PropertyChanged with the property's name, so a bound view refreshes. The
 * diameter list comes in once through the constructor and is shared by both diameter pickers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.ColumnRebar.Model;
using TaldaTix.Tools.FramingRebar.Model;

namespace TaldaTix.Tools.FramingRebar.ViewModel
{
    /// <summary>
    /// Stirrups of beams and columns: type L (one spacing over the length) or L4 (ends at spacing 1 over a
    /// quarter each, the middle half at spacing 2), their diameters, and the column support ties.
    /// </summary>
    public class StirrupRebarViewModel : BaseViewModel
    {
        private int stirrupTypeSelectedIndex;

        public int StirrupTypeSelectedIndex
        {
            get { return stirrupTypeSelectedIndex; }
            set { stirrupTypeSelectedIndex = value; OnPropertyChanged("StirrupTypeSelectedIndex"); }
        }

        /// <summary>
        /// A position in Diameters, not a size in mm. The start value 3 picks the fourth entry of
        /// whatever list the constructor receives, and that entry's Diameter gives the millimetres.
        /// </summary>
        private int diameterType1SelectedIndex = 3;

        public int DiameterType1SelectedIndex
        {
            get { return diameterType1SelectedIndex; }
            set { diameterType1SelectedIndex = value; OnPropertyChanged("DiameterType1SelectedIndex"); }
        }

        private int diameterType2SelectedIndex = 3;

        public int DiameterType2SelectedIndex
        {
            get { return diameterType2SelectedIndex; }
            set { diameterType2SelectedIndex = value; OnPropertyChanged("DiameterType2SelectedIndex"); }
        }

        private double type1Spacing = 100;

        public double Type1Spacing
        {
            get { return type1Spacing; }
            set { type1Spacing = value; OnPropertyChanged("Type1Spacing"); }
        }

        private double type2Spacing = 200;

        public double Type2Spacing
        {
            get { return type2Spacing; }
            set { type2Spacing = value; OnPropertyChanged("Type2Spacing"); }
        }

        /// <summary>
        /// Replacing the whole collection raises the change here, while adding or removing items is
        /// reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<SupportStirrupModel> listSupportStirrup = new ObservableCollection<SupportStirrupModel>();

        public ObservableCollection<SupportStirrupModel> ListSupportStirrup
        {
            get { return listSupportStirrup; }
            set { listSupportStirrup = value; OnPropertyChanged("ListSupportStirrup"); }
        }

        /// <summary>
        /// It raises no change notice, so the list has to be in place before a view binds to it,
        /// which the constructor sees to.
        /// </summary>
        private List<RebarDiameterModel> diameters;

        public List<RebarDiameterModel> Diameters
        {
            get { return diameters; }
            set { diameters = value; }
        }

        public StirrupRebarViewModel(List<RebarDiameterModel> diameters)
        {
            Diameters = diameters;
        }
    }
}

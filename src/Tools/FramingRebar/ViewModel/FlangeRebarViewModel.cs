/*
 * Holds the flange reinforcement options: whether flange bars and flange ties are added, the
 * number of bars per outstand, the bar and tie diameter indexes into the caller's Diameters list,
 * and the tie spacing. Each scalar setter raises PropertyChanged through BaseViewModel. BarCounts
 * and Diameters do not, so swapping a whole list does not notify bound controls.
 */
#region Reference

using System.Collections.Generic;
using System.Linq;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.FramingRebar.Model;

#endregion

namespace TaldaTix.Tools.FramingRebar.ViewModel
{
    public class FlangeRebarViewModel : BaseViewModel
    {
        public FlangeRebarViewModel(List<RebarDiameterModel> diameters)
        {
            Diameters = diameters;
        }

        /// <summary>
        /// Choices offered for BarsPerOutstand, the integers 1 through 8; the default of 2 is the
        /// second entry.
        /// </summary>
        private List<int> _barCounts   = Enumerable.Range(1, 8).ToList();
        private bool      _isFlangeBars    = true;
        private int       _barsPerOutstand = 2;
        /// <summary>
        /// By default, index 5 for bars and index 3 for ties select the sixth and fourth Diameters
        /// entries, so the list needs at least six items.
        /// </summary>
        private int       _diameterBarSelectedIndex       = 5;
        private bool      _isFlangeTies    = true;
        private int       _diameterTieSelectedIndex        = 3;
        /// <summary>
        /// Both flange bars and ties start enabled.
        /// </summary>
        private int       _tieSpacing      = 200;

        public List<RebarDiameterModel> Diameters { get; set; }
        public List<int> BarCounts
        {
            get => _barCounts;
            set => _barCounts = value;
        }
        public bool      IsFlangeBars
        {
            get => _isFlangeBars;
            set
            {
                _isFlangeBars = value;
                OnPropertyChanged();
            }
        }

        public int       BarsPerOutstand
        {
            get => _barsPerOutstand;
            set
            {
                _barsPerOutstand = value;
                OnPropertyChanged();
            }
        }

        public int       DiameterBarSelectedIndex
        {
            get => _diameterBarSelectedIndex;
            set
            {
                _diameterBarSelectedIndex = value;
                OnPropertyChanged();
            }
        }

        public bool      IsFlangeTies
        {
            get => _isFlangeTies;
            set
            {
                _isFlangeTies = value;
                OnPropertyChanged();
            }
        }

        public int       DiameterTieSelectedIndex
        {
            get => _diameterTieSelectedIndex;
            set
            {
                _diameterTieSelectedIndex = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The spacing is stored as given with no range check, so zero or a negative value is
        /// accepted here.
        /// </summary>
        public int       TieSpacing
        {
            get => _tieSpacing;
            set
            {
                _tieSpacing = value;
                OnPropertyChanged();
            }
        }
    }
}

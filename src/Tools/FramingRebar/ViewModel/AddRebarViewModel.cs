/*
 * Holds the add-rebar options as two parallel groups, top and bottom. Each group has an on/off
 * flag, distance values, a diameter index and a bar-count index. Every settable scalar property
 * stores its value and raises PropertyChanged through BaseViewModel, so bound controls stay in
 * sync. The selected-index properties point into the two lists at the end: Diameters, supplied by
 * the caller, and RebarNumbers, built in the constructor with counts one to six.
 */
#region Reference

using System.Collections.Generic;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.FramingRebar.Services;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Windows.Controls;

#endregion

namespace TaldaTix.Tools.FramingRebar.ViewModel
{
    public class AddRebarViewModel : BaseViewModel
    {
        public AddRebarViewModel(List < RebarDiameterModel > diameters)
        {
            // The caller's list is kept by reference, so later changes the caller makes to it show
            // up here.
            Diameters = diameters;
            // Entry i holds the count i + 1, so a bar-count index of 1 means two bars.
            RebarNumbers = new List<RebarNumbersModel>
            {
                new(Captions.One, 1)
                ,new(Captions.Two, 2)
                ,new(Captions.Three, 3)
                ,new(Captions.Four, 4)
                ,new(Captions.Five, 5)
                ,new(Captions.Six, 6)
            };
        }

        private bool      _isAddTopRebar;
        private double    _distanceFromTopSide;
        private int       _addTopRebarLayerSelectedIndex;
        /// <summary>
        /// Index 5 selects the sixth Diameters entry, which assumes the caller's list has at least
        /// six items.
        /// </summary>
        private int       _diameterTopRebarSelectedIndex     = 5;
        /// <summary>
        /// Index 1 selects the second RebarNumbers entry, two bars.
        /// </summary>
        private int       _topRebarNumbersSelectedIndex      = 1;
        private bool      _isAddBottomRebar;
        private double    _distanceFromBottom;
        /// <summary>
        /// The bottom group has two distance values, DistanceFromBottom and DistanceFromBottomSide,
        /// where the top group has only DistanceFromTopSide.
        /// </summary>
        private double    _distanceFromBottomSide;
        private int       _diameterBottomRebarSelectedIndex  = 5;
        private int       _bottomRebarNumbersSelectedIndex   = 1;

        /// <summary>
        /// Setters raise PropertyChanged even when the new value equals the old one, and no value
        /// is range-checked.
        /// </summary>
        public bool      IsAddTopRebar
        {
            get => _isAddTopRebar;
            set
            {
                _isAddTopRebar = value;
                OnPropertyChanged();
            }
        }

        public double    DistanceFromTopSide
        {
            get => _distanceFromTopSide;
            set
            {
                _distanceFromTopSide = value;
                OnPropertyChanged();
            }
        }

        public int       AddTopRebarLayerSelectedIndex
        {
            get => _addTopRebarLayerSelectedIndex;
            set
            {
                _addTopRebarLayerSelectedIndex = value;
                OnPropertyChanged();
            }
        }

        public int       DiameterTopRebarSelectedIndex
        {
            get => _diameterTopRebarSelectedIndex;
            set
            {
                _diameterTopRebarSelectedIndex = value;
                OnPropertyChanged();
            }
        }

        public int       TopRebarNumbersSelectedIndex
        {
            get => _topRebarNumbersSelectedIndex;
            set
            {
                _topRebarNumbersSelectedIndex = value;
                OnPropertyChanged();
            }
        }

        public bool      IsAddBottomRebar
        {
            get => _isAddBottomRebar;
            set
            {
                _isAddBottomRebar = value;
                OnPropertyChanged();
            }
        }

        public double    DistanceFromBottom
        {
            get => _distanceFromBottom;
            set
            {
                _distanceFromBottom = value;
                OnPropertyChanged();
            }
        }

        public double    DistanceFromBottomSide
        {
            get => _distanceFromBottomSide;
            set
            {
                _distanceFromBottomSide = value;
                OnPropertyChanged();
            }
        }

        public int       DiameterBottomRebarSelectedIndex
        {
            get => _diameterBottomRebarSelectedIndex;
            set
            {
                _diameterBottomRebarSelectedIndex = value;
                OnPropertyChanged();
            }
        }

        public int       BottomRebarNumbersSelectedIndex
        {
            get => _bottomRebarNumbersSelectedIndex;
            set
            {
                _bottomRebarNumbersSelectedIndex = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These list properties are plain auto-properties, so replacing either list raises no
        /// change notification.
        /// </summary>
        public List<RebarDiameterModel> Diameters { get; set; }
        public List<RebarNumbersModel> RebarNumbers { get; set; }
    }
}

/*
 * Holds one stirrup definition as bindable state: every setter stores the new value and then calls
 * the base class's OnPropertyChanged with its own property name, so bound views can refresh.
 * Setters don't compare old and new values or validate them. The two list properties keep the
 * caller's list reference rather than a copy, so later edits to that list raise no notification.
 */
using System.Collections.Generic;
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.ColumnRebar.Model
{
    public class SupportStirrupModel : BaseViewModel
    {
        private string tStirrupType;
        private List<string> tBars;
        private string tSectionKey;
        private List<int> tIndex;
        /// <summary>
        /// Starts at 100 so a fresh instance has a nonzero spacing before any value is assigned.
        /// </summary>
        private double tSpacing = 100;
        private int tDiameterSelectedIndex;

        public string StirrupType
        {
            get { return tStirrupType; }
            set
            {
                tStirrupType = value;
                OnPropertyChanged(nameof(StirrupType));
            }
        }
        public List<string> Bars
        {
            get { return tBars; }
            set
            {
                tBars = value;
                OnPropertyChanged(nameof(Bars));
            }
        }
        public string SectionKey
        {
            get { return tSectionKey; }
            set
            {
                tSectionKey = value;
                OnPropertyChanged(nameof(SectionKey));
            }
        }
        public List<int> Index
        {
            get { return tIndex; }
            set
            {
                tIndex = value;
                OnPropertyChanged(nameof(Index));
            }
        }
        public double Spacing
        {
            get { return tSpacing; }
            set
            {
                tSpacing = value;
                OnPropertyChanged(nameof(Spacing));
            }
        }
        public int DiameterSelectedIndex
        {
            get { return tDiameterSelectedIndex; }
            set
            {
                tDiameterSelectedIndex = value;
                OnPropertyChanged(nameof(DiameterSelectedIndex));
            }
        }
    }
}

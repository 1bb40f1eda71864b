using Autodesk.Revit.DB;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TaldaTix.Tools
{
    /// <summary>
    /// What the line to column and line to slab windows share: the levels, the base offset, the tolerance
    /// of the line loops and the create button that closes the window.
    /// </summary>
    public abstract class LineToViewModelBase<TWindow> : BaseViewModel where TWindow : Window
    {
        public ICommand CreateCommand { get; set; }
        public List<Level> Levels { get; set; }

        protected LineToViewModelBase(Document doc)
        {
            CreateCommand = new RelayCommand<TWindow>(Create);
            Levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(x => x.Elevation).ToList();
        }

        private double offsetFromBase;
        public double OffsetFromBase
        {
            get { return offsetFromBase; }
            set
            {
                offsetFromBase = value;
                OnPropertyChanged();
            }
        }

        private double tolerance = 10;
        public double Tolerance
        {
            get { return tolerance; }
            set
            {
                tolerance = value;
                OnPropertyChanged();
            }
        }

        void Create(TWindow window)
        {
            window.DialogResult = true;
            window.Close();
        }
    }
}

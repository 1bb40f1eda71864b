using Autodesk.Revit.DB;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace TaldaTix.Tools.LineToColumn
{
    public class LineToColumnViewModel : BaseViewModel
    {
        public ICommand CreateCommand { get; set; }
        public List<FamilySymbol> ColumnTypes { get; set; }
        public List<Level> Levels { get; set; }

        public LineToColumnViewModel(Document doc)
        {
            CreateCommand = new RelayCommand<frmLineToColumn>(Create);
            ColumnTypes = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_StructuralColumns)
                .Cast<FamilySymbol>().OrderBy(x => x.FamilyName).ThenBy(x => x.Name).ToList();
            Levels = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(x => x.Elevation).ToList();
            SelectedColumnType = ColumnTypes.FirstOrDefault();
            BaseLevel = Levels.FirstOrDefault();
            TopLevel = Levels.Skip(1).FirstOrDefault() ?? BaseLevel;
        }

        private FamilySymbol selectedColumnType;
        public FamilySymbol SelectedColumnType
        {
            get { return selectedColumnType; }
            set
            {
                selectedColumnType = value;
                OnPropertyChanged();
            }
        }

        private string widthParameter = "b";
        public string WidthParameter
        {
            get { return widthParameter; }
            set
            {
                widthParameter = value;
                OnPropertyChanged();
            }
        }

        private string heightParameter = "h";
        public string HeightParameter
        {
            get { return heightParameter; }
            set
            {
                heightParameter = value;
                OnPropertyChanged();
            }
        }

        private Level baseLevel;
        public Level BaseLevel
        {
            get { return baseLevel; }
            set
            {
                baseLevel = value;
                OnPropertyChanged();
            }
        }

        private Level topLevel;
        public Level TopLevel
        {
            get { return topLevel; }
            set
            {
                topLevel = value;
                OnPropertyChanged();
            }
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

        private double offsetFromTop;
        public double OffsetFromTop
        {
            get { return offsetFromTop; }
            set
            {
                offsetFromTop = value;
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

        void Create(frmLineToColumn window)
        {
            window.DialogResult = true;
            window.Close();
        }
    }
}

/*
 * Feeds the line to column dialog. It lists the project's structural column types, preselects a
 * type and two levels, and holds the parameter names and top offset that CreateColumns reads after
 * the dialog closes.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace TaldaTix.Tools.LineToColumn
{
    public class LineToColumnViewModel : LineToViewModelBase<frmLineToColumn>
    {
        public List<FamilySymbol> ColumnTypes { get; set; }

        public LineToColumnViewModel(Document doc) : base(doc)
        {
            // Sorted by family name, then by type name, so the default is the first type of the
            // alphabetically first family. It is null when the project has no column types.
            ColumnTypes = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).OfCategory(BuiltInCategory.OST_StructuralColumns)
                .Cast<FamilySymbol>().OrderBy(x => x.FamilyName).ThenBy(x => x.Name).ToList();
            SelectedColumnType = ColumnTypes.FirstOrDefault();
            BaseLevel = Levels.FirstOrDefault();
            // Levels come sorted by elevation, so the base is the lowest level and the top is the
            // next one up. With a single level both are the same, and with none both stay null and
            // Execute cancels.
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

        /// <summary>
        /// These names are matched by LookupParameter on the column types, and a chosen type
        /// without either one is refused.
        /// </summary>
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

        /// <summary>
        /// In mm, converted to feet when set on each column.
        /// </summary>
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
    }
}

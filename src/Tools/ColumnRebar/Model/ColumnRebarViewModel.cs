/*
 * Backs the column rebar window. It builds default main bar, stirrup and visibility settings, then
 * replaces them with the ones saved by the last Create, and it writes them back when Create runs.
 * All bar diameters are chosen by index into one shared Diameters list, and DiameterMm maps an
 * index to millimetres. SetSections must supply the selection's sections before CanvasSection or
 * the canvases use them. The canvas section insets the rectangular bars by cover, stirrup and half
 * the largest main bar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows.Input;
using TaldaTix.Extensions;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.FramingRebar.ViewModel;

namespace TaldaTix.Tools.ColumnRebar.Model
{
    /// <summary>
    /// What the column rebar window edits: the sections found in the selection, the main bars, the stirrups
    /// with the support ties picked per section, and the visibility of the new bars.
    /// </summary>
    public class ColumnRebarViewModel : BaseViewModel
    {
        /// <summary>
        /// Key for SaveSettingJsonPath. Loading in the constructor and saving in CreateExecuted use
        /// the same file, so both must keep this name.
        /// </summary>
        private const string SettingName = "ColumnRebarSetting";

        private ICommand createCommand;

        public ICommand CreateCommand
        {
            get { return createCommand; }
            set { createCommand = value; }
        }

        private MainRebarViewModel mainRebarViewModel;

        public MainRebarViewModel MainRebarViewModel
        {
            get { return mainRebarViewModel; }
            set { mainRebarViewModel = value; OnPropertyChanged("MainRebarViewModel"); }
        }

        private StirrupRebarViewModel stirrupRebarViewModel;

        public StirrupRebarViewModel StirrupRebarViewModel
        {
            get { return stirrupRebarViewModel; }
            set { stirrupRebarViewModel = value; OnPropertyChanged("StirrupRebarViewModel"); }
        }

        private VisibilityViewSettingsModel visibilityViewSettingsModel;

        public VisibilityViewSettingsModel VisibilityViewSettingsModel
        {
            get { return visibilityViewSettingsModel; }
            set { visibilityViewSettingsModel = value; OnPropertyChanged("VisibilityViewSettingsModel"); }
        }

        private FramingRebar.DrawCanvas.DrawCanvasGenerator drawCanvasGenerator;

        /// <summary>Draws the stirrup sketches; made when a view first asks for it.</summary>
        public FramingRebar.DrawCanvas.DrawCanvasGenerator DrawCanvasGenerator
        {
            // Created once on first read through ??= and reused afterwards.
            get { return drawCanvasGenerator ??= new FramingRebar.DrawCanvas.DrawCanvasGenerator("RebarSideBarWithHook", "RebarSideBarLDirection"); }
        }

        /// <summary>
        /// Indices 0 to 16 map to 4 through 40 mm. Index 7 is Ø16 and index 9 is Ø20. Saved
        /// settings keep indices, not sizes, so inserting or reordering entries changes what saved
        /// files mean.
        /// </summary>
        public List<RebarDiameterModel> Diameters = new List<RebarDiameterModel>
        {
            new RebarDiameterModel("Ø4",4),
            new RebarDiameterModel("Ø5",5),
            new RebarDiameterModel("Ø6",6),
            new RebarDiameterModel("Ø8",8),
            new RebarDiameterModel("Ø10",10),
            new RebarDiameterModel("Ø12",12),
            new RebarDiameterModel("Ø14",14),
            new RebarDiameterModel("Ø16",16),
            new RebarDiameterModel("Ø18",18),
            new RebarDiameterModel("Ø20",20),
            new RebarDiameterModel("Ø22",22),
            new RebarDiameterModel("Ø25",25),
            new RebarDiameterModel("Ø28",28),
            new RebarDiameterModel("Ø30",30),
            new RebarDiameterModel("Ø32",32),
            new RebarDiameterModel("Ø36",36),
            new RebarDiameterModel("Ø40",40)
        };

        /// <summary>
        /// Defaults are built first, so a missing or unreadable settings file leaves a working
        /// model.
        /// </summary>
        public ColumnRebarViewModel()
        {
            MainRebarViewModel = new MainRebarViewModel(Diameters);
            StirrupRebarViewModel = new StirrupRebarViewModel(Diameters);
            VisibilityViewSettingsModel = new VisibilityViewSettingsModel();
            CreateCommand = new RelayCommand<object>(CreateExecuted);

            // the settings of the last run
            if (System.IO.File.Exists(SettingName.SaveSettingJsonPath()))
            {
                try
                {
                    // Only JsonException is caught. A read error from the file system passes to
                    // the caller.
                    ColumnRebarSaveModel loadSettingData = JsonSerializer.Deserialize<ColumnRebarSaveModel>(System.IO.File.ReadAllText(SettingName.SaveSettingJsonPath()));
                    if (loadSettingData.IsNotNull())
                    {
                        // Each part the file lacks keeps its default, so an older or partial file
                        // still loads.
                        MainRebarViewModel = loadSettingData.MainRebarViewModel ?? MainRebarViewModel;
                        StirrupRebarViewModel = loadSettingData.StirrupRebarViewModel ?? StirrupRebarViewModel;
                        VisibilityViewSettingsModel = loadSettingData.VisibilityViewSettingsModel ?? VisibilityViewSettingsModel;
                        // The loaded sub-models are pointed back at this instance's list, so their
                        // indices and DiameterMm refer to the same sizes.
                        MainRebarViewModel.Diameters = Diameters;
                        StirrupRebarViewModel.Diameters = Diameters;
                    }
                }
                catch (JsonException) { }
            }
        }

        /// <summary>
        /// The Create button: keeps the settings and closes the window with a true result.
        /// </summary>
        public void CreateExecuted(object form)
        {
            // Saves only the settings of the three models. Sections and the selected section are
            // left out.
            ColumnRebarSaveModel saveModel = new ColumnRebarSaveModel
            {
                MainRebarViewModel = MainRebarViewModel,
                StirrupRebarViewModel = StirrupRebarViewModel,
                VisibilityViewSettingsModel = VisibilityViewSettingsModel,
            };
            // Overwrites the file each time and runs before the window closes. If the write
            // throws, the window stays open.
            System.IO.File.WriteAllText(SettingName.SaveSettingJsonPath(), JsonSerializer.Serialize(saveModel));

            // The command parameter is the window. With any other argument the settings are still
            // saved, but nothing closes.
            if (form is System.Windows.Window window)
            {
                window.DialogResult = true;
                window.Close();
            }
        }

        /// <summary>The sections found in the selection, one per size and shape.</summary>
        public List<ColumnSectionChoice> Sections { get; private set; } = new List<ColumnSectionChoice>();

        private ColumnSectionChoice selectedSection;

        /// <summary>The section the canvases show (the first one until another is chosen).</summary>
        public ColumnSectionChoice SelectedSection
        {
            // Falls back to the first section while none is chosen, and gives null when there are
            // no sections.
            get { return selectedSection ?? Sections.FirstOrDefault(); }
            set { selectedSection = value; OnPropertyChanged("SelectedSection"); }
        }

        public void SetSections(List<ColumnSectionChoice> sections)
        {
            // Null becomes an empty list. The selection is reset to the first new section, which
            // raises its own change, then Sections is announced.
            Sections = sections ?? new List<ColumnSectionChoice>();
            SelectedSection = Sections.FirstOrDefault();
            OnPropertyChanged("Sections");
        }

        /// <summary>
        /// False when there are no sections.
        /// </summary>
        public bool HasShape(ColumnShape shape)
        {
            return Sections.Any(a => a.Shape == shape);
        }

        /// <summary>The perimeter grid of the rectangular columns.</summary>
        public ColumnSectionLayout SectionLayout()
        {
            // The two face bar counts come straight from the selected indices, because index n of
            // RebarNumbers is n bars.
            return new ColumnSectionLayout(MainRebarViewModel.UxNumberOfRebarSelectedIndex, MainRebarViewModel.UyNumberOfRebarSelectedIndex);
        }

        /// <summary>The selected section as the canvases draw it; round and polygon sections describe themselves.</summary>
        public ColumnCanvasSection CanvasSection()
        {
            // Throws when there are no sections, so the canvases need SetSections first.
            ColumnSectionChoice section = SelectedSection ?? throw new InvalidOperationException();
            if (section.Describe != null)
            {
                // a described section brings its outline and bars; its frame is the choice's size
                ColumnCanvasSection described = section.Describe();
                // A width of zero or less means the description gave no frame, so the size, cover
                // and stirrup come from the choice and the model. A null description is returned
                // as it is.
                if (described != null && described.WidthMm <= 0)
                {
                    described.WidthMm = section.SizeXMm;
                    described.HeightMm = section.SizeYMm;
                    described.CoverMm = section.CoverMm;
                    described.StirrupDiameterMm = StirrupDiameterMm();
                }
                return described;
            }
            MainRebarViewModel main = MainRebarViewModel;
            // Distance from the outer face to the bar centres. For example, cover 30 plus stirrup
            // 10 plus half of 20 gives 50 mm.
            double inset = section.CoverMm + StirrupDiameterMm() + MaxMainDiameterMm(ColumnShape.Rectangle) / 2d;
            return new ColumnCanvasSection
            {
                WidthMm = section.SizeXMm,
                HeightMm = section.SizeYMm,
                CoverMm = section.CoverMm,
                StirrupDiameterMm = StirrupDiameterMm(),
                Bars = SectionLayout().Bars(section.SizeXMm, section.SizeYMm, inset,
                    DiameterMm(main.MainDiameterSelectedIndex), DiameterMm(main.UyDiameterSelectedIndex), DiameterMm(main.UxDiameterSelectedIndex))
            };
        }

        /// <summary>The support ties picked on the section (rectangles share theirs, see <see cref="ColumnSectionChoice.TieKey"/>).</summary>
        public List<SupportStirrupModel> SupportStirrupsOf(ColumnSectionChoice section)
        {
            // A null section gives a null key, which matches only ties whose SectionKey is also
            // null.
            string key = section?.TieKey;
            return StirrupRebarViewModel.ListSupportStirrup.Where(a => a.SectionKey == key).ToList();
        }

        public int DiameterMm(int selectedIndex)
        {
            // The index is clamped to the list, so -1 gives Ø4 and 20 gives Ø40 instead of
            // throwing.
            return Diameters[Math.Max(0, Math.Min(Diameters.Count - 1, selectedIndex))].Value();
        }

        /// <summary>The largest main bar of the shape, which the stirrups wrap.</summary>
        public int MaxMainDiameterMm(ColumnShape shape)
        {
            MainRebarViewModel main = MainRebarViewModel;
            switch (shape)
            {
                case ColumnShape.Circle:
                    return DiameterMm(main.RoundDiameterSelectedIndex);
                case ColumnShape.Polygon:
                    return Math.Max(DiameterMm(main.PolygonCornerDiameterSelectedIndex), DiameterMm(main.PolygonSideDiameterSelectedIndex));
                default:
                    // Rectangles take the largest of the corner, Ux and Uy bars. The defaults 9, 7
                    // and 7 give 20 mm.
                    return new[] { main.MainDiameterSelectedIndex, main.UxDiameterSelectedIndex, main.UyDiameterSelectedIndex }.Max(DiameterMm);
            }
        }

        public double PolygonMaxSpacingMm()
        {
            // Spacing is held at 20 mm or more, so 0 gives 20 and 150 stays 150.
            return Math.Max(20d, MainRebarViewModel.PolygonMaxSpacing);
        }

        public int StirrupDiameterMm()
        {
            // The thicker of the two stirrup types is used for insets and drawing. Indices 3 and 4
            // give 10 mm.
            return Math.Max(DiameterMm(StirrupRebarViewModel.DiameterType1SelectedIndex),
                            DiameterMm(StirrupRebarViewModel.DiameterType2SelectedIndex));
        }
    }
}

/*
 * Holds the settings behind a framing rebar dialog: one sub-view-model each for stirrup, main,
 * additional, side (support) and flange bars, plus visibility settings, all built on one shared
 * Diameters list. The constructor creates defaults and then replaces them with whatever a saved
 * JSON settings file deserializes to. CreateExecuted writes the current state back to the same
 * path and closes the form. The remaining methods turn selected combo indices into counts and
 * diameters and pass them to BeamSectionLayout to place bars on a canvas section. Every layout
 * call is given the larger of the two stirrup diameters.
 */
using TaldaTix.Extensions;
using TaldaTix.Models.MVVM;
using TaldaTix.Tools.FramingRebar.Model;
using TaldaTix.Tools.FramingRebar.View;
using TaldaTix.Tools.RebarCanvas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TaldaTix.Tools.FramingRebar.ViewModel
{
    public class FramingRebarViewModel : BaseViewModel
    {
        private ICommand createCommand;

        public ICommand CreateCommand
        {
            get { return createCommand; }
            set { createCommand = value; }
        }

        private StirrupRebarViewModel stirrupRebarViewModel;

        public StirrupRebarViewModel StirrupRebarViewModel
        {
            get { return stirrupRebarViewModel; }
            set { stirrupRebarViewModel = value; OnPropertyChanged("StirrupRebarViewModel"); }
        }

        private MainRebarViewModel mainRebarViewModel;

        public MainRebarViewModel MainRebarViewModel
        {
            get { return mainRebarViewModel; }
            set { mainRebarViewModel = value; OnPropertyChanged("MainRebarViewModel"); }
        }

        private AddRebarViewModel addRebarViewModel;

        public AddRebarViewModel AddRebarViewModel
        {
            get { return addRebarViewModel; }
            set { addRebarViewModel = value; OnPropertyChanged("AddRebarViewModel"); }
        }

        private SupportRebarViewModel supportRebarViewModel;

        public SupportRebarViewModel SupportRebarViewModel
        {
            get { return supportRebarViewModel; }
            set { supportRebarViewModel = value; OnPropertyChanged("SupportRebarViewModel"); }
        }

        private FlangeRebarViewModel flangeRebarViewModel;

        public FlangeRebarViewModel FlangeRebarViewModel
        {
            get { return flangeRebarViewModel; }
            set { flangeRebarViewModel = value; OnPropertyChanged("FlangeRebarViewModel"); }
        }

        private VisibilityViewSettingsModel visibilityViewSettingsModel;

        public VisibilityViewSettingsModel VisibilityViewSettingsModel
        {
            get { return visibilityViewSettingsModel; }
            set { visibilityViewSettingsModel = value; OnPropertyChanged("VisibilityViewSettingsModel"); }
        }

        private DrawCanvas.DrawCanvasGenerator drawCanvasGenerator;

        public DrawCanvas.DrawCanvasGenerator DrawCanvasGenerator
        {
            get { return drawCanvasGenerator; }
            set { drawCanvasGenerator = value; }
        }

        /// <summary>
        /// The sub-view-models receive this same list instance. SelectedIndex values are positions
        /// in it, so reordering or inserting entries changes which diameter a saved index resolves
        /// to. It has 17 entries, so the last valid index is 16.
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

        public FramingRebarViewModel()
        {
            // Defaults are built first so that every property is set even when no settings file
            // exists or the file cannot be read.
            StirrupRebarViewModel = new StirrupRebarViewModel(Diameters);
            MainRebarViewModel = new MainRebarViewModel(Diameters);
            AddRebarViewModel = new AddRebarViewModel(Diameters);
            SupportRebarViewModel = new SupportRebarViewModel(Diameters);
            FlangeRebarViewModel = new FlangeRebarViewModel(Diameters);
            VisibilityViewSettingsModel = new VisibilityViewSettingsModel();
            DrawCanvasGenerator = new DrawCanvas.DrawCanvasGenerator("RebarSideBarWithHook", "RebarSideBarLDirection");
            CreateCommand = new RelayCommand<frmFramingRebarMain>(CreateExecuted);

            //--이전 설정 가져오기
            if (System.IO.File.Exists("FramingRebarSetting".SaveSettingJsonPath()))
            {
                // The same path is written by CreateExecuted, so the last confirmed dialog state
                // is restored on the next open.
                using (System.IO.StreamReader r = new System.IO.StreamReader("FramingRebarSetting".SaveSettingJsonPath()))
                {
                    string jsonData = r.ReadToEnd();

                    FramingRebarMainSaveModel loadSettingData = null;
                    try
                    {
                        // Malformed JSON is swallowed and leaves loadSettingData null, which keeps
                        // the defaults from above.
                        loadSettingData = JsonSerializer.Deserialize<FramingRebarMainSaveModel>(jsonData);
                    }
                    catch (JsonException) { }

                    // The other sub-view-models are replaced by exactly what the file holds.
                    // FlangeRebarViewModel is replaced only when the file contains one, so a
                    // settings file saved without flange data keeps the default flange model.
                    if (loadSettingData.IsNotNull())
                    {
                        StirrupRebarViewModel = loadSettingData.StirrupRebarViewModel;
                        MainRebarViewModel = loadSettingData.MainRebarViewModel;
                        AddRebarViewModel = loadSettingData.AddRebarViewModel;
                        SupportRebarViewModel = loadSettingData.SupportRebarViewModel;
                        if (loadSettingData.FlangeRebarViewModel != null)
                        {
                            FlangeRebarViewModel = loadSettingData.FlangeRebarViewModel;
                        }
                        VisibilityViewSettingsModel = loadSettingData.VisibilityViewSettingsModel;
                    }
                }
            }
        }

        /// <summary>
        /// OK 버튼 클릭 Command
        /// </summary>
        public void CreateExecuted(frmFramingRebarMain form)
        {
            //--설정 저장
            FramingRebarMainSaveModel saveModel = new FramingRebarMainSaveModel()
            {
                StirrupRebarViewModel = StirrupRebarViewModel,
                MainRebarViewModel = MainRebarViewModel,
                AddRebarViewModel = AddRebarViewModel,
                SupportRebarViewModel = SupportRebarViewModel,
                FlangeRebarViewModel = FlangeRebarViewModel,
                VisibilityViewSettingsModel = VisibilityViewSettingsModel,
            };
            // The sub-view-models are serialized as they are, so their public properties form the
            // settings file format that the constructor reads back.
            string jsonTxt = JsonSerializer.Serialize(saveModel);
            // This overwrites the file on every confirm. If the write throws, the lines below do
            // not run, and the form stays open without a DialogResult.
            System.IO.File.WriteAllText("FramingRebarSetting".SaveSettingJsonPath(), jsonTxt.ToString());

            //--창 반환값 true
            form.DialogResult = true;
            //--창 닫기
            form.Close();
        }

        /// <summary>
        /// Canvas에 그릴 보 단면 뷰들.
        /// </summary>
        public List<BeamCanvasSection> Sections { get; set; } = new List<BeamCanvasSection>();

        /// <summary>
        /// Holds an explicit selection only. The SectionView getter supplies the fallback.
        /// </summary>
        private BeamCanvasSection sectionView;

        /// <summary>
        /// Canvas에 표시할 단면(없으면 첫 번째).
        /// </summary>
        public BeamCanvasSection SectionView
        {
            // With no explicit selection and an empty Sections list, this returns null.
            get { return sectionView ?? Sections.FirstOrDefault(); }
            set { sectionView = value; OnPropertyChanged("SectionView"); }
        }

        public bool HasFlangedSections
        {
            // This is false when Sections is empty.
            get { return Sections.Any(a => a.IsFlanged); }
        }

        /// <summary>
        /// Clamps the index into range before the lookup, so it cannot go out of bounds. For
        /// example, -1 becomes 0 and yields the Ø4 entry's Value(), and 20 becomes 16 and yields
        /// the Ø40 entry's.
        /// </summary>
        public int DiameterMm(int selectedIndex)
        {
            return Diameters[Math.Max(0, Math.Min(Diameters.Count - 1, selectedIndex))].Value();
        }

        public int StirrupDiameterMm()
        {
            // The two stirrup types may differ. The larger one is used, for example Ø8 and Ø10
            // give 10, and it is the value every layout method below receives as sd.
            return Math.Max(DiameterMm(StirrupRebarViewModel.DiameterType1SelectedIndex),
                            DiameterMm(StirrupRebarViewModel.DiameterType2SelectedIndex));
        }

        /// <summary>
        /// Canvas용 주근(상·하 단면 열). top=true → 상단 열, false → 하단 열.
        /// </summary>
        public List<SectionBar> MainBars(BeamCanvasSection section, bool top)
        {
            var main = MainRebarViewModel;
            // sd is computed once and reused for every row, so all rows in one call share the same
            // stirrup offset.
            double sd = (double)StirrupDiameterMm();
            (int numIdx, int dIdx)[] rows = top
                ? new[] { (main.TopRebarNumbersLayer1SelectedIndex, main.DiameterTopRebarLayer1SelectedIndex),
                          (main.TopRebarNumbersLayer2SelectedIndex, main.DiameterTopRebarLayer2SelectedIndex) }
                : new[] { (main.BottomRebarNumbersLayer1SelectedIndex, main.DiameterBottomRebarLayer1SelectedIndex),
                          (main.BottomRebarNumbersLayer2SelectedIndex, main.DiameterBottomRebarLayer2SelectedIndex) };
            // A layer-count index of exactly 1 means two layers. Any other index means one, and
            // then only rows[0] is read.
            int layerCount = (top ? main.NumberOfLayersTopRebarSelectedIndex : main.NumberOfLayersBottomRebarSelectedIndex) == 1 ? 2 : 1;

            var bars = new List<SectionBar>();
            for (int i = 0; i < layerCount; i++)
            {
                // The count index is clamped the same way as DiameterMm, against RebarNumbers. The
                // resolved entry's Value() is the number of bars in the row.
                int count = main.RebarNumbers[Math.Max(0, Math.Min(main.RebarNumbers.Count - 1, rows[i].numIdx))].Value();
                double dia = DiameterMm(rows[i].dIdx);
                // The layer number i is passed so that the second layer gets its own Y from
                // TopRowY or BottomRowY instead of overlapping the first.
                double innerY = top
                    ? BeamSectionLayout.TopRowY(section, sd, dia, i)
                    : BeamSectionLayout.BottomRowY(section, sd, dia, i);
                // Main bars use an offset of 0.0, unlike AddBars, which passes the user's distance
                // from the side.
                bars.AddRange(BeamSectionLayout.WebRow(section, sd, count, dia, innerY, 0.0));
            }
            return bars;
        }

        /// <summary>
        /// Canvas용 추가근(상·하 열). top=true → 상단 열, false → 하단 열.
        /// </summary>
        public List<SectionBar> AddBars(BeamCanvasSection section, bool top)
        {
            var add = AddRebarViewModel;
            double sd = (double)StirrupDiameterMm();
            // Top and bottom each have their own count and diameter index. Both indices are
            // clamped before use.
            int count = add.RebarNumbers[Math.Max(0, Math.Min(add.RebarNumbers.Count - 1, top ? add.TopRebarNumbersSelectedIndex : add.BottomRebarNumbersSelectedIndex))].Value();
            double dia = DiameterMm(top ? add.DiameterTopRebarSelectedIndex : add.DiameterBottomRebarSelectedIndex);
            // Only the top row can move to the second layer, and only when the layer index is
            // exactly 1. The bottom row always uses layer 0.
            int layerIdx = top ? (add.AddTopRebarLayerSelectedIndex == 1 ? 1 : 0) : 0;
            double innerY = top
                ? BeamSectionLayout.TopRowY(section, sd, dia, layerIdx)
                : BeamSectionLayout.BottomRowY(section, sd, dia, 0);
            // This offset is passed to WebRow where MainBars passes 0.0.
            double offset = top ? add.DistanceFromTopSide : add.DistanceFromBottomSide;
            return BeamSectionLayout.WebRow(section, sd, count, dia, innerY, offset);
        }

        /// <summary>
        /// Canvas용 측면근 + (IsStirrupRebar일 때) 이웃한 측면근 쌍을 잇는 선.
        /// </summary>
        public (List<SectionBar> bars, List<(Point a, Point b)> hooks) SideBars(BeamCanvasSection section)
        {
            var sup = SupportRebarViewModel;
            double sd = (double)StirrupDiameterMm();
            // SideBarsPerFace and the clamped side-bar diameter decide how many bars
            // BeamSectionLayout.SideBars places and where.
            var bars = BeamSectionLayout.SideBars(section, sd, DiameterMm(sup.DiameterSideRebarSelectedIndex), sup.SideBarsPerFace);

            var hooks = new List<(Point a, Point b)>();
            if (sup.IsStirrupRebar)
            {
                // Pairs the bars in list order as (0,1), (2,3) and so on. With an odd count the
                // last bar gets no link, so 5 bars give 2 lines. Which bars end up paired depends
                // on the order SideBars returns them in.
                for (int i = 0; i + 1 < bars.Count; i += 2)
                {
                    hooks.Add((new Point(bars[i].X, bars[i].Y), new Point(bars[i + 1].X, bars[i + 1].Y)));
                }
            }
            return (bars, hooks);
        }

        /// <summary>
        /// Canvas용 플랜지 철근·타이 배치.
        /// </summary>
        public BeamSectionLayout.FlangeLayout FlangeLayout(BeamCanvasSection section)
        {
            // When IsFlangeBars is false, a count of 0 is passed instead of BarsPerOutstand. The
            // tie diameter is still resolved, and IsFlangeTies decides whether it is used.
            return BeamSectionLayout.Flanges(section,
                FlangeRebarViewModel.IsFlangeBars ? FlangeRebarViewModel.BarsPerOutstand : 0,
                DiameterMm(FlangeRebarViewModel.DiameterBarSelectedIndex),
                DiameterMm(FlangeRebarViewModel.DiameterTieSelectedIndex),
                FlangeRebarViewModel.IsFlangeTies);
        }
    }
}

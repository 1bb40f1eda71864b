/*
 * Sets up a Revit window for floor plaster, loading rooms, floor types and levels from the model
 * into the view model and showing the plaster candidates in a 3D preview. The view model's handler
 * gets the document and the view model, and an ExternalEvent wraps that handler; the event is
 * disposed when the window closes. When the view model says a preview is ready, a new scene is
 * built from its candidates. Left-out changes and hover repaint that scene, and clicks on a picked
 * item toggle the candidate with that key. Loading runs once, in the constructor, after the view
 * model is bound.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Models;
using TaldaTix.Tools.PlasterPreview;
using TaldaTix.Tools.RebarPreview;

namespace TaldaTix.Tools.FloorPlaster
{
    /// <summary>
    /// Vindu for gulvpuss: velg rom, etasje og gulvtype, og forhåndsvis plasterdekkene i 3D.
    /// </summary>
    public partial class frmFloorPlasterNew : BsWindow
    {
        private FloorPlasterViewModelNew _viewModel;
        private Document _document;
        /// <summary>
        /// Null until the first PreviewReady, so the repaint handlers use null checks and do
        /// nothing before then.
        /// </summary>
        private PlasterPreviewScene _scene;
        /// <summary>
        /// Key of the candidate under the pointer, or null when none; it is passed to Paint so the
        /// hovered item is drawn differently.
        /// </summary>
        private string _hovered;

        public frmFloorPlasterNew(Document document)
        {
            InitializeComponent();

            _document = document;
            _viewModel = new FloorPlasterViewModelNew();
            _viewModel.Document = _document;

            _viewModel.Handler = new FloorPlasterHandler();
            _viewModel.Handler.Attach(_document, _viewModel);
            _viewModel.ExternalEvent = ExternalEvent.Create(_viewModel.Handler);

            DataContext = _viewModel;

            // Reactive preview
            Preview3D.SetLegend(new[]
            {
                (PlasterPreviewScene.KeptColor, _viewModel.LegendKeptText),
                (System.Windows.Media.Color.FromRgb(196, 202, 204), _viewModel.LegendLeftOutText),
                (System.Windows.Media.Color.FromRgb(150, 150, 150), _viewModel.LegendRoomWallsText)
            });
            _viewModel.PreviewReady += OnPreviewReady;
            _viewModel.LeftOutChanged += OnLeftOutChanged;
            // Pickable items are candidate keys given as strings; anything that is not a string
            // arrives as null.
            Preview3D.ItemClicked += item => _viewModel.ToggleCandidate(item as string);
            Preview3D.ItemHovered += OnItemHovered;

            LoadData(document);
        }

        private void LoadData(Document document)
        {
            // LoadLevels reads AllRooms, so it has to run after LoadRooms; an exception in any
            // step skips the steps after it and shows one message instead.
            try
            {
                LoadRooms(document);
                LoadFloorTypes(document);
                LoadLevels(document);
            }
            catch (Exception ex)
            {
                _viewModel.MessageQueue?.Enqueue("Feil ved innlasting: " + ex.Message);
            }
        }

        private void LoadRooms(Document document)
        {
            // Only rooms with a positive area are collected.
            var rooms = new FilteredElementCollector(document)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .Cast<Room>()
                .Where(r => r.Area > 0)
                .ToList();

            foreach (var room in rooms)
            {
                // A failure while reading one room skips only that room; the count in the message
                // below still includes it because it comes from the collected list.
                try
                {
                    var roomItem = new RoomItemModel
                    {
                        RoomId = room.Id,
                        RoomNumber = room.Number ?? "",
                        RoomName = room.get_Parameter(BuiltInParameter.ROOM_NAME)?.AsString() ?? "",
                        LevelName = room.Level?.Name ?? "",
                        Department = room.get_Parameter(BuiltInParameter.ROOM_DEPARTMENT)?.AsString() ?? "",
                        Area = room.Area,
                        AreaText = room.get_Parameter(BuiltInParameter.ROOM_AREA)?.AsValueString() ?? "",
                        IsSelected = false
                    };

                    _viewModel.AddAvailableRoom(roomItem);
                }
                catch
                {
                    // Skip rooms that can't be loaded
                }
            }

            // Filtering runs once after all rooms are added rather than once per room.
            _viewModel.FilterAvailableRooms();

            if (rooms.Count == 0)
            {
                _viewModel.MessageQueue?.Enqueue("Ingen rom funnet i modellen.");
            }
            else
            {
                _viewModel.MessageQueue?.Enqueue($"Lastet {rooms.Count} rom.");
            }
        }

        private void LoadFloorTypes(Document document)
        {
            _viewModel.FloorTypes.Clear();
            // FloorType elements are kept only when their category is Floors, sorted by name so
            // the list order is stable.
            var floorTypes = new FilteredElementCollector(document)
                .OfClass(typeof(FloorType))
                .Cast<FloorType>()
                .Where(ft => ft.Category != null &&
                             ft.Category.Id.IntValue() == (int)BuiltInCategory.OST_Floors)
                .OrderBy(ft => ft.Name)
                .ToList();

            foreach (var floorType in floorTypes)
            {
                _viewModel.FloorTypes.Add(floorType.Name);
            }

            // The first type is preselected only when there is one; with no types the selection
            // index is left as it is.
            if (_viewModel.FloorTypes.Count > 0)
            {
                _viewModel.SelectedFloorTypeIndex = 0;
            }
        }

        private void LoadLevels(Document document)
        {
            _viewModel.Levels.Clear();

            // Add "Alle" option
            _viewModel.Levels.Add("Alle");

            // Add actual levels from rooms
            var roomLevels = _viewModel.AllRooms
                .Select(r => r.LevelName)
                .Where(l => !string.IsNullOrEmpty(l))
                .Distinct()
                .OrderBy(l => l)
                .ToList();

            foreach (var level in roomLevels)
            {
                _viewModel.Levels.Add(level);
            }

            _viewModel.SelectedLevelIndex = 0;
        }

        private void Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Disposed after the window closes, since the event was created for this window only.
            _viewModel.ExternalEvent?.Dispose();
        }

        private void OnPreviewReady(bool fitCamera)
        {
            // Replaces any earlier scene and clears the hover key; fitCamera tells the preview
            // whether to reframe the camera.
            _scene = new PlasterPreviewScene(_viewModel.Candidates.Cast<PlasterCandidate>().ToList(), _viewModel.Context);
            _hovered = null;
            _scene.Paint(_viewModel.LeftOut, _hovered);
            Preview3D.ShowScene(_scene.Group, _scene.Pickables, fitCamera);
        }

        private void OnLeftOutChanged()
        {
            // Repaints the current scene with the new left-out set, keeping the hover highlight.
            _scene?.Paint(_viewModel.LeftOut, _hovered);
        }

        private void OnItemHovered(object item)
        {
            _hovered = item as string;
            _scene?.Paint(_viewModel.LeftOut, _hovered);
            var candidate = _hovered == null ? null : _viewModel.Candidates.FirstOrDefault(k => k.Key == _hovered);
            // Built as label, then area, then the left-out legend text, each joined with " · ",
            // for example "Rom 101 · 12 m²" when shown; the tooltip is cleared when no candidate
            // matches the key.
            Preview3D.ToolTip = candidate == null ? null :
                candidate.Label + (string.IsNullOrEmpty(candidate.AreaText) ? "" : " · " + candidate.AreaText) +
                (_viewModel.LeftOut.Contains(candidate.Key) ? " · " + _viewModel.LegendLeftOutText : "");
        }
    }
}

/*
 * Hosts the modeless wall plaster window: the constructor wires a view model to the Revit document
 * and an external event, hooks the boundary preview to view model events, and then fills the
 * rooms, wall types and levels from the document. The view model raises PreviewReady to have the
 * preview scene rebuilt and LeftOutChanged to have it repainted, while clicks and hovers on
 * preview lines come back as candidate keys. The current scene and the hovered key are the state
 * these handlers share, and each repaint passes both together with the view model's left-out set.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TaldaTix.Controls;
using TaldaTix.Tools.PlasterPreview;
using TaldaTix.Tools.RebarPreview;
using System;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace TaldaTix.Tools.WallPlaster
{
    public partial class frmWallPlasterNew : BsWindow
    {
        private WallPlasterViewModelNew viewModel;

        private PlasterPreviewScene previewScene = null;

        private string hoverKey = null;

        public frmWallPlasterNew(Document doc)
        {
            try
            {
                viewModel = new WallPlasterViewModelNew();
                // The data context is set before InitializeComponent, so bindings find the view
                // model as soon as the XAML loads.
                this.DataContext = viewModel;

                InitializeComponent();

                // 初始化 Handler
                viewModel.Handler = new WallPlasterHandler();
                viewModel.Handler.Attach(doc, viewModel);

                // 初始化窗口数据
                viewModel.ExternalEvent = ExternalEvent.Create(viewModel.Handler);

                viewModel.Document = doc;

                // 边界抹灰预览图：区域图例 + 抹灰预览刷新 + 候选线段悬停/选中
                ConfigurePreview();

                // Runs after ConfigurePreview, so the preview handlers are already subscribed
                // while the lists are filled.
                LoadFromDocument(doc);
            }
            catch (Exception ex)
            {
                // The error is shown and then rethrown, so the caller gets the exception and never
                // receives a window.
                BsDialog.Error("加载界面出错：" + ex.Message, ex.ToString(), "错误");
                throw;
            }
        }

        /// <summary>
        /// 配置预览图:区域选择器图例、刷新命令以及候选线段的悬停/选中高亮事件
        /// </summary>
        private void ConfigurePreview()
        {
            previewPanel.SetLegend(new (Color color, string text)[]
            {
                (PlasterPreviewScene.KeptColor, viewModel.LegendKeptText),
                (Color.FromRgb(196, 202, 204), viewModel.LegendLeftOutText),
                (Color.FromRgb(150, 150, 150), viewModel.LegendRoomWallsText),
            });
            viewModel.PreviewReady += RefreshPreview;
            viewModel.LeftOutChanged += RepaintScene;
            previewPanel.ItemClicked += OnLineClicked;
            previewPanel.ItemHovered += OnLineHovered;
        }

        /// <summary>
        /// 按当前区域选择重建预览场景,并把高亮/置灰样式刷新到图元上
        /// </summary>
        private void RefreshPreview(bool interactive)
        {
            // A fresh scene is built from every candidate, and the hover key is reset because a
            // key from the old scene may not exist in the new one.
            previewScene = new PlasterPreviewScene(viewModel.Candidates.Cast<PlasterCandidate>().ToList(), viewModel.Context);
            hoverKey = null;
            previewScene.Paint(viewModel.LeftOut, hoverKey);
            previewPanel.ShowScene(previewScene.Group, previewScene.Pickables, interactive);
        }

        /// <summary>
        /// 仅刷新已有候选线段的置灰/颜色样式(勾选区域变化时调用),不重建模型
        /// </summary>
        private void RepaintScene()
        {
            // Does nothing until RefreshPreview has built a scene; after that the existing scene
            // is only restyled with the current left-out set and hover key, not rebuilt.
            previewScene?.Paint(viewModel.LeftOut, hoverKey);
        }

        /// <summary>
        /// 点击线段切换该段的置灰状态(与候选列表的复选框效果一致)
        /// </summary>
        private void OnLineClicked(object data)
        {
            // A non-string payload becomes null here and is passed on as null.
            viewModel.ToggleCandidate(data as string);
        }

        /// <summary>
        /// 鼠标悬停到线段时高亮该段,并显示长度/置灰悬浮提示
        /// </summary>
        private void OnLineHovered(object data)
        {
            // A null or non-string payload clears the hover key, which removes the highlight and
            // sets the tooltip to null below.
            hoverKey = data as string;
            previewScene?.Paint(viewModel.LeftOut, hoverKey);

            var candidate = hoverKey == null
                ? null
                : viewModel.Candidates.FirstOrDefault(c => c.Key == hoverKey);
            // A candidate labelled A of 1234.6 mm gives "A 1235mm", with the left-out legend text
            // appended when its key is in LeftOut; if keys repeat, the first match is used.
            previewPanel.ToolTip = candidate == null
                ? null
                : $"{candidate.Label} {candidate.LengthMm:0}mm" + (viewModel.LeftOut.Contains(candidate.Key)
                    ? " " + viewModel.LegendLeftOutText
                    : "");
        }

        /// <summary>
        /// 从文档加载房间、墙体类型和标高
        /// </summary>
        private void LoadFromDocument(Document doc)
        {
            try
            {
                // Rooms load first because LoadLevels builds its names from viewModel.AllRooms; if
                // any step throws, the later ones are skipped and one message is queued.
                LoadRoomsFromDocument(doc);
                LoadWallTypes(doc);
                LoadLevels(doc);
            }
            catch (Exception ex)
            {
                viewModel.MessageQueue?.Enqueue("加载房间失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 从文档加载房间数据
        /// </summary>
        private void LoadRoomsFromDocument(Document doc)
        {
            // 获取所有房间
            var roomCollector = new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .Cast<Room>()
                .Where(r => r.Area > 0)  // 只取有面积的房间
                .ToList();

            // Only rooms with a positive area are kept, so unplaced or unenclosed rooms never
            // reach the list. A room whose data cannot be read is skipped silently, while the
            // count message below still includes it because it uses the filtered list's count.
            foreach (var room in roomCollector)
            {
                try
                {
                    var roomData = new RoomItemModel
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

                    viewModel.AddAvailableRoom(roomData);
                }
                catch
                {
                    // 忽略获取单个房间信息失败的情况
                }
            }

            // 刷新可用房间列表（应用搜索过滤）
            viewModel.FilterAvailableRooms();

            // 显示提示
            if (roomCollector.Count == 0)
            {
                viewModel.MessageQueue?.Enqueue("当前项目中没有找到任何房间");
            }
            else
            {
                viewModel.MessageQueue?.Enqueue($"已加载 {roomCollector.Count} 个房间");
            }
        }

        /// <summary>
        /// 加载墙体类型
        /// </summary>
        private void LoadWallTypes(Document doc)
        {
            viewModel.WallTypes.Clear();

            var wallTypes = new FilteredElementCollector(doc)
                .OfClass(typeof(WallType))
                .Cast<WallType>()
                .OrderBy(wt => wt.FamilyName)
                .ThenBy(wt => wt.Name);

            foreach (var wallType in wallTypes.ToList())
            {
                // Entries are display strings of the form "Family : Type", sorted by family name
                // and then by type name.
                viewModel.WallTypes.Add($"{wallType.FamilyName} : {wallType.Name}");
            }
            if (viewModel.WallTypes.Count > 0)
            {
                // With no wall types, the index is left as it was.
                viewModel.SelectedWallTypeIndex = 0;
            }
        }

        /// <summary>
        /// 加载标高
        /// </summary>
        private void LoadLevels(Document doc)
        {
            viewModel.Levels.Clear();
            // Index 0 is a fixed all-levels entry, followed by the distinct, non-empty level names
            // of the loaded rooms in sorted order, so rooms on L2, L1 and L1 give the all-levels
            // entry, then L1, then L2.
            viewModel.Levels.Add("全部标高");
            foreach (var level in viewModel.AllRooms
                .Select(r => r.LevelName)
                .Where(r => !string.IsNullOrEmpty(r))
                .Distinct()
                .OrderBy(r => r)
                .ToList())
            {
                viewModel.Levels.Add(level);
            }
            viewModel.SelectedLevelIndex = 0;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnCreate_Click(object sender, RoutedEventArgs e)
        {

        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Disposes the external event created in the constructor once the window has closed.
            viewModel.ExternalEvent?.Dispose();
        }
    }
}

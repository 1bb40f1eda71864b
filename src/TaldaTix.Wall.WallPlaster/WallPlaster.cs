/*
 * Registers the wall plaster command, which opens the plaster window modelessly and returns at
 * once, together with a room-only pick filter and a plain settings container. Because the window
 * stays open after Execute returns, its changes to the model have to go through the external event
 * the window creates.
 */
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using TaldaTix.Tools.WallPlaster;

namespace TaldaTix.Tools.WallPlaster
{
    /// <summary>
    /// 墙抹灰命令 - 为选定房间的墙生成抹灰面层
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class WallPlaster : RevitBaseCommand
    {
        public override IRevitBaseCommandResult PreExecute()
        {
            // No checks are made before Execute.
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            var wpf = new frmWallPlasterNew(this.doc);
            // Show rather than ShowDialog leaves Revit usable while the window is open.
            wpf.Show();
            return this.OkResult();
        }
    }

    /// <summary>
    /// 房间选择过滤器 - 只允许选择房间
    /// </summary>
    public class RoomSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            // Elements with no category are rejected before the id comparison.
            return element.Category != null && element.Category.Id.IntValue() == (int)BuiltInCategory.OST_Rooms;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            // Returning false means no sub-element references such as faces or edges can be
            // picked, so only whole room elements are picked.
            return false;
        }
    }

    /// <summary>
    /// 墙抹灰设置参数
    /// </summary>
    public class WallPlasterSettings
    {
        /// <summary>
        /// 选中的房间
        /// </summary>
        public System.Collections.Generic.List<RoomItemModel> Rooms { get; set; }

        /// <summary>
        /// 墙体类型名称
        /// </summary>
        public string WallType { get; set; }

        /// <summary>
        /// 墙高度（单位：英尺）
        /// </summary>
        public double WallHeight { get; set; }

        /// <summary>
        /// 约束偏移（底部偏移）
        /// </summary>
        public double OffsetFromBase { get; set; }

        /// <summary>
        /// 墙体之间的偏移（从房间边界的偏移）
        /// </summary>
        public double WallOffset { get; set; }

        /// <summary>
        /// 是否连接墙体
        /// </summary>
        public bool JoinWalls { get; set; }
    }
}

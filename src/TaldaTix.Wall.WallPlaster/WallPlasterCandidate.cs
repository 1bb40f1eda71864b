using Autodesk.Revit.DB;
using TaldaTix.Tools.PlasterPreview;

namespace TaldaTix.Tools.WallPlaster
{
    /// <summary>
    /// 墙抹灰命令的候选线段(带 Revit 引用的预览数据)
    /// </summary>
    public class WallPlasterCandidate : PlasterCandidate
    {
        /// <summary>
        /// 所属房间
        /// </summary>
        public ElementId RoomId { get; set; }

        /// <summary>
        /// 所属标高
        /// </summary>
        public ElementId LevelId { get; set; }

        /// <summary>
        /// 该段的原始曲线(与墙体定位线一致),用于选中后生成抹灰面层
        /// </summary>
        public Curve Curve { get; set; }

        /// <summary>
        /// 该段长度(mm)
        /// </summary>
        public double LengthMm { get; set; }
    }
}

/*
 * Separate selectable sheet wrapper in another namespace that keeps a ViewSheet reference and a
 * Check flag starting as true. Check notifies on every assignment, even of an unchanged value,
 * while setting ViewSheet raises no notification.
 */
using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.DuplicateView
{
    /// <summary>
    /// 图纸模型（用于复制图纸列表）
    /// </summary>
    public class SheetModel : BaseViewModel
    {
        private bool _isSelected = true;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Check
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(Check));
            }
        }



        private Autodesk.Revit.DB.ViewSheet _sheet;
        /// <summary>
        /// 图纸
        /// </summary>
        public Autodesk.Revit.DB.ViewSheet ViewSheet
        {
            get => _sheet;
            set
            {
                _sheet = value;
            }
        }
    }
}

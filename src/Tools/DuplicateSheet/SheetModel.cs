/*
 * Row model for one sheet in the duplication list, holding the sheet id plus display counts read
 * when the window is built. Only IsSelected raises PropertyChanged, and only when its value
 * actually changes. The other properties are plain and do not notify bindings if changed later.
 */
#nullable disable
using System.ComponentModel;
using Autodesk.Revit.DB;

namespace TaldaTix.Tools.DuplicateSheet
{
    /// <summary>
    /// 图纸数据模型
    /// </summary>
    public class SheetModel : INotifyPropertyChanged
    {
        private bool _isSelected;
        public string SheetNumber { get; set; }
        public string SheetName { get; set; }
        public ElementId SheetId { get; set; }
        public int ViewportCount { get; set; }
        public int ScheduleCount { get; set; }
        public bool HasTitleBlock { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

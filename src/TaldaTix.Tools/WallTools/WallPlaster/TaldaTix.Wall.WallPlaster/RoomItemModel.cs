/*
 * Holds one room's display data for the room list, with values copied from a Revit room when the
 * list is loaded. Only the selection flag tells a bound view when it changes, so changing any
 * other property after construction raises no PropertyChanged and a bound view keeps the old
 * value.
 */
using Autodesk.Revit.DB;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TaldaTix.Tools.WallPlaster
{
    /// <summary>
    /// 房间数据模型
    /// </summary>
    public class RoomItemModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set from room.Id when the list is loaded; it is the only value here that links back to
        /// the Revit room.
        /// </summary>
        private ElementId _roomId;
        private string _roomNumber;
        private string _roomName;
        private string _levelName;
        private string _department;
        /// <summary>
        /// Raw room area in Revit internal units (square feet), while AreaText holds the
        /// project-formatted string read from the area parameter.
        /// </summary>
        private double _area;
        private string _areaText;
        private bool _isSelected;

        public ElementId RoomId
        {
            get => _roomId;
            set => _roomId = value;
        }

        public string RoomNumber
        {
            get => _roomNumber;
            set => _roomNumber = value;
        }

        public string RoomName
        {
            get => _roomName;
            set => _roomName = value;
        }

        public string LevelName
        {
            get => _levelName;
            set => _levelName = value;
        }

        public string Department
        {
            get => _department;
            set => _department = value;
        }

        public double Area
        {
            get => _area;
            set => _area = value;
        }

        public string AreaText
        {
            get => _areaText;
            set => _areaText = value;
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The equality check skips the event when nothing changes, so setting false on an
                // unselected room notifies nobody.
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

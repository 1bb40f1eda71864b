/*
 * One colour group for a bindable list: a name, an element count and the element ids, plus a check
 * state and a colour. Only IsSelected and SelectedColor raise PropertyChanged, so only changes to
 * those two update a bound view.
 */
using Autodesk.Revit.DB;
using TaldaTix.Models.MVVM;
using System.Collections.Generic;
using System.Windows.Media;

namespace TaldaTix.Models
{
    /// <summary>
    /// A group of elements that get one colour (a category, or a value of a parameter).
    /// </summary>
    public class ColorGroupModel : BaseViewModel
    {
        private bool _isSelected = true;
        /// <summary>
        /// ColorMode.Random takes GenerateColors' default branch, so each new group starts with its
        /// own random RGB colour until a mode assigns one.
        /// </summary>
        private System.Windows.Media.Color _selectedColor = ColorModeGenerator.GenerateColors(ColorMode.Random, 1)[0];

        public string GroupName { get; set; }

        /// <summary>
        /// Set apart from ElementIds and not derived from it, so it holds whatever the caller
        /// assigns.
        /// </summary>
        public int ElementCount { get; set; }

        public List<ElementId> ElementIds { get; set; } = new List<ElementId>();

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public System.Windows.Media.Color SelectedColor
        {
            get => _selectedColor;
            set
            {
                _selectedColor = value;
                OnPropertyChanged(nameof(SelectedColor));
            }
        }
    }
}

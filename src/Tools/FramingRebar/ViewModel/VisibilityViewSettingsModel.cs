using TaldaTix.Models.MVVM;

namespace TaldaTix.Tools.FramingRebar.ViewModel
{
    /// <summary>
    /// How the new bars show in the active view: unobscured, and as solids in a 3-D view.
    /// </summary>
    public class VisibilityViewSettingsModel : BaseViewModel
    {
        private bool setUnobscuredInView = true;

        public bool SetUnobscuredInView
        {
            get { return setUnobscuredInView; }
            set { setUnobscuredInView = value; OnPropertyChanged("SetUnobscuredInView"); }
        }

        private bool setSolidInView;

        public bool SetSolidInView
        {
            get { return setSolidInView; }
            set { setSolidInView = value; OnPropertyChanged("SetSolidInView"); }
        }
    }
}

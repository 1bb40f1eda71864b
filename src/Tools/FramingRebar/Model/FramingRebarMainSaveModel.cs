/*
 * Groups the framing rebar panel view models and view visibility settings into one object, so all
 * their state is stored and restored together between runs.
 */
using TaldaTix.Tools.FramingRebar.ViewModel;

namespace TaldaTix.Tools.FramingRebar.Model
{
    /// <summary>
    /// The framing rebar settings kept between runs ("FramingRebarSetting").
    /// </summary>
    public class FramingRebarMainSaveModel
    {
        public StirrupRebarViewModel StirrupRebarViewModel { get; set; }
        public MainRebarViewModel MainRebarViewModel { get; set; }
        public AddRebarViewModel AddRebarViewModel { get; set; }
        public SupportRebarViewModel SupportRebarViewModel { get; set; }
        public FlangeRebarViewModel FlangeRebarViewModel { get; set; }
        public VisibilityViewSettingsModel VisibilityViewSettingsModel { get; set; }
    }
}

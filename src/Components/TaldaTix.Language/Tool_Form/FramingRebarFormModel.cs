/*
 * Stores a fixed set of named strings, each exposed as a read/write property over its own private
 * backing field. Some fields are initialized from static members of LanguageNotRelated, so their
 * properties return those values until something assigns a new one. The rest start as null and
 * stay null until set. Setters only assign, with no validation, trimming or side effects, so null,
 * empty or duplicate text is stored and read back exactly as given.
 */
namespace TaldaTix.Language.Tool_Form
{
    /// <summary>
    /// Each property maps one-to-one to a same-named field, and no property reads or writes
    /// another's field, so assignments can happen in any order and setting one value never changes
    /// a different one.
    /// </summary>
    public class FramingRebarFormModel
    {
        /// <summary>
        /// Returns the LanguageNotRelated section value from construction onward unless a caller
        /// replaces it, so reading it before any assignment is never null unless that source member
        /// was null.
        /// </summary>
        public string Section { get => _Section; set => _Section = value; }
        /// <summary>
        /// Like the other flange-related properties below, starts from a LanguageNotRelated default
        /// rather than null.
        /// </summary>
        public string SideBarsPerFace { get => _SideBarsPerFace; set => _SideBarsPerFace = value; }
        public string FlangeRebar { get => _FlangeRebar; set => _FlangeRebar = value; }
        public string FlangeHint { get => _FlangeHint; set => _FlangeHint = value; }
        public string FlangeBars { get => _FlangeBars; set => _FlangeBars = value; }
        public string FlangeBarsPerOutstand { get => _FlangeBarsPerOutstand; set => _FlangeBarsPerOutstand = value; }
        public string FlangeTies { get => _FlangeTies; set => _FlangeTies = value; }
        public string FlangeTieSpacing { get => _FlangeTieSpacing; set => _FlangeTieSpacing = value; }
        /// <summary>
        /// Unlike Section, Name has no initializer, so it reads as null on a new instance until a
        /// caller assigns it.
        /// </summary>
        public string Name { get => _Name; set => _Name = value; }
        public string Settings { get => _Settings; set => _Settings = value; }
        public string DetailInformation { get => _DetailInformation; set => _DetailInformation = value; }
        public string StirrupRebar { get => _StirrupRebar; set => _StirrupRebar = value; }
        public string MainRebar { get => _MainRebar; set => _MainRebar = value; }
        public string AddRebar { get => _AddRebar; set => _AddRebar = value; }
        public string SupportRebar { get => _SupportRebar; set => _SupportRebar = value; }
        public string VisibilitySettings { get => _VisibilitySettings; set => _VisibilitySettings = value; }
        public string StirrupType { get => _StirrupType; set => _StirrupType = value; }
        public string SpacingType1 { get => _SpacingType1; set => _SpacingType1 = value; }
        public string SpacingType2 { get => _SpacingType2; set => _SpacingType2 = value; }
        public string Diameter { get => _Diameter; set => _Diameter = value; }
        public string TopMainRebar { get => _TopMainRebar; set => _TopMainRebar = value; }
        public string BottomMainRebar { get => _BottomMainRebar; set => _BottomMainRebar = value; }
        public string NumberOfLayer { get => _NumberOfLayer; set => _NumberOfLayer = value; }
        public string NumberOfRebar { get => _NumberOfRebar; set => _NumberOfRebar = value; }
        public string NumberOfGroupRebar { get => _NumberOfGroupRebar; set => _NumberOfGroupRebar = value; }
        public string AddTopRebar { get => _AddTopRebar; set => _AddTopRebar = value; }
        public string AddBottomRebar { get => _AddBottomRebar; set => _AddBottomRebar = value; }
        public string OnLayer { get => _OnLayer; set => _OnLayer = value; }
        public string AddSupportRebar { get => _AddSupportRebar; set => _AddSupportRebar = value; }
        public string UsingStirrupRebar { get => _UsingStirrupRebar; set => _UsingStirrupRebar = value; }
        public string StirrupSpacing { get => _StirrupSpacing; set => _StirrupSpacing = value; }
        public string StirrupDiameter { get => _StirrupDiameter; set => _StirrupDiameter = value; }
        public string Create { get => _Create; set => _Create = value; }
        public string AdvancedTitle { get => _AdvancedTitle; set => _AdvancedTitle = value; }
        public string UseAdvanced { get => _UseAdvanced; set => _UseAdvanced = value; }
        public string UseCommon { get => _UseCommon; set => _UseCommon = value; }
        public string NotRebarHost { get => _NotRebarHost; set => _NotRebarHost = value; }
        public string NoGeometry { get => _NoGeometry; set => _NoGeometry = value; }
        public string UnsupportedShape { get => _UnsupportedShape; set => _UnsupportedShape = value; }
        /// <summary>
        /// Defaults to the LanguageNotRelated value captured when the instance is built, so it is
        /// readable before any setup code runs.
        /// </summary>
        public string TooSmall { get => _TooSmall; set => _TooSmall = value;}
        /// <summary>
        /// Cancel has no default; a fresh instance returns null here even though the neighbouring
        /// message properties are prefilled.
        /// </summary>
        public string Cancel { get => _Cancel; set => _Cancel = value; }

        /// <summary>
        /// SolidInView and UnobscuredInView are both backed by uninitialized fields and read as
        /// null until set.
        /// </summary>
        public string SolidInView { get => _SolidInView; set => _SolidInView = value; }
        public string UnobscuredInView { get => _UnobscuredInView; set => _UnobscuredInView = value; }



        /// <summary>
        /// Uninitialized string fields default to null in C#, which is what the matching getters
        /// return before assignment.
        /// </summary>
        private string _Name;
        /// <summary>
        /// Field initializers run once per instance at construction, so this copies whatever the
        /// static member holds at that moment; later changes to that member do not reach instances
        /// that already exist.
        /// </summary>
        private string _Section = LanguageNotRelated.RBS4_FramingRebarLanguageView_Section;
        private string _Settings;
        private string _DetailInformation;
        private string _StirrupRebar;
        private string _MainRebar;
        private string _AddRebar;
        private string _SupportRebar;



        /// <summary>
        /// These seven flange and side-bar fields all take LanguageNotRelated defaults, so their
        /// properties are populated on every new instance.
        /// </summary>
        private string _SideBarsPerFace = LanguageNotRelated.RBS4_FramingRebarLanguageView_SideBarsPerFace;
        private string _FlangeRebar = LanguageNotRelated.RBS4_FramingRebarLanguageView_FlangeRebar;
        private string _FlangeHint = LanguageNotRelated.RBS4_FramingRebarLanguageView_FlangeHint;
        private string _FlangeBars = LanguageNotRelated.RBS4_FramingRebarLanguageView_FlangeBars;
        private string _FlangeBarsPerOutstand = LanguageNotRelated.RBS4_FramingRebarLanguageView_FlangeBarsPerOutstand;
        private string _FlangeTies = LanguageNotRelated.RBS4_FramingRebarLanguageView_FlangeTies;
        private string _FlangeTieSpacing = LanguageNotRelated.RBS4_FramingRebarLanguageView_FlangeTieSpacing;




        /// <summary>
        /// Everything from here through _Create starts as null, so consumers must assign these
        /// before relying on non-null text.
        /// </summary>
        private string _VisibilitySettings;
        private string _StirrupType;
        private string _SpacingType1;
        private string _SpacingType2;
        private string _Diameter;
        private string _TopMainRebar;
        private string _BottomMainRebar;
        private string _NumberOfLayer;
        private string _NumberOfRebar;
        private string _NumberOfGroupRebar;
        private string _AddTopRebar;
        private string _AddBottomRebar;
        private string _OnLayer;
        private string _AddSupportRebar;
        private string _UsingStirrupRebar;
        private string _StirrupSpacing;
        private string _StirrupDiameter;
        private string _Create;
        /// <summary>
        /// From here through _TooSmall the fields again take LanguageNotRelated defaults, captured
        /// per instance at construction.
        /// </summary>
        private string _AdvancedTitle = LanguageNotRelated.RBS4_FramingRebarLanguageView_AdvancedTitle;
        private string _UseAdvanced = LanguageNotRelated.RBS4_FramingRebarLanguageView_UseAdvanced;
        private string _UseCommon = LanguageNotRelated.RBS4_FramingRebarLanguageView_UseCommon;
        private string _NotRebarHost = LanguageNotRelated.RBS4_FramingRebarLanguageView_NotRebarHost;
        private string _NoGeometry = LanguageNotRelated.RBS4_FramingRebarLanguageView_NoGeometry;
        private string _UnsupportedShape = LanguageNotRelated.RBS4_FramingRebarLanguageView_UnsupportedShape;
        private string _TooSmall = LanguageNotRelated.RBS4_FramingRebarLanguageView_TooSmall;
        /// <summary>
        /// The last three fields, _Cancel, _SolidInView and _UnobscuredInView, have no initializer
        /// and read as null until their setters are called.
        /// </summary>
        private string _Cancel;
        private string _SolidInView;
        private string _UnobscuredInView;
    }
}

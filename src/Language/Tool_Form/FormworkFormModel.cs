/*
 * Holds the formwork form's texts as a plain set of string properties, each backed by its own
 * private field. The getters and setters add no logic. Nothing sets defaults, so every property
 * stays null until a caller assigns it, and the class reads no file or settings itself. The
 * members fall into four messages, eight category labels and nine pairs of shared parameter
 * entries.
 */
namespace TaldaTix.Language.Tool_Form
{
    /// <summary>
    /// Every property is public with a getter and setter, so any reader that fills objects by
    /// property name can set them. Renaming a property changes the name such a reader would have to
    /// match.
    /// </summary>
    public class FormworkFormModel
    {
        /// <summary>
        /// The first four fields hold the messages: starting the run, adding shared parameters,
        /// missing shared parameters and no elements that can take formwork.
        /// </summary>
        private string runFormworkCommence;
        private string addSharedParameter;
        private string missingSharedParameters;
        private string noFormworkableElements;
        /// <summary>
        /// These eight fields, from column to specialityEquipment, hold the category labels.
        /// </summary>
        private string column;
        private string structuralFraming;
        private string floor;
        private string structuralFoundation;
        private string wall;
        private string genericModel;
        private string stair;
        private string specialityEquipment;
        /// <summary>
        /// The shared parameter fields come in pairs, a Name field and a plain field. There are
        /// nine pairs: formwork, original, and seven intersect kinds (frame, foundation, floor,
        /// column, stair, wall, generic model).
        /// </summary>
        private string sharedParamFormworkName;
        private string sharedParamFormwork;
        private string sharedParamOriginalName;
        private string sharedParamOriginal;
        private string sharedParamIntersectFrameName;
        private string sharedParamIntersectFrame;
        private string sharedParamIntersectFoundationName;
        private string sharedParamIntersectFoundation;
        private string sharedParamIntersectFloorName;
        private string sharedParamIntersectFloor;
        private string sharedParamIntersectColumnName;
        private string sharedParamIntersectColumn;
        private string sharedParamIntersectStairName;
        private string sharedParamIntersectStair;
        private string sharedParamIntersectWallName;
        private string sharedParamIntersectWall;
        private string sharedParamIntersectGenericModelName;
        private string sharedParamIntersectGenericModel;

        /// <summary>
        /// Each property reads and writes its field directly, with no null check and no change
        /// notification. A form bound to these properties will not refresh by itself if a value is
        /// set after binding.
        /// </summary>
        public string RunFormworkCommence { get => runFormworkCommence; set => runFormworkCommence = value; }
        public string AddSharedParameter { get => addSharedParameter; set => addSharedParameter = value; }
        public string MissingSharedParameters { get => missingSharedParameters; set => missingSharedParameters = value; }
        public string NoFormworkableElements { get => noFormworkableElements; set => noFormworkableElements = value; }
        public string Column { get => column; set => column = value; }
        public string StructuralFraming { get => structuralFraming; set => structuralFraming = value; }
        public string Floor { get => floor; set => floor = value; }
        public string StructuralFoundation { get => structuralFoundation; set => structuralFoundation = value; }
        public string Wall { get => wall; set => wall = value; }
        public string GenericModel { get => genericModel; set => genericModel = value; }
        public string Stair { get => stair; set => stair = value; }
        public string SpecialityEquipment { get => specialityEquipment; set => specialityEquipment = value; }
        /// <summary>
        /// The shared parameter properties follow the field order pair by pair, each Name property
        /// before its plain one. A new pair needs both a field and a property added in the same
        /// way.
        /// </summary>
        public string SharedParamFormworkName { get => sharedParamFormworkName; set => sharedParamFormworkName = value; }
        public string SharedParamFormwork { get => sharedParamFormwork; set => sharedParamFormwork = value; }
        public string SharedParamOriginalName { get => sharedParamOriginalName; set => sharedParamOriginalName = value; }
        public string SharedParamOriginal { get => sharedParamOriginal; set => sharedParamOriginal = value; }
        public string SharedParamIntersectFrameName { get => sharedParamIntersectFrameName; set => sharedParamIntersectFrameName = value; }
        public string SharedParamIntersectFrame { get => sharedParamIntersectFrame; set => sharedParamIntersectFrame = value; }
        public string SharedParamIntersectFoundationName { get => sharedParamIntersectFoundationName; set => sharedParamIntersectFoundationName = value; }
        public string SharedParamIntersectFoundation { get => sharedParamIntersectFoundation; set => sharedParamIntersectFoundation = value; }
        public string SharedParamIntersectFloorName { get => sharedParamIntersectFloorName; set => sharedParamIntersectFloorName = value; }
        public string SharedParamIntersectFloor { get => sharedParamIntersectFloor; set => sharedParamIntersectFloor = value; }
        public string SharedParamIntersectColumnName { get => sharedParamIntersectColumnName; set => sharedParamIntersectColumnName = value; }
        public string SharedParamIntersectColumn { get => sharedParamIntersectColumn; set => sharedParamIntersectColumn = value; }
        public string SharedParamIntersectStairName { get => sharedParamIntersectStairName; set => sharedParamIntersectStairName = value; }
        public string SharedParamIntersectStair { get => sharedParamIntersectStair; set => sharedParamIntersectStair = value; }
        public string SharedParamIntersectWallName { get => sharedParamIntersectWallName; set => sharedParamIntersectWallName = value; }
        public string SharedParamIntersectWall { get => sharedParamIntersectWall; set => sharedParamIntersectWall = value; }
        public string SharedParamIntersectGenericModelName { get => sharedParamIntersectGenericModelName; set => sharedParamIntersectGenericModelName = value; }
        public string SharedParamIntersectGenericModel { get => sharedParamIntersectGenericModel; set => sharedParamIntersectGenericModel = value; }
    }
}

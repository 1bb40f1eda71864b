/*
 * Holds mesh rebar options as plain get/set properties: four direction settings named by layer and
 * by major or minor direction, plus a major-direction choice, edge bar sizing, and flags for rebar
 * conversion and view display.
 */
namespace TaldaTix.Tools.MeshRebar.Model {
    public class MeshDirectionSettings {
        /// <summary>
        /// New directions start active, so a fresh settings object has all four layer directions
        /// enabled.
        /// </summary>
        private bool active = true;
        /// <summary>Aktv-e ez az irny.</summary>
        public bool Active { get => active; set => active = value; }
        private int diameterMm = 10;
        /// <summary>Hzagravezsvas tmrje mm-ben.</summary>
        public int DiameterMm { get => diameterMm; set => diameterMm = value; }
        /// <summary>
        /// Spacing is a double while diameter is an int, so spacing can hold fractional millimetres
        /// but diameter only whole ones.
        /// </summary>
        private double spacingMm = 200;
        /// <summary>Ksztvonalak kztti tvolsg mm-ben.</summary>
        public double SpacingMm {get => spacingMm; set => spacingMm = value; }
    }
    public class MeshRebarSettings {
        /// <summary>
        /// Each of the four properties starts with its own instance, so changing one direction's
        /// values leaves the others untouched.
        /// </summary>
        private MeshDirectionSettings layer1Major = new MeshDirectionSettings();
        public MeshDirectionSettings Layer1Major {
            get => layer1Major;
            set => layer1Major = value;
        }
        private MeshDirectionSettings layer1Minor = new MeshDirectionSettings();
        public MeshDirectionSettings Layer1Minor {
            get => layer1Minor;
            set => layer1Minor = value;
        }
        private MeshDirectionSettings layer2Major = new MeshDirectionSettings();
        public MeshDirectionSettings Layer2Major {
            get => layer2Major;
            set => layer2Major = value;
        }
        private MeshDirectionSettings layer2Minor = new MeshDirectionSettings();
        public MeshDirectionSettings Layer2Minor {
            get => layer2Minor;
            set => layer2Minor = value;
        }
        /// <summary>
        /// With no initializer, this starts at the enum's zero value.
        /// </summary>
        private MeshMajorDirection majorDirection;
        public MeshMajorDirection MajorDirection { get => majorDirection; set => majorDirection = value; }
        /// <summary>
        /// Edge bars are off by default, and their diameter and spacing defaults equal the
        /// direction defaults of 10 mm and 200 mm.
        /// </summary>
        private bool edgeBarsActive = false;
        public bool EdgeBarsActive { get => edgeBarsActive; set => edgeBarsActive = value; }
        private int edgeDiameterMm = 10;
        /// <summary>Szlr tmrje mm-ben.</summary>
        public int EdgeDiameterMm { get => edgeDiameterMm; set => edgeDiameterMm = value; }
        private double edgeSpacingMm = 200;
        /// <summary>Szlr kztti tvolsg mm-ben.</summary>
        public double EdgeSpacingMm { get => edgeSpacingMm; set => edgeSpacingMm = value; }
        private double edgeLegLengthMm = 400.0;
        /// <summary>Szlr L szelv egyik szrlapjnak hossza mm-ben.</summary>
        public double EdgeLegLengthMm { get => edgeLegLengthMm; set => edgeLegLengthMm = value; }
        /// <summary>
        /// This starts false, unlike the two view flags below, which start true.
        /// </summary>
        private bool convertToRebar;
        public bool ConvertToRebar { get => convertToRebar; set => convertToRebar = value; }
        private bool unobscuredInView = true;
        /// <summary>Unobscured-in-view az letrehozott zem-rebarokra.</summary>
        public bool UnobscuredInView { get => unobscuredInView; set => unobscuredInView = value; }
        private bool solidInView = true;
        public bool SolidInView { get => solidInView; set => solidInView = value; }
    }
}

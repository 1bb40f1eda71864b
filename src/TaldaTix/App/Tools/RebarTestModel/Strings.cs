/*
 * Holds fixed English text, one literal per method, grouped under the nested class zv. Some
 * methods return identifiers with the RebarTest_ prefix, and the rest return short plain-language
 * labels and one instruction to load a door or window family. Nothing here takes arguments or
 * reads state, so each call returns the same text every time.
 */
namespace TaldaTix.Tools.RebarTestModel;

internal static class Strings
{
    internal static class zv
    {
        /// <summary>
        /// A full-sentence message, unlike the short labels around it.
        /// </summary>
        public static string qib() => "Load a door or window family before generating this test case.";
        public static string qic() => "Upper slab over the shaft";
        /// <summary>
        /// The numbered identifiers run from FamilyCase1 to FamilyCase26. The method names do not
        /// follow those numbers in step: qif returns FamilyCase26 after pzc's FamilyCase25. Find a
        /// case by its returned text rather than by its method name.
        /// </summary>
        public static string pyd() => "RebarTest_FamilyCase1";
        public static string pye() => "RebarTest_FamilyCase2";
        public static string pyf() => "RebarTest_FamilyCase3";
        public static string pyg() => "RebarTest_FamilyCase4";
        public static string pyh() => "RebarTest_FamilyCase5";
        public static string pyi() => "RebarTest_FamilyCase6";
        public static string pyj() => "RebarTest_FamilyCase7";
        public static string pyk() => "RebarTest_FamilyCase8";
        public static string pyl() => "RebarTest_FamilyCase9";
        public static string pym() => "RebarTest_FamilyCase10";
        /// <summary>
        /// The identifiers without numbers (TieBeam, PileCap, CenterPad, EdgePad) are mixed in
        /// among the labels, each placed next to a related label.
        /// </summary>
        public static string pyn() => "RebarTest_TieBeam";
        public static string qid() => "Second footing";
        public static string qie() => "Tie beam";
        public static string pyo() => "RebarTest_FamilyCase11";
        public static string pyp() => "RebarTest_FamilyCase12";
        public static string pyq() => "RebarTest_FamilyCase13";
        public static string pyr() => "RebarTest_FamilyCase14";
        public static string pys() => "RebarTest_FamilyCase15";
        public static string pyt() => "RebarTest_FamilyCase16";
        public static string pyu() => "RebarTest_FamilyCase17";
        public static string pyv() => "RebarTest_FamilyCase18";
        public static string pyw() => "RebarTest_FamilyCase19";
        public static string pyx() => "RebarTest_FamilyCase20";
        public static string pyy() => "RebarTest_FamilyCase21";
        public static string pyz() => "RebarTest_FamilyCase22";
        public static string pza() => "RebarTest_FamilyCase23";
        public static string pzb() => "RebarTest_FamilyCase24";
        public static string pzc() => "RebarTest_FamilyCase25";
        public static string qif() => "RebarTest_FamilyCase26";
        /// <summary>
        /// qam sits among the qi-series labels but has a different name pattern; it still returns a
        /// plain label.
        /// </summary>
        public static string qam() => "Side wall";
        public static string pze() => "RebarTest_PileCap";
        public static string qig() => "Family on the slab";
        public static string pzf() => "RebarTest_CenterPad";
        public static string qih() => "Family at the slab center";
        public static string pzg() => "RebarTest_EdgePad";
        public static string qii() => "Family at the slab edge";
        public static string qij() => "Upper step";
        public static string qik() => "Edge beam";
        public static string qil() => "Joined beam";
        public static string qim() => "Parapet wall";
        public static string qin() => "Wall beside the slab";
        public static string qio() => "Cross wall";
    }
}

namespace TaldaTix.Tools.FramingRebar.Model
{
    /// <summary>
    /// A bar diameter offered in the rebar forms: the text shown and the diameter in mm.
    /// </summary>
    public class RebarDiameterModel
    {
        public string Name { get; set; }

        public int Diameter { get; set; }

        public RebarDiameterModel(string name, int diameter)
        {
            Name = name;
            Diameter = diameter;
        }

        public int Value()
        {
            return Diameter;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

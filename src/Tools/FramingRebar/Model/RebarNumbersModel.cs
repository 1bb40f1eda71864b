namespace TaldaTix.Tools.FramingRebar.Model
{
    /// <summary>
    /// A bar count offered in the rebar forms: the text shown and the number of bars.
    /// </summary>
    public class RebarNumbersModel
    {
        public string Name { get; set; }

        public int Number { get; set; }

        public RebarNumbersModel(string name, int number)
        {
            Name = name;
            Number = number;
        }

        public int Value()
        {
            return Number;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

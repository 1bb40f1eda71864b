namespace TaldaTix.Tools.FramingRebar.Services
{
    /// <summary>
    /// The texts of the bar-count choices.
    /// </summary>
    public static class Captions
    {
        public const string One = "1";
        public const string Two = "2";
        public const string Three = "3";
        public const string Four = "4";
        public const string Five = "5";
        public const string Six = "6";
    }
}

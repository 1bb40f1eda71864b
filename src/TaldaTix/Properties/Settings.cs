namespace TaldaTix.Properties {

    internal sealed partial class Settings {

        /// <summary>The other separator a typed "latitude, longitude" may use.</summary>
        public const string DISRUPTOR = ";";

        public const string COMMA = ",";
    }
}

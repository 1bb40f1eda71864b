/*
 * Holds six strings, each behind a property that passes straight through to a private field, with
 * no checks or defaults.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class LicensedToolText
    {
        private string name;
        private string description;
        private string lead;
        private string feature1;
        private string feature2;
        private string feature3;

        public string Name { get => name; set => name = value; }
        public string Description { get => description; set => description = value; }
        public string Lead { get => lead; set => lead = value; }
        /// <summary>
        /// Feature1 to Feature3 are three separate fields rather than a collection, so a fourth
        /// entry would need its own field and property.
        /// </summary>
        public string Feature1 { get => feature1; set => feature1 = value; }
        public string Feature2 { get => feature2; set => feature2 = value; }
        public string Feature3 { get => feature3; set => feature3 = value; }
    }
}

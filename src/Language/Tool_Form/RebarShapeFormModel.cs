/*
 * Holds six strings through field-backed properties, plus a separate string-to-string dictionary
 * held in an auto-property.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class RebarShapeFormModel
    {
        private string name;
        private string checkBox1;
        private string checkBox2;
        private string checkBox3;
        private string commandButton;
        private string lineStyle;

        public string Name { get => name; set => name = value; }
        public string CheckBox1 { get => checkBox1; set => checkBox1 = value; }
        public string CheckBox2 { get => checkBox2; set => checkBox2 = value; }
        public string CheckBox3 { get => checkBox3; set => checkBox3 = value; }
        public string CommandButton { get => commandButton; set => commandButton = value; }
        public string LineStyle { get => lineStyle; set => lineStyle = value; }
        /// <summary>
        /// Messages is an auto-property with no initializer, so it is null until assigned. Reading
        /// a missing key through the Dictionary indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, string> Messages { get; set; }
    }
}

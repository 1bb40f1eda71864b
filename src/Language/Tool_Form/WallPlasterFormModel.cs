namespace TaldaTix.Language.Tool_Form
{
    public class WallPlasterFormModel
    {
        private string name;

        public string Name { get => name; set => name = value; }
    }
}

/*
 * Holds the wish list errors form's name and command button caption; both read null until set.
 */
namespace TaldaTix.Language.Tool_Form
{
    public class WishListErrorsFormModel
    {
        private string name;
        private string commandButton;

        public string Name { get => name; set => name = value; }
        public string CommandButton { get => commandButton; set => commandButton = value; }
    }
}

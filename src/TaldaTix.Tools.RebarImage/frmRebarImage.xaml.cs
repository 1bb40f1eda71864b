/*
 * Sets up the rebar image window with its localized title and a new RebarImageViewModel as data
 * context, and filters the text typed into its text boxes.
 */
using TaldaTix.Controls;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace TaldaTix.Tools.RebarImage
{
    /// <summary>
    /// frmRebarImage.xaml 的交互逻辑
    /// </summary>
    public partial class frmRebarImage : BsWindow
    {
        public RebarImageViewModel ViewModel;
        public frmRebarImage()
        {
            InitializeComponent();

            Title = TaldaTix.Language.LanguageModel.Instance.ToolForm.RebarImageForm.Name;
            ViewModel = new RebarImageViewModel();
            DataContext = ViewModel;
        }

        //文本框只能输入数字和小数
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex(@"^[+-]?\d+(\.?\d*)");
            // Only the newly typed text is tested, not the whole box content; text that doesn't
            // match is marked handled and discarded, so "7" passes and "a" is dropped.
            e.Handled = !regex.IsMatch(e.Text);
        }
    }
}

/*
 * Report window that sets its localized title and creates its own WishListErrorsViewModel as the
 * data context for its bindings.
 */
using TaldaTix.Controls;
using System.Windows;

namespace TaldaTix.Tools.WishListErrors
{
    public partial class frmWishListErrors : BsWindow
    {
        public frmWishListErrors()
        {
            InitializeComponent();
            Title = TaldaTix.Language.LanguageModel.Instance.ToolForm.WishListErrorsForm.Name;
            DataContext = new WishListErrorsViewModel();
        }
    }
}

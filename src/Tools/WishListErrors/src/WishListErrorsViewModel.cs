/*
 * View model for the report window. It holds the two report types, the typed text and the selected
 * type index. Create, bound through CreateCommand, first checks the text length. It then sends the
 * type and text through WishListErrorsService. On HTTP 200 it shows a confirmation and clears the
 * text; any other status shows an error dialog.
 */
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.HTTP_Services.Wish_List_Errors;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace TaldaTix.Tools.WishListErrors
{
    public class WishListErrorsViewModel : BaseViewModel
    {
        public ICommand CreateCommand { get; set; }

        private ObservableCollection<WishListErrorsTypeModel> wishListType;
        public ObservableCollection<WishListErrorsTypeModel> WishListType
        {
            // The setter raises the change notification so a bound list sees a replaced
            // collection.
            get => wishListType; set
            {
                wishListType = value;
                OnPropertyChanged("WishListType");
            }
        }

        private string content;
        public string Content
        {
            get => content;
            set
            {
                // Because the setter notifies, clearing Content after a send also empties the
                // bound text box.
                content = value;
                OnPropertyChanged("Content");
            }
        }

        /// <summary>
        /// Indexes WishListType, so valid values are 0 (wish list) or 1 (errors); changes raise no
        /// notification.
        /// </summary>
        public int SelectedIndex { get; set; }
        public string CommandButton { get; set; } = LanguageModel.Instance.ToolForm.WishListErrorsForm.CommandButton;

        public WishListErrorsViewModel()
        {
            // The command parameter is typed as the report window and is passed straight to
            // Create.
            CreateCommand = new RelayCommand<frmWishListErrors>(Create);

            WishListErrorsTypeModel type1 = new WishListErrorsTypeModel()
            {
                Name = "Wish List",
                Type = WishListErrorsType.WISH_LIST
            };

            WishListErrorsTypeModel type2 = new WishListErrorsTypeModel()
            {
                Name = "Errors",
                Type = WishListErrorsType.ERRORS
            };

            // The insertion order fixes the index mapping that SelectedIndex depends on.
            WishListType = new ObservableCollection<WishListErrorsTypeModel>();
            WishListType.Add(type1);
            WishListType.Add(type2);

        }
        private void Create(frmWishListErrors window)
        {

            // The warning shows when IsNotNull fails or the text is under 50 characters; 49
            // characters warns, while exactly 50 passes.
            if (!Content.IsNotNull() || Content.Length < 50)
            {
                BsDialog.Warn("Пожалуйста, напишите больше (минимум 50 символов)", null);
                return;
            }
            // Only a status of OK counts as success; every other status code leads to the
            // server-error dialog.
            if (WishListErrorsService.Create(new WishListErrorsCreateModel
            {
                type = WishListType[SelectedIndex].Type,
                content = Content
            }).statusCode == System.Net.HttpStatusCode.OK)
            {
                BsDialog.Show("Ваше сообщение отправлено", null);
                Content = "";
            }
            else
            {
                BsDialog.Error("Ошибка сервера\nПопробуйте обратиться позже", null);
            }
        }
    }

    public class WishListErrorsTypeModel
    {
        public string Name { get; set; }
        public WishListErrorsType Type { get; set; }
    }

}

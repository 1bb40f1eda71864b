namespace TaldaTix.Tools.FamilyHub
{
    public partial class FamilyHubViewModel
    {
        /// <summary>Mục "tất cả" đứng đầu danh sách category</summary>
        public const string FilterAllCategory = "All";
    }
}

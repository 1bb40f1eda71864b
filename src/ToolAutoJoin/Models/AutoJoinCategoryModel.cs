/*
 * Describes one selectable category for auto-join rules: a name, a numeric id, a structural flag
 * and an optional subcategory. DisplayName puts the subcategory before the name with a space
 * between them, so "A" and "Wall" give "A Wall". It falls back to Name alone when SubCategory is
 * null or empty.
 */
namespace TaldaTix.Tools.AutoJoin
{
    public class AutoJoinCategoryModel
    {
        private string name;
        private int categoryIdValue;
        // IsStructural属性，表示是否是结构构件
        private bool isStructural;
        private string subCategory;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int categoryId
        {
            get { return categoryIdValue; }
            set { categoryIdValue = value; }
        }

        public bool IsStructural
        {
            get { return isStructural; }
            set { isStructural = value; }
        }

        public string SubCategory
        {
            get { return subCategory; }
            set { subCategory = value; }
        }

        public string DisplayName
        {
            get
            {
                return string.IsNullOrEmpty(SubCategory) ? Name : $"{SubCategory} {Name}";
            }
        }

    }
}

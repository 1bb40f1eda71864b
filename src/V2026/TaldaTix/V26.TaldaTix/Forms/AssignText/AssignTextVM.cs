/*
 * Plain holder for a category index, a parameter index and a detail-line flag, with no change
 * notification and no validation.
 */
namespace TaldaTix.Forms.AssignText;

internal class AssignTextVM
{
    private int _categorySeletedIndex;

    public int categorySeletedIndex
    {
        get => _categorySeletedIndex;
        set => _categorySeletedIndex = value;
    }

    private int _parameterSeletedIndex;

    public int parameterSeletedIndex
    {
        get => _parameterSeletedIndex;
        set => _parameterSeletedIndex = value;
    }

    private bool _detailLineCheck;

    public bool detailLineCheck
    {
        get => _detailLineCheck;
        set => _detailLineCheck = value;
    }
}

/*
 * Issue status with two values; unSolved, being zero, is the default.
 */
namespace TaldaTix.Tools.ManageIssues
{
    public enum ModelManagementStatusModel
    {
        unSolved,
        Solved
    }
}

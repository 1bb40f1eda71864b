/*
 * Declares a class with no members, so it carries no data.
 */
namespace TaldaTix.Tools.Scaffolding
{
    public class GenerateScaffoldingViewModel
    {
    }
}

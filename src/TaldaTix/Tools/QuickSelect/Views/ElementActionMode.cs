/*
 * Three actions on chosen elements: select them, isolate them or hide them.
 */
namespace TaldaTix.Tools.QuickSelect
{
	public enum ElementActionMode
	{
		Select,
		Isolate,
		Hide
	}
}

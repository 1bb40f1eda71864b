namespace TaldaTix.Tools.OVSets;

/// <summary>
/// Constants of the view-set tools: the schema their global app configuration is stored under.
/// </summary>
internal static class GConst
{
	/// <summary>
	/// The value is a plain name, not in GUID form.
	/// </summary>
	public const string SCHEMA_GUID = "TaldaTixOVSetsGlobalAppConfig";
}

/*
 * Maps each RevitStringKey to a fixed English string through one switch. Some results are short
 * key names for requests and results, and others are whole messages for missing input.
 */
namespace TaldaTix.Localization
{
    public enum RevitStringKey
    {
        ParamParameterName,
        ParamValue,
        InputElementIdsRequired,
        InputParameterNameRequired,
        InputValueRequired,
        KeyId,
        KeySuccess,
        KeyMessage,
        ModelKeyParameterValue,
        ModelKeyUpdated,
        ModelKeyUnchanged
    }

    /// <summary>
    /// The MCP model commands' request keys, result keys and input messages.
    /// </summary>
    public static class RevitStrings
    {
        public static string Get(RevitStringKey key)
        {
            switch (key)
            {
                case RevitStringKey.ParamParameterName: return "parameterName";
                case RevitStringKey.ParamValue: return "value";
                case RevitStringKey.InputElementIdsRequired: return "No valid element ids: give 'element' as an element id or a list of ids.";
                case RevitStringKey.InputParameterNameRequired: return "Missing 'parameterName'.";
                case RevitStringKey.InputValueRequired: return "Missing 'value'.";
                case RevitStringKey.KeyId: return "id";
                case RevitStringKey.KeySuccess: return "success";
                case RevitStringKey.KeyMessage: return "message";
                // This member maps to "reason", not to a word built from its own name, so a key's
                // name does not tell you its string.
                case RevitStringKey.ModelKeyParameterValue: return "reason";
                case RevitStringKey.ModelKeyUpdated: return "updated";
                case RevitStringKey.ModelKeyUnchanged: return "unchanged";
                // A member without its own case falls through to here and yields its enum name, so
                // a new member added without a case still returns text.
                default: return key.ToString();
            }
        }
    }
}

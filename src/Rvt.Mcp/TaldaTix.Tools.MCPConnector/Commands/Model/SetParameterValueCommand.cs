/*
 * Writes one text value into a named parameter on every element listed in the request, converting
 * the text to the parameter's storage type. Execute checks the input, then loops over the elements
 * inside one transaction and calls TrySetParameterValue for each. Failures are collected with the
 * element id and reason. If no element accepts the value, the transaction is rolled back and an
 * error is returned; otherwise it is committed and the counts are reported.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Localization;
using TaldaTix.Tools.MCPConnector.Commands.Base;

namespace TaldaTix.Tools.MCPConnector.Commands.Model;

public class SetParameterValueCommand : RevitMCPCommandBase
{
    /// <summary>
    /// Returns null when the value was stored and a reason otherwise, so the caller treats null as
    /// success. Exceptions from Revit become their message instead of escaping the loop.
    /// </summary>
    private static string TrySetParameterValue(Parameter? parameter, string value)
    {
        try
        {
            switch (parameter!.StorageType)
            {
                case StorageType.String:
                    return parameter.Set(value) ? null : "Revit refused to set the parameter value.";
                case StorageType.Integer:
                    // Yes/No parameters store integers, so words are mapped first: " Yes " becomes
                    // "yes" and then 1, and "false" becomes 0. Any other text must parse as an
                    // invariant-culture integer such as "-3".
                    var normalized = value.Trim().ToLowerInvariant();
                    int intValue;
                    if (normalized is "yes" or "true") intValue = 1;
                    else if (normalized is "no" or "false") intValue = 0;
                    else if (!int.TryParse(normalized, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
                        return "Value must be true/false, yes/no, or an integer for Yes/No or integer parameters.";
                    return parameter.Set(intValue) ? null : "Revit refused to set the parameter value.";
                case StorageType.Double:
                    // The text is first read as it would be typed in Revit with display units.
                    // Only if that fails is it parsed as an invariant-culture number in internal
                    // units.
                    if (parameter.SetValueString(value)) return null;
                    return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var doubleValue)
                        && parameter.Set(doubleValue)
                        ? null
                        : "Could not parse value using the parameter display-unit string or as a Revit internal number.";
                default:
                    return "Unsupported parameter storage type.";
            }
        }
        catch (System.Exception ex)
        {
            return ex.Message;
        }
    }

    public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
    {
        if (!IsDocumentAvailable(uiApp, out var error)) return error!;
        var doc = uiApp.ActiveUIDocument.Document;
        var ids = ElementIds.Read(data, doc, "element");
        string parameterName = data.TryGetProperty(RevitStrings.Get(RevitStringKey.ParamParameterName), out var p) ? p.GetString() : null;
        // Non-string JSON values are used through their JSON text, so the number 12 arrives as
        // "12".
        string value = data.TryGetProperty(RevitStrings.Get(RevitStringKey.ParamValue), out var v)
            ? v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString()
            : null;

        if (ids.Count == 0) return CreateErrorResult(RevitStrings.Get(RevitStringKey.InputElementIdsRequired));
        if (string.IsNullOrWhiteSpace(parameterName)) return CreateErrorResult(RevitStrings.Get(RevitStringKey.InputParameterNameRequired));
        if (value == null) return CreateErrorResult(RevitStrings.Get(RevitStringKey.InputValueRequired));

        var skipped = new List<Dictionary<string, object>>();
        var updated = 0;
        using (var transaction = new Transaction(doc, "MCP set parameter " + parameterName))
        {
            transaction.Start();
            foreach (var id in ids)
            {
                var element = doc.GetElement(id);
                var parameter = element.LookupParameter(parameterName);
                // A missing or read-only parameter is recorded as a skip without any attempt to
                // set it.
                string failure = parameter is null
                    ? "No parameter with that name on this element."
                    : parameter.IsReadOnly ? "Parameter is read-only on this element." : TrySetParameterValue(parameter, value);
                if (failure == null)
                {
                    updated++;
                    continue;
                }

                skipped.Add(new Dictionary<string, object>
                {
                    [RevitStrings.Get(RevitStringKey.KeyId)] = ElementIds.Text(id),
                    [RevitStrings.Get(RevitStringKey.ModelKeyParameterValue)] = failure
                });
            }
            // When every element is skipped nothing is saved, and the error quotes at most the
            // first five id=reason pairs.
            if (updated == 0)
            {
                transaction.RollBack();
                return CreateErrorResult($"Could not update {parameterName} to {value}: no element accepted the value. Nothing saved. Failures: {string.Join(", ", skipped.Take(5).Select(x => $"{x[RevitStrings.Get(RevitStringKey.KeyId)]}={x[RevitStrings.Get(RevitStringKey.ModelKeyParameterValue)]}"))}");
            }
            transaction.Commit();
        }

        // Partial success still reports success. The skipped list is capped at 50 entries while
        // the message gives the full count, so 70 skips list 50 but say "Skipped 70".
        return new Dictionary<string, object>
        {
            [RevitStrings.Get(RevitStringKey.KeySuccess)] = true,
            [RevitStrings.Get(RevitStringKey.ModelKeyUpdated)] = updated,
            [RevitStrings.Get(RevitStringKey.ModelKeyUnchanged)] = skipped.Take(50).ToList(),
            [RevitStrings.Get(RevitStringKey.KeyMessage)] = $"MCP set parameter {parameterName} to {value}: updated {updated} element(s)." + (skipped.Count > 0 ? $" Skipped {skipped.Count} element(s)." : string.Empty)
        };
    }
}

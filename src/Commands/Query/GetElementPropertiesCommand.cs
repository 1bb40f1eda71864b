/*
 * Reads one element of the active Revit document and returns its id, category name, type and
 * family names, level name and the parameters that hold a value, all in one flat dictionary.
 * Execute checks that a document is open, reads the element id from the request JSON and looks the
 * element up. It then walks the element's parameters and records each one's name, its value as
 * text and a storage-kind tag. Any exception is turned into an error result that carries the
 * exception message.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Tools.MCPConnector.Commands.Base;

namespace TaldaTix.Tools.MCPConnector.Commands.Query
{
    /// <summary>
    /// Command to get element properties
    /// </summary>
    public class GetElementPropertiesCommand : RevitMCPCommandBase
    {
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            try
            {
                if (!IsDocumentAvailable(uiApp, out var error))
                    return error;

                if (!data.TryGetProperty(k.zv.qqb(), out var elementIdElement))
                    return CreateErrorResult(k.zv.qqc());

                // The id may arrive as a JSON number or a JSON string; ToString on the JsonElement
                // gives the digits in both cases, so either form parses here.
                if (!long.TryParse(elementIdElement.ToString(), out long idValue))
                    return CreateErrorResult(k.zv.qqd());

                var doc = uiApp.ActiveUIDocument.Document;
                var elementId = new ElementId(idValue);
                var element = doc.GetElement(elementId);

                // GetElement returns null for an id that is not in the document, and that case is
                // reported as an error rather than as an empty result.
                if (element == null)
                    return CreateErrorResult(k.zv.qqe());

                // Build properties dictionary
                var properties = new Dictionary<string, object>
                {
                    { k.zv.qqb(), element.Id.Value.ToString() },
                    { k.zv.qoq(), element.Category?.Name ?? k.zv.mqh() }
                };

                // Get element type
                var elementType = doc.GetElement(element.GetTypeId()) as ElementType;
                // The as-cast yields null when the type id does not resolve to an ElementType, and
                // the type and family keys are then left out of the result.
                if (elementType != null)
                {
                    properties[k.zv.mnw()] = elementType.Name;
                    properties[k.zv.qqf()] = elementType.FamilyName ?? k.zv.mqh();
                }

                // Get level
                if (element.LevelId != null && element.LevelId != ElementId.InvalidElementId)
                {
                    // The level key is added only when the id resolves to a Level; otherwise the
                    // key is absent.
                    var level = doc.GetElement(element.LevelId) as Level;
                    if (level != null)
                    {
                        properties[k.zv.mvk()] = level.Name;
                    }
                }

                // Get instance parameters
                var parameters = new List<Dictionary<string, object>>();

                foreach (Parameter param in element.Parameters)
                {
                    // Parameters without a value are skipped entirely, so the list can be shorter
                    // than element.Parameters.
                    if (param.HasValue)
                    {
                        var paramData = new Dictionary<string, object>
                        {
                            { k.zv.nbq(), param.Definition.Name }
                        };

                        // A storage type outside these four cases still adds an entry, but it
                        // holds only the parameter name.
                        switch (param.StorageType)
                        {
                            case StorageType.String:
                                paramData[k.zv.qos()] = param.AsString() ?? k.zv.ltw();
                                paramData[k.zv.mnw()] = k.zv.oeu();
                                break;
                            case StorageType.Integer:
                                paramData[k.zv.qos()] = param.AsInteger().ToString();
                                paramData[k.zv.mnw()] = k.zv.qqg();
                                break;
                            case StorageType.Double:
                                // AsValueString gives the value formatted for display; only when
                                // it is null is the raw double formatted with the format string
                                // from k.zv.nkb().
                                var displayValue = param.AsValueString();
                                paramData[k.zv.qos()] = displayValue ?? param.AsDouble().ToString(k.zv.nkb());
                                // Only an InternalDefinition exposes GetDataType here; for other
                                // definitions the data type key is left out of the entry.
                                if (param.Definition is InternalDefinition internalDefinition)
                                {
                                    var dataType = internalDefinition.GetDataType();
                                    paramData[k.zv.ned()] = dataType?.TypeId ?? k.zv.mqh();
                                }
                                paramData[k.zv.mnw()] = k.zv.qqh();
                                break;
                            case StorageType.ElementId:
                                // The referenced element's name is used, with a fallback to the
                                // numeric id when the id resolves to no element.
                                var refElement = doc.GetElement(param.AsElementId());
                                paramData[k.zv.qos()] = refElement?.Name ?? param.AsElementId().Value.ToString();
                                paramData[k.zv.mnw()] = k.zv.qqi();
                                break;
                        }

                        parameters.Add(paramData);
                    }
                }

                properties[k.zv.qqj()] = parameters;
                properties[k.zv.moh()] = true;

                return properties;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including from the Revit API, becomes an
                // error result that carries the exception message.
                return CreateErrorResult(k.zv.qqk() + ex.Message);
            }
        }
    }
}

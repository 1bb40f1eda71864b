/*
 * Reports basic facts about the active document as a success dictionary: its title and path,
 * whether it is a family document, and the Revit version name. The request data is not read.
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
    /// Command for getting project information
    /// </summary>
    public class GetProjectInfoCommand : RevitMCPCommandBase
    {
        /// <summary>
        /// Gets information about the current project
        /// </summary>
        /// <param name="uiApp">Revit UI application</param>
        /// <param name="data">Command parameters</param>
        /// <returns>Command result</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp, JsonElement data)
        {
            // Any exception while reading document or application properties is turned into an
            // error result carrying its message.
            try
            {
                // 检查是否有活动的文档
                if (!IsDocumentAvailable(uiApp, out var errorResponse))
                    return errorResponse;
                
                // 获取文档
                Document doc = uiApp.ActiveUIDocument.Document;
                
                // 获取项目信息
                Dictionary<string, object> result = new Dictionary<string, object>
                {
                    { "name", doc.Title ?? "Untitled" },
                    { "path", doc.PathName ?? "No Path" },
                    { "isFamily", doc.IsFamilyDocument },
                    { "version", uiApp.Application.VersionName },
                    { "success", true }
                };
                
                // The name and path placeholders apply only when Title or PathName is null.
                return result;
            }
            catch (Exception ex)
            {
                // The error text is a fixed prefix followed by the exception message.
                return CreateErrorResult("获取项目信息失败: " + ex.Message);
            }
        }
    }
} 

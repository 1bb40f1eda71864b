using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using TaldaTix.Models.ProjectParameterData;

namespace TaldaTix.Helper.RevitUtils
{
    public static class RevitParameterBaseUtils
    {
        /// <summary>The element's parameters and those of its type.</summary>
        public static List<Parameter> GetAllParameter(Element element)
        {
            List<Parameter> parameters = GetAllInstanceParameter(element);
            Element type = element.Document?.GetElement(element.GetTypeId());
            if (type != null) parameters.AddRange(type.Parameters.Cast<Parameter>());
            return parameters;
        }

        public static List<Parameter> GetAllInstanceParameter(Element element)
        {
            return element.Parameters.Cast<Parameter>().ToList();
        }

        public static string GetStringValueParameter(Element element, Definition definition)
        {
            return ValueAsString(element.get_Parameter(definition));
        }

        /// <summary>The value, as text, of the shared parameter of that GUID.</summary>
        public static string GetParameterValue(Element element, Guid guid)
        {
            return ValueAsString(element.get_Parameter(guid));
        }

        public static string GetParameterValue(Element element, Definition definition)
        {
            return ValueAsString(element.get_Parameter(definition));
        }

        public static string GetParameterValueAsString(Element element, Guid guid)
        {
            return ValueAsString(element.get_Parameter(guid));
        }

        public static string GetParameterValueAsString(Element element, Definition definition)
        {
            return ValueAsString(element.get_Parameter(definition));
        }

        /// <summary>The parameters bound to categories in the project.</summary>
        public static List<ProjectParameterData> GetProjectParameterData(Document doc)
        {
            List<ProjectParameterData> result = new List<ProjectParameterData>();
            DefinitionBindingMapIterator iterator = doc.ParameterBindings.ForwardIterator();
            iterator.Reset();
            while (iterator.MoveNext())
            {
                result.Add(new ProjectParameterData
                {
                    Definition = iterator.Key,
                    Binding = iterator.Current as ElementBinding,
                    Name = iterator.Key.Name
                });
            }
            return result;
        }

        /// <summary>Writes an empty shared parameter file (Revit's header only) where there is none.</summary>
        public static void CreateSharedParameterFile(string path)
        {
            if (File.Exists(path)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, new[]
            {
                "# This is a Revit shared parameter file.",
                "# Do not edit manually.",
                "*META\tVERSION\tMINVERSION",
                "META\t2\t1",
                "*GROUP\tID\tNAME",
                "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\tHIDEWHENNOSHARED"
            });
        }

        public static DefinitionFile SetAndOpenSharedParameterFile(Autodesk.Revit.ApplicationServices.Application application, string path)
        {
            application.SharedParametersFilename = path;
            return application.OpenSharedParameterFile();
        }

        private static string ValueAsString(Parameter parameter)
        {
            if (parameter == null) return null;
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }
    }
}

/*
 * Opens a modeless window in a 3D view that lists the parameter names found on the view's non-type
 * elements. When the window's command runs, it groups those elements by the string value of the
 * chosen parameter. Execute stores the document in static fields that LoadParameters and
 * ExecuteColorCommand later read, so Execute must run before the relay command is invoked. The
 * result is one ColorGroupModel per distinct non-blank value, holding its name, count and element
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Extensions;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Models;
using TaldaTix.Models.MVVM;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Models.RevitCommandErrorCode;
using TaldaTix.Properties;

namespace TaldaTix.Tools.ColorByParameter;
using Application = System.Windows.Forms.Application;

[Transaction(TransactionMode.Manual)]
public class ColorByParameter : RevitBaseCommand
{
    private static string? _parameterName;
    private static Document? currentDoc;
    private static UIDocument? currentUiDoc;
    /// <summary>
    /// The getter suppresses nullability, so it returns null until ExecuteColorCommand assigns it.
    /// </summary>
    public static string parameterName { get => _parameterName!; set => _parameterName = value; }
    
    public override IRevitBaseCommandResult Execute()
    {
        currentDoc = doc;
        currentUiDoc = uiDoc;

        // Returns before any event or window is created, so nothing is left open on the error
        // path.
        if (doc.ActiveView.ViewType != ViewType.ThreeD)
        {
            return this.ErrorResult(RevitCommandErrorCode.ONLY_WORK_IN_3D);
        }
        
        var handler = new ColorByParameterHandler();
        // The event is created here, within the command's API context, and handed to the window
        // with its handler.
        var externalEvent = ExternalEvent.Create(handler);

        var window = new frmColorByParameter(uiDoc, handler, externalEvent);
        var viewModel = window.DataContext as ColorByParameterViewModel;
        
        if (viewModel != null)
        {
            LoadParameters(viewModel);
            // The command ignores its argument and always reads the parameter name from the view
            // model.
            viewModel.LoadParameterCommand = new RelayCommand<object>(_ => ExecuteColorCommand(viewModel));
        }
        
        window.Show();
        return this.OkResult();
    }

    private static void LoadParameters(ColorByParameterViewModel viewModel)
    {
        var elements = new FilteredElementCollector(currentDoc, currentDoc!.ActiveView.Id)
            .WhereElementIsNotElementType()
            .ToList();

        // The set merges names shared by many elements; the result is sorted with the default
        // string comparer.
        var parameterNames = new HashSet<string>();
        
        foreach (var element in elements)
        {
            if (element.Parameters != null)
            {
                foreach (Parameter param in element.Parameters)
                {
                    if (param != null && !string.IsNullOrWhiteSpace(param.Definition?.Name))
                    {
                        parameterNames.Add(param.Definition.Name);
                    }
                }
            }
        }

        // Clearing first keeps repeated loads from duplicating entries.
        viewModel.AvailableParameters.Clear();
        foreach (var name in parameterNames.OrderBy(x => x))
        {
            viewModel.AvailableParameters.Add(name);
        }
    }

    private static void ExecuteColorCommand(ColorByParameterViewModel viewModel)
    {
        if (string.IsNullOrWhiteSpace(viewModel.ParameterName))
        {
            BsDialog.Warn(Properties.Resources.Please_enter_a_parameter_name);
            return;
        }

        parameterName = viewModel.ParameterName;
        viewModel.IsProcessing = true;
        viewModel.ProgressText = Properties.Resources.Getting_elements;
        // The work runs on the calling thread, so DoEvents lets the window repaint the progress
        // text between steps.
        Application.DoEvents();

        var elements = new FilteredElementCollector(currentDoc, currentDoc!.ActiveView.Id)
            .WhereElementIsNotElementType()
            .Where(a => a.LookupParameter(parameterName) != null)
            .ToList();

        if (elements.Count == 0)
        {
            viewModel.IsProcessing = false;
            BsDialog.Warn(Properties.Resources.No_elements_found_with_this_parameter);
            return;
        }

        var firstParam = elements[0].LookupParameter(parameterName);
        dynamic? paramKey = null;
        
        // Parameter.GUID throws for non-shared parameters, so the Definition is used as the key
        // instead; the dynamic key picks the value-reading overload at runtime.
        try
        {
            paramKey = firstParam.GUID;
        }
        catch
        {
            paramKey = firstParam.Definition;
        }

        viewModel.ProgressText = Properties.Resources.Collecting_distinct_values;
        Application.DoEvents();

        // Blank values are dropped after Distinct, so elements with a blank value end up in no
        // group.
        var distinctValues = elements
            .Select(e => RevitParameterBaseUtils.GetParameterValueAsString(e, paramKey))
            .Distinct()
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .ToList();

        viewModel.MaxProgress = distinctValues.Count;
        viewModel.CurrentProgress = 0;
        viewModel.ColorGroups.Clear();

        var colorIndex = 0;

        foreach (var value in distinctValues)
        {
            var groupValue = (string)value;
            viewModel.ProgressText = $"{Properties.Resources.Processing__}{colorIndex + 1}{Properties.Resources._of_}{distinctValues.Count}";
            // Receives the index before incrementing: for 3 values it shows 0, 1, 2 while the text
            // reads 1 of 3 to 3 of 3.
            viewModel.CurrentProgress = colorIndex++;
            Application.DoEvents();

            // Re-reads every element's value for each group, so the cost grows with values times
            // elements.
            var groupElements = elements
                .Where(e => RevitParameterBaseUtils.GetParameterValueAsString(e, paramKey) == groupValue)
                .ToList();

            var colorGroup = new ColorGroupModel
            {
                GroupName = groupValue,
                ElementCount = groupElements.Count,
                ElementIds = groupElements.Select(e => e.Id).ToList()
            };

            viewModel.ColorGroups.Add(colorGroup);
        }

        viewModel.IsProcessing = false;
        viewModel.ProgressText = Properties.Resources.Ready;
    }
}

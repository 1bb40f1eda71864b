/*
 * Runs the render tool from Revit. PreExecute rejects any active view that is not 3D. Execute
 * wires a RenderEventHandler into a Revit ExternalEvent, passes both with the UI document to
 * RenderViewModel, and opens frmRender without blocking.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.Render.Model;
using TaldaTix.Tools.Render.View;
using TaldaTix.Tools.Render.ViewModel;

namespace TaldaTix.Tools.Render
{
    [Transaction(TransactionMode.Manual)]
    public class Render : RevitBaseCommand
    {
        public override IRevitBaseCommandResult PreExecute()
        {
            if (doc.ActiveView.ViewType != ViewType.ThreeD)
            {
                return this.ErrorResult(Models.RevitCommandErrorCode.RevitCommandErrorCode.ONLY_WORK_IN_3D);
            }
            return this.OkResult();
        }

        public override IRevitBaseCommandResult Execute()
        {
            var renderEventHandler = new RenderEventHandler();

            // Revit API calls requested from a modeless window must be raised through this
            // external event, so the handler runs them in a valid API context.
            var externalEvent = ExternalEvent.Create(renderEventHandler);

            var renderViewModel = new RenderViewModel(uiDoc, externalEvent, renderEventHandler);

            var frmRender = new frmRender(renderViewModel);

            // Show is non-modal, so the command returns while the window stays open.
            frmRender.Show();

            return this.OkResult();
        }
    }
}

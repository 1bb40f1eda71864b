/*
 * Opens the QuickSheet window for the current document and returns success as soon as the window
 * is shown; if building the window throws, the exception message is returned as an error result
 * instead.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Extensions;
using TaldaTix.Models.RevitCommand;
using System;

namespace TaldaTix.Tools.QuickSheet
{
    /// <summary>
    /// 快速图纸命令 - 批量将视图和明细表添加到图纸
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class QuickSheet : RevitBaseCommand
    {
        public override IRevitBaseCommandResult Execute()
        {
            try
            {
                var form = new frmQuickSheetNew(doc);
                // Show opens the window without blocking, so Execute returns while the window
                // stays open.
                form.Show();
                return this.OkResult();
            }
            catch (Exception e)
            {
                return this.ErrorResult(e.Message);
            }
        }
    }
}

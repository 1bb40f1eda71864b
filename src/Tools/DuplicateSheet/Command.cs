/*
 * Entry command for batch sheet duplication. It collects every non-template sheet in the open
 * document, sorted by sheet number, and opens a modeless selection window that shares one handler
 * and external event kept in static fields. Show returns control to Revit at once, so the copying
 * itself happens later, when the window raises the external event.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Models.RevitCommand;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TaldaTix.Extensions;
using TaldaTix.Controls;

namespace TaldaTix.Tools.DuplicateSheet
{
    /// <summary>
    /// 批量复制图纸：收集项目中的图纸并显示选择窗口
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class DuplicateSheet : RevitBaseCommand
    {
        /// <summary>
        /// 按需创建ExternalEvent和Handler（静态保留引用）
        /// </summary>
        private static DuplicateSheetHandler _handler;
        private static ExternalEvent _externalEvent;

        /// <summary>
        /// 重写Execute方法
        /// </summary>
        public override IRevitBaseCommandResult Execute()
        {
            // 按需初始化ExternalEvent（首次执行时创建）
            if (_handler == null)
            {
                // Created on the first run only. Later runs, and every window they open, reuse the
                // same handler and event.
                _handler = new DuplicateSheetHandler();
                _externalEvent = ExternalEvent.Create(_handler);
            }

            // 收集项目中所有非样板图纸
            List<ViewSheet> sheets = new FilteredElementCollector(doc)
                .OfClass(typeof(ViewSheet))
                .Cast<ViewSheet>()
                .Where(x => !x.IsTemplate)
                .OrderBy(x => x.SheetNumber)
                .ToList();

            if (sheets.Count == 0)
            {
                BsDialog.Warn("未找到可复制的图纸");
                return this.OkResult();
            }

            // 显示图纸选择窗口
            frmDuplicateSheet form = new frmDuplicateSheet(uiDoc, _handler, _externalEvent, sheets);
            form.Show();

            return this.OkResult();
        }
    }
}

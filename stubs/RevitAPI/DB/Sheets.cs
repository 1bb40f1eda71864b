// Stand-in for Revit's API (sheets, viewports, schedules on sheets, text notes, family symbols): a sheet
// owns what is placed on it, as Revit's dependent elements; a view can stand on one sheet only.
namespace Autodesk.Revit.DB
{
    public enum ViewDuplicateOption { Duplicate, AsDependent, WithDetailing }

    public partial class FamilySymbol : ElementType
    {
        public FamilySymbol(Document document) : base(document) { }
    }

    public partial class FamilyInstance
    {
        public FamilySymbol Symbol => Document?.GetElement(TypeId) as FamilySymbol;
    }

    public partial class Element
    {
        /// <summary>The elements that belong to this one: for a view or sheet, those it owns.</summary>
        public ICollection<ElementId> GetDependentElements(ElementFilter filter)
            => Document.AllElements.Where(e => e.OwnerViewId == Id && (filter == null || filter.PassesElement(e))).Select(e => e.Id).ToList();

        public ElementId ChangeTypeId(ElementId typeId)
        {
            Document.AssertModifiable();
            TypeId = typeId;
            return Id;
        }
    }

    public partial class View
    {
        public bool CanBePrinted => ViewType != ViewType.Schedule && ViewType != ViewType.Internal && ViewType != ViewType.ProjectBrowser && ViewType != ViewType.SystemBrowser;

        /// <summary>A copy of the view (the stand-in copies its kind, scale and type; the detailing is not kept apart).</summary>
        public ElementId Duplicate(ViewDuplicateOption option)
        {
            Document.AssertModifiable();
            View copy = this is ViewSchedule ? new ViewSchedule(Document) : new View(Document, ViewType);
            copy.Name = Name + " Copy 1";
            copy.Scale = Scale;
            copy.TypeId = TypeId;
            return copy.Id;
        }
    }

    public partial class ViewSheet : View
    {
        public ViewSheet(Document document) : base(document, ViewType.DrawingSheet) { Category = document?.GetCategory(BuiltInCategory.OST_Sheets); }

        public string SheetNumber { get; set; } = string.Empty;

        /// <summary>A new sheet with an instance of the title block placed on it.</summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            document.AssertModifiable();
            int number = new FilteredElementCollector(document).OfClass(typeof(ViewSheet)).GetElementCount() + 1;
            ViewSheet sheet = new ViewSheet(document) { SheetNumber = "A" + number, Name = "Unnamed" };
            if (titleBlockTypeId != ElementId.InvalidElementId)
            {
                if (document.GetElement(titleBlockTypeId) is not FamilySymbol) throw new Exceptions.ArgumentException("The title block type is not valid.");
                new FamilyInstance(document) { TypeId = titleBlockTypeId, OwnerViewId = sheet.Id, Category = document.GetCategory(BuiltInCategory.OST_TitleBlocks) };
            }
            return sheet;
        }
    }

    public partial class Viewport : Element
    {
        private XYZ boxCenter;

        private Viewport(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_Viewports); }

        public ElementId ViewId { get; private set; }

        public ElementId SheetId { get; private set; }

        public XYZ GetBoxCenter() => boxCenter;

        public void SetBoxCenter(XYZ point) => boxCenter = point;

        /// <summary>Places the view on the sheet; as in Revit, a view already on a sheet cannot be placed again.</summary>
        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            document.AssertModifiable();
            if (document.GetElement(viewSheetId) is not ViewSheet || document.GetElement(viewId) is not View view || view is ViewSheet || view is ViewSchedule)
                throw new Exceptions.ArgumentException("The sheet or the view is not valid.");
            if (new FilteredElementCollector(document).OfClass(typeof(Viewport)).Cast<Viewport>().Any(v => v.ViewId == viewId))
                throw new Exceptions.ArgumentException("The view is already placed on a sheet.");
            return new Viewport(document) { ViewId = viewId, SheetId = viewSheetId, OwnerViewId = viewSheetId, boxCenter = point };
        }
    }

    public partial class ScheduleDefinition
    {
        public bool ShowHeaders { get; set; } = true;
    }

    public partial class ViewSchedule : View
    {
        public ViewSchedule(Document document) : base(document, ViewType.Schedule) { }

        public ScheduleDefinition Definition { get; } = new ScheduleDefinition();
    }

    public partial class ScheduleSheetInstance : Element
    {
        private ScheduleSheetInstance(Document document) : base(document) { }

        public ElementId ScheduleId { get; private set; }

        public XYZ Point { get; set; }

        /// <summary>Places the schedule on the sheet (a schedule may stand on several sheets).</summary>
        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin)
        {
            document.AssertModifiable();
            if (document.GetElement(viewSheetId) is not ViewSheet || document.GetElement(scheduleId) is not ViewSchedule)
                throw new Exceptions.ArgumentException("The sheet or the schedule is not valid.");
            return new ScheduleSheetInstance(document) { ScheduleId = scheduleId, OwnerViewId = viewSheetId, Point = origin };
        }
    }

    public partial class TextNote : TextElement
    {
        private TextNote(Document document) : base(document) { Category = document.GetCategory(BuiltInCategory.OST_TextNotes); }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            document.AssertModifiable();
            if (document.GetElement(viewId) is not View) throw new Exceptions.ArgumentException("The view is not valid.");
            return new TextNote(document) { OwnerViewId = viewId, Coord = position, Text = text, TypeId = typeId };
        }
    }
}

/*
 * Groups one text model per tool window into a single object, so one instance carries the strings
 * for every form and each window reads its own section through the matching property. Most
 * properties start as null and stay null until something assigns them, while a few are created
 * empty at construction, so code reading the uninitialized ones must expect null.
 */
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Language.Tool_Form;

namespace TaldaTix.Language
{
    public class ToolFormModel
    {
        /// <summary>
        /// Starts as null, like every property here without an initializer, so reading a member of
        /// it before assignment throws a NullReferenceException.
        /// </summary>
        public ExcelFormModel ExcelForm { get; set; }
        public AutoJoinFormModel AutoJoinForm { get; set; }
        public SearchElementFormModel SearchElementForm { get; set; }
        public AssignTextNoteFormModel AssignTextNoteForm { get; set; }
        public QuickSheetFormModel QuickSheetForm { get; set; }
        public WallPlasterFormModel WallPlasterForm { get; set; }
        public FloorPlasterFormModel FloorPlasterForm { get; set; }
        public CopyParameterFormModel CopyParameterForm { get; set; }
        public RebarShapeFormModel RebarShapeForm { get; set; }
        public RebarImageFormModel RebarImageForm { get; set; }
        public LineFromCadFormModel LineFromCadForm { get; set; }
        public FloorFromLineFormModel FloorFromLineForm { get; set; }
        public ColumnFromLineFormModel ColumnFromLineForm { get; set; }
        public LoginFormModel LoginForm { get; set; }
        public ConfirmFormModel ConfirmForm { get; set; }
        public DuplicateViewFormModel DuplicateViewForm { get; set; }
        public DuplicateSheetFormModel DuplicateSheetForm { get; set; }
        public RemindFormModel RemindForm { get; set; }
        public ColorByParameterFormModel ColorByParameterForm { get; set; }
        public ColorByCategoryFormModel ColorByCategoryForm { get; set; }
        public WishListErrorsFormModel WishListErrorsForm { get; set; }
        public UploadFamilyFormModel UploadFamilyForm { get; set; }
        public FormworkAreaFormModel FormworkAreaForm { get; set; }
        public SupportUsFormModel SupportUsForm { get; set; }
        public FormworkFormModel FormworkForm { get; set; }
        public FramingRebarFormModel FramingRebarForm { get; set; }
        /// <summary>
        /// This property gets a new instance at construction, so it is never null unless a setter
        /// assigns null; the same holds for the seven properties below that also use an
        /// initializer.
        /// </summary>
        public CommunityFormModel CommunityForm { get; set; } = new CommunityFormModel();
        public DiscordChatFormModel DiscordChatForm { get; set; }
        public ElementSelectionFormModel ElementSelectionForm { get; set; } = new ElementSelectionFormModel();
        public MeshRebarFormModel MeshRebarForm { get; set; } = new MeshRebarFormModel();
        public FoundationRebarFormModel FoundationRebarForm { get; set; } = new FoundationRebarFormModel();
        public ColumnRebarFormModel ColumnRebarForm { get; set; } = new ColumnRebarFormModel();
        public OpeningRebarFormModel OpeningRebarForm { get; set; } = new OpeningRebarFormModel();
        /// <summary>
        /// Unlike the surrounding properties, this name and RebarCanvas drop the Form suffix, so
        /// code that refers to them by name must use these exact spellings.
        /// </summary>
        public RebarPreviewFormModel RebarPreview { get; set; } = new RebarPreviewFormModel();
        public RebarCanvasFormModel RebarCanvas { get; set; } = new RebarCanvasFormModel();
        public DialogFormModel DialogForm { get; set; }
        public ProgressFormModel ProgressForm { get; set; }
        public BuildingGeneratorFormModel BuildingGeneratorForm { get; set; }
        public LicenseFormModel LicenseForm { get; set; }
    }
}

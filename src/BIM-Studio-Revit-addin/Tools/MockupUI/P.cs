/*
 * Holds the mockup UI texts as compile-time string constants. The tab and group names come first.
 * Each tool then has a Name, a one-sentence Desc and numbered Note entries, one for each part of
 * its mockup window. The class has no state and no methods, so callers read the members directly
 * and no call order applies. Because every member is const, an assembly that reads one carries a
 * copy of the value from its own build and shows a new text only after it is rebuilt. All values
 * are English; no language setting is consulted here.
 */
namespace TaldaTix.Tools.MockupUI
{
    /// <summary>Chuỗi của mockup UI: tab, nhóm, tên, mô tả và ghi chú của từng mockup.</summary>
    public static class P
    {
        // ===================== Tabs and groups =====================
        public const string TabSupport = "Support";
        /// <summary>
        /// Some member names and their values differ, so callers must bind to the member and not
        /// the text. TabStatical holds "Structure", TabFamilyAndView holds "Family Hub" and
        /// TabArchi holds "Architecture". Changing a value renames what the user sees without
        /// touching any caller.
        /// </summary>
        public const string TabSheet = "Sheet";
        public const string TabArchi = "Architecture";
        public const string TabStatical = "Structure";
        public const string TabModeling = "Modeling";
        public const string TabFamilyAndView = "Family Hub";
        public const string TabSite = "Site";
        public const string TabAi = "AI";
        public const string TabLicensing = "Licensing";
        /// <summary>
        /// ExtraPageTitle, ExtraPageGroup and SharedDialogs sit with the tabs but do not share the
        /// Tab prefix. Code that picks out tab members by prefix would miss them, while code that
        /// reads them by member name is unaffected.
        /// </summary>
        public const string ExtraPageTitle = "About Us";
        public const string ExtraPageGroup = "Account";
        public const string SharedDialogs = "Shared dialogs";

        /// <summary>
        /// Several group values repeat other values. GroupFamilyHub, TabFamilyAndView and
        /// NameFamilyHub all hold "Family Hub". GroupLicensing and TabLicensing both hold
        /// "Licensing", and GroupProgress equals NameProgress. They stay separate constants, so
        /// editing one leaves the others as they are, but any comparison by text cannot tell them
        /// apart.
        /// </summary>
        public const string GroupOutputAndDocument = "Output and document";
        public const string GroupSelectionTools = "Selection tools";
        public const string GroupTextAndVisualTools = "Text and visual tools";
        public const string GroupFamilyHub = "Family Hub";
        public const string GroupClipboard = "Clipboard";
        public const string GroupGeneration = "Generation";
        /// <summary>
        /// GroupPerspective holds "Views" and GroupShuttering holds "Shuttering", so the member
        /// name is not the displayed text. Searching the code for the displayed word will not find
        /// these members.
        /// </summary>
        public const string GroupPerspective = "Views";
        public const string GroupFinishes = "Finishes";
        public const string GroupSpaces = "Spaces";
        public const string GroupShuttering = "Shuttering";
        public const string GroupCommon = "Common";
        public const string GroupWallFloor = "Wall and floor";
        public const string GroupFoundation = "Foundation";
        public const string GroupOpening = "Opening";
        public const string GroupTools = "Tools";
        public const string GroupLineToElement = "Line to element";
        public const string GroupImageGenerator = "Image generator";
        public const string GroupMcp = "MCP";
        public const string GroupLicensing = "Licensing";
        public const string GroupSelection = "Selection";
        public const string GroupProgress = "Progress";
        public const string GroupConfirm = "Confirm";
        public const string GroupFeedback = "Feedback";

        // ===================== Support tab =====================
        public const string NameExportToExcel = "Export to Excel";
        /// <summary>
        /// Tools follow one pattern: NameX is the title and DescX is a single sentence. NoteX1,
        /// NoteX2 and so on describe the numbered parts of the mockup in order. Tools in this class
        /// have from one note (Divide Floor, Rebar Image, Language) to five (Framing Rebar), so
        /// code that lists notes must not assume a fixed count.
        /// </summary>
        public const string DescExportToExcel = "Export element schedules and parameters to an Excel file";
        public const string NoteExportToExcel1 = "Categories to export, each with a check box";
        public const string NoteExportToExcel2 = "Parameters of the checked categories become the columns";
        public const string NoteExportToExcel3 = "Export writes one worksheet per category";
        public const string NameAutoJoin = "Auto Join";
        public const string DescAutoJoin = "Join or unjoin element geometry by rules";
        public const string NoteAutoJoin1 = "Rules: the first category joins the second";
        public const string NoteAutoJoin2 = "Join or unjoin";
        public const string NoteAutoJoin3 = "Run on the whole model or on the selection";
        public const string NameQuickSelect = "Quick Select";
        public const string DescQuickSelect = "Find and select elements by category, parameter and value";
        public const string NoteQuickSelect1 = "Category, parameter and value";
        public const string NoteQuickSelect2 = "Condition: equals, contains, greater or less than";
        /// <summary>
        /// NoteQuickSelect2 names four conditions: equals, contains, greater than and less than.
        /// The text only describes them; nothing in this class evaluates a condition.
        /// </summary>
        public const string NoteQuickSelect3 = "Select shows how many elements were found";
        public const string NameAssignText = "Assign Text Note";
        public const string DescAssignText = "Write the text of a text note into a parameter of the selected elements";
        public const string NoteAssignText1 = "Parameter that receives the text";
        public const string NoteAssignText2 = "Overwrite existing values or keep them";
        public const string NameCopyParameter = "Copy Parameter";
        public const string DescCopyParameter = "Copy the value of one parameter into another";
        public const string NoteCopyParameter1 = "Source and target parameter";
        public const string NoteCopyParameter2 = "Selected elements or the whole category";
        public const string NameColorParameter = "Color by Parameter";
        public const string DescColorParameter = "Colour the elements in the view by the values of a parameter";
        public const string NoteColorParameter1 = "Category and parameter";
        public const string NoteColorParameter2 = "One colour per value";
        public const string NameColorByCategory = "Color by Category";
        public const string DescColorByCategory = "Colour the elements in the view by category";
        public const string NoteColorByCategory1 = "One colour per category in the view";
        public const string NoteColorByCategory2 = "Apply or clear the colours";
        public const string NameOneClick = "One-click tools";
        public const string DescOneClick = "Tools that run at once, without a window";
        public const string NoteOneClick1 = "One button per tool";
        /// <summary>
        /// NoteOneClick2, NoteDivideFloor1 and NoteLanguage1 are the notes that begin with "Not
        /// migrated yet". That status reaches the user only as note text; this class has no flag
        /// for it.
        /// </summary>
        public const string NoteOneClick2 = "Not migrated yet";

        // ===================== Sheet =====================
        public const string NameDuplicateSheet = "Duplicate Sheet";
        public const string DescDuplicateSheet = "Duplicate sheets with their views and schedules";
        public const string NoteDuplicateSheet1 = "Sheets to duplicate, each with a check box";
        /// <summary>
        /// NoteDuplicateSheet2 and NoteDuplicateView3 both list the same three duplicate modes: as
        /// is, with detailing and as dependent. They are separate constants, so a change of wording
        /// must be made in both to keep the two tools alike.
        /// </summary>
        public const string NoteDuplicateSheet2 = "Duplicate the views: as is, with detailing or as dependent";
        public const string NoteDuplicateSheet3 = "Prefix and suffix of the new sheet numbers";
        public const string NameQuickSheet = "Quick Sheet";
        public const string DescQuickSheet = "Create sheets from the selected views";
        /// <summary>
        /// NoteQuickSheet1 and NoteQuickSheet2 describe a two-list layout in which Add and Remove
        /// move views between the lists. NoteQuickSheet3 adds the title block and viewport type.
        /// </summary>
        public const string NoteQuickSheet1 = "Available views on the left, selected views on the right";
        public const string NoteQuickSheet2 = "Add and Remove move views between the lists";
        public const string NoteQuickSheet3 = "Title block and viewport type";
        public const string NameDuplicateView = "Duplicate View";
        public const string DescDuplicateView = "Duplicate several views at once";
        public const string NoteDuplicateView1 = "Views with their sheet number and name";
        public const string NoteDuplicateView2 = "The marked views start selected";
        public const string NoteDuplicateView3 = "Duplicate as is, with detailing or as dependent";

        // ===================== Architecture =====================
        public const string NameWallPlaster = "Wall Plaster";
        public const string DescWallPlaster = "Create plaster layers on the faces of the selected walls";
        public const string NoteWallPlaster1 = "Wall type of the plaster";
        /// <summary>
        /// The two plaster tools take different inputs according to their notes. Wall Plaster has
        /// three notes: a wall type, a face choice (interior, exterior or both) and an offset.
        /// Floor Plaster has two: a floor type and an offset.
        /// </summary>
        public const string NoteWallPlaster2 = "Faces: interior, exterior or both";
        public const string NoteWallPlaster3 = "Offset from the wall face";
        public const string NameFloorPlaster = "Floor Plaster";
        public const string DescFloorPlaster = "Create plaster layers under the selected floors";
        public const string NoteFloorPlaster1 = "Floor type of the plaster";
        public const string NoteFloorPlaster2 = "Offset from the floor";
        /// <summary>
        /// The name and note prefixes differ here. NameSpaceSeparation holds "Divide Floor", but
        /// its only note is NoteDivideFloor1, so pairing a Name with its notes by prefix would not
        /// find it. NameBeamSlabRebar and DescBeamSlabRebar likewise pair with NoteFramingRebar1 to
        /// NoteFramingRebar5.
        /// </summary>
        public const string NameSpaceSeparation = "Divide Floor";
        public const string DescSpaceSeparation = "Divide a floor into parts along the selected lines";
        public const string NoteDivideFloor1 = "Not migrated yet: the floor and the lines are picked in Revit";

        // ===================== Structural =====================
        public const string NameFormwork = "Formwork";
        public const string DescFormwork = "Model formwork and compute its area for the selected elements";
        public const string NoteFormwork1 = "Faces to cover per category: top, bottom, side";
        /// <summary>
        /// NoteFormwork2 describes a colour built from RGB sliders with a preview. NoteFormwork3
        /// states that Create both models the formwork and computes its area.
        /// </summary>
        public const string NoteFormwork2 = "Formwork colour from the RGB sliders, with a preview";
        public const string NoteFormwork3 = "Create models the formwork and computes its area";
        public const string NameBeamSlabRebar = "Framing Rebar";
        public const string DescBeamSlabRebar = "Place main bars and stirrups in the selected beams";
        /// <summary>
        /// NoteFramingRebar1 describes a step list on the left with the selected step's page on the
        /// right. Notes 2 to 4 give each step's inputs and note 5 the final action, which makes
        /// this the longest note set in the class.
        /// </summary>
        public const string NoteFramingRebar1 = "Steps on the left; the selected step's page on the right";
        public const string NoteFramingRebar2 = "Main bars: top and bottom diameter and count";
        public const string NoteFramingRebar3 = "Stirrups: diameter and spacing";
        public const string NoteFramingRebar4 = "Additional bars: support and side bars";
        public const string NoteFramingRebar5 = "Create places the rebar in the selected beams";
        public const string NameColumnRebar = "Column Rebar";
        public const string DescColumnRebar = "Place main bars and ties in the selected columns";
        public const string NoteColumnRebar1 = "Section: rectangular or round";
        public const string NoteColumnRebar2 = "Main bars: diameter and count per side";
        public const string NoteColumnRebar3 = "Ties: diameter and spacing";
        public const string NoteColumnRebar4 = "Create places the rebar in the selected columns";
        public const string NameWallFloorRebar = "Floor and Wall Rebar";
        public const string DescWallFloorRebar = "Place rebar meshes in the selected floors or walls";
        public const string NoteWallFloorRebar1 = "Floor or wall";
        public const string NoteWallFloorRebar2 = "Mesh per direction: diameter and spacing";
        /// <summary>
        /// NoteWallFloorRebar3 and NoteFoundationRebar3 both hold just "Cover". They are two
        /// constants with equal values, so either can change alone.
        /// </summary>
        public const string NoteWallFloorRebar3 = "Cover";
        public const string NameFoundationRebar = "Foundation Rebar";
        public const string DescFoundationRebar = "Place rebar in the selected foundations";
        public const string NoteFoundationRebar1 = "Foundation or pile";
        public const string NoteFoundationRebar2 = "Bottom and top mesh: diameter and spacing";
        public const string NoteFoundationRebar3 = "Cover";
        public const string NameOpeningRebar = "Opening Rebar";
        public const string DescOpeningRebar = "Place trimming bars around openings in walls and floors";
        public const string NoteOpeningRebar1 = "Bars along each side: count and diameter";
        public const string NoteOpeningRebar2 = "Diagonal bars at the corners";
        public const string NoteOpeningRebar3 = "Anchorage length";
        public const string NameRebarSolid = "Rebar Shape";
        public const string DescRebarSolid = "Show the shape and dimensions of the selected rebar";
        public const string NoteRebarSolid1 = "Show the shape";
        public const string NoteRebarSolid2 = "Show the dimensions";
        public const string NameRebarImage = "Rebar Image";
        public const string DescRebarImage = "Create images of rebar shapes and add them to the rebar";
        /// <summary>
        /// NoteRebarImage1 is the only note of Rebar Image. It names two inputs: image size and
        /// text height.
        /// </summary>
        public const string NoteRebarImage1 = "Image size and text height";

        // ===================== Modeling =====================
        public const string NameCadToLine = "Line from CAD";
        public const string DescCadToLine = "Create model lines from the layers of a CAD drawing";
        /// <summary>
        /// NoteCadToLine1 says the marked CAD layers start selected, as NoteDuplicateView2 says of
        /// marked views. The preselection itself is not done here.
        /// </summary>
        public const string NoteCadToLine1 = "CAD layers; the marked layers start selected";
        public const string NoteCadToLine2 = "Line style of the new model lines";
        public const string NameLineToSlab = "Floor from Line";
        public const string DescLineToSlab = "Create floors from closed loops of lines";
        public const string NoteLineToSlab1 = "Floor type";
        public const string NoteLineToSlab2 = "Level and offset";
        public const string NoteLineToSlab3 = "Pick the lines, then Create";
        public const string NameLineToColumn = "Column from Line";
        public const string DescLineToColumn = "Create columns from the outlines of lines";
        public const string NoteLineToColumn1 = "Column type";
        public const string NoteLineToColumn2 = "Rotate the columns with the lines";
        /// <summary>
        /// NoteLineToColumn3 gives the width rule. A rotated column takes a typed width, while an
        /// unrotated one takes its width from the column type in NoteLineToColumn1.
        /// </summary>
        public const string NoteLineToColumn3 = "Rotated: the width is typed; otherwise it comes from the type";

        // ===================== Family =====================
        public const string NameFamilyHub = "Family Hub";
        public const string DescFamilyHub = "Browse, download and load families";
        public const string NoteFamilyHub1 = "Search and category";
        public const string NoteFamilyHub2 = "Families found";
        public const string NoteFamilyHub3 = "Load the selected family into the project";
        public const string NoteFamilyHub4 = "Upload a family of your own";

        // ===================== Site =====================
        public const string NameBuildingModel = "Building Generator";
        public const string DescBuildingModel = "Create buildings, roads and terrain around a location from map data";
        /// <summary>
        /// NoteBuildingModel1 lists latitude, longitude and radius as the location inputs, but no
        /// unit is given for any of them. NoteBuildingModel3 places the height value beside its
        /// slider.
        /// </summary>
        public const string NoteBuildingModel1 = "Location: latitude, longitude and radius";
        public const string NoteBuildingModel2 = "What to create: buildings, roads, terrain";
        public const string NoteBuildingModel3 = "Height per layer, shown beside the slider";

        // ===================== AI =====================
        public const string NameRender = "Render";
        public const string DescRender = "Render the active view with AI";
        public const string NoteRender1 = "Prompt";
        public const string NoteRender2 = "Style";
        public const string NoteRender3 = "Rendered image and the Render button";
        public const string NameMcpConnector = "MCP Connector";
        public const string DescMcpConnector = "Let AI assistants work with the model through MCP";
        public const string NoteMcpConnector1 = "Server status and port";
        /// <summary>
        /// The MCP Connector notes name a server status, a port, and start and stop actions. No
        /// port value is defined in this class.
        /// </summary>
        public const string NoteMcpConnector2 = "Start or stop the server";

        // ===================== About =====================
        public const string NameLanguage = "Language";
        /// <summary>
        /// DescLanguage tells the user that a change applies only after Revit restarts.
        /// NoteLanguage1 offers English or Vietnamese and marks the tool as not migrated.
        /// </summary>
        public const string DescLanguage = "Change the language (applies after Revit restarts)";
        public const string NoteLanguage1 = "Not migrated yet: English or Tiếng Việt";
        public const string NameCommunity = "Community";
        public const string DescCommunity = "Chat with the TaldaTix community";
        public const string NoteCommunity1 = "Messages";
        public const string NoteCommunity2 = "Message box and Send";
        public const string NameLogin = "Login";
        public const string DescLogin = "Sign in to TaldaTix";
        public const string NoteLogin1 = "Email and password";
        public const string NoteLogin2 = "Sign in with Google or Facebook";

        // ===================== Licensing =====================
        public const string NameLockedTool = "Locked tool";
        /// <summary>
        /// The Licensing entries are declared in the order of a purchase. They run from a locked
        /// tool or mixed selection, through the licence list, checkout, payment and activation, to
        /// the expiry reminder.
        /// </summary>
        public const string DescLockedTool = "A tool without a licence is opened";
        public const string NoteLockedTool1 = "The tool that needs a licence";
        public const string NoteLockedTool2 = "Start a trial or see the prices";
        public const string NoteLockedTool3 = "Not now closes the window";
        public const string NameMixedSelection = "Mixed selection";
        public const string DescMixedSelection = "Some of the selected tools have no licence";
        public const string NoteMixedSelection1 = "Selected tools with their licence";
        public const string NoteMixedSelection2 = "Tools without a licence are marked";
        public const string NoteMixedSelection3 = "Buy the missing licences";
        public const string NameLicences = "Licences";
        public const string DescLicences = "Your TaldaTix licences";
        public const string NoteLicences1 = "Licensed tools with their icons";
        public const string NoteLicences2 = "Expiry date of each licence";
        public const string NoteLicences3 = "Buy more";
        public const string NameCheckout = "Checkout";
        public const string DescCheckout = "Choose the tools and the period to buy";
        /// <summary>
        /// NoteCheckout1 names three period choices: yearly, months or years. NoteCheckout2 and
        /// NoteCheckout3 describe the price and the new expiry date as following from that period.
        /// </summary>
        public const string NoteCheckout1 = "Period: yearly, months or years";
        public const string NoteCheckout2 = "Tools to buy with their price for the period";
        public const string NoteCheckout3 = "Order, total and the new expiry date";
        public const string NamePayment = "Payment";
        public const string DescPayment = "Pay for the order";
        public const string NotePayment1 = "Payment method: card or bank transfer";
        public const string NotePayment2 = "Pay the total";
        public const string NameActivated = "Activated";
        public const string DescActivated = "The licence is active";
        public const string NoteActivated1 = "Licence activated";
        public const string NoteActivated2 = "Tools unlocked and their expiry date";
        public const string NameReminders = "Reminders";
        public const string DescReminders = "A licence is about to expire";
        /// <summary>
        /// NoteReminders1 speaks of days left before expiry. NoteReminders2 offers Renew or a later
        /// reminder; no day count is fixed here.
        /// </summary>
        public const string NoteReminders1 = "Days left before the licence expires";
        public const string NoteReminders2 = "Renew or remind me later";

        // ===================== Shared dialog =====================
        public const string NameSelectElements = "Select elements";
        public const string DescSelectElements = "Pick the elements a tool works on";
        public const string NoteSelectElements1 = "Category filter";
        public const string NoteSelectElements2 = "Pick in the model or select all in the view";
        public const string NoteSelectElements3 = "Number of selected elements";
        public const string NameProgress = "Progress";
        public const string DescProgress = "Progress of a long task";
        public const string NoteProgress1 = "Progress bar with done and total";
        public const string NoteProgress2 = "Cancel";
        public const string NameConfirm = "Confirm";
        public const string DescConfirm = "Ask before an action that cannot be undone";
        public const string NoteConfirm1 = "Question, details and two buttons";
        /// <summary>
        /// NoteConfirm2 ties the danger button to destructive actions, which matches DescConfirm's
        /// case of an action that cannot be undone.
        /// </summary>
        public const string NoteConfirm2 = "A destructive action uses the danger button";
        public const string NameFeedback = "Feedback";
        public const string DescFeedback = "Toasts and message dialogs";
        /// <summary>
        /// NoteFeedback1 describes toasts that stack and fade on their own, one per tone. The two
        /// seconds in NoteFeedback4 are only text; this class holds no timing value.
        /// </summary>
        public const string NoteFeedback1 = "A toast per tone; toasts stack and fade on their own";
        public const string NoteFeedback2 = "The danger toast has an action (Why?)";
        public const string NoteFeedback3 = "Message, confirm and error dialogs";
        public const string NoteFeedback4 = "A button busy for two seconds";
    }
}

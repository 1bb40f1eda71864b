/*
 * Registers the add-in with Revit. At startup it records the host version, loads the UI strings
 * from an embedded JSON resource, and builds the ribbon tab with its panels, push buttons and
 * split buttons. It then restores or clears the saved sign-in and registers three dockable panes.
 * Each button is bound to a command class in this assembly by its full type name, so the ribbon
 * only wires commands and does no tool work itself. Panel references live in static fields so
 * disableAllTab and enableAllTab can grey out or restore the tool panels according to sign-in
 * state. At shutdown it saves settings, stops analytics, posts collected Revit errors and ends the
 * update routine.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using TaldaTix.Controls;
using TaldaTix.Helper.AssemblyLoader;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.HTTP_Services.Announcement;
using TaldaTix.HTTP_Services.Extensions;
using TaldaTix.HTTP_Services.Model_Management;
using TaldaTix.HTTP_Services.RevitErrors;
using TaldaTix.HTTPServices.Analytics;
using TaldaTix.HTTPServices.Auth;
using TaldaTix.Language;
using TaldaTix.Models.RevitError;
using TaldaTix.Services.Login;
using TaldaTix.Tools.AssignText;
using TaldaTix.Tools.AutoJoin;
using TaldaTix.Tools.BuildingGenerator;
using TaldaTix.Tools.CadToLine;
using TaldaTix.Tools.ChangeLanguage;
using TaldaTix.Tools.ColorByCategory;
using TaldaTix.Tools.ColorByParameter;
using TaldaTix.Tools.ClearColor;
using TaldaTix.Tools.ColumnRebar;
using TaldaTix.Tools.CopyParameter;
using TaldaTix.Tools.DeleteRebarImage;
using TaldaTix.Tools.DiscordChat;
using TaldaTix.Tools.DivideFloor;
using TaldaTix.Tools.DuplicateSheet;
using TaldaTix.Tools.DuplicateView;
using TaldaTix.Tools.ExportToExcel;
using TaldaTix.Tools.FamilyHub;
using TaldaTix.Tools.FloorPlaster;
using TaldaTix.Tools.FloorRebar;
using TaldaTix.Tools.Formwork.Commands;
using TaldaTix.Tools.FoundationRebar;
using TaldaTix.Tools.FramingRebar;
using TaldaTix.Tools.Gipsy;
using TaldaTix.Tools.Gipsy.Views;
using TaldaTix.Tools.HighlightWarning;
using InternalExternalEvent = TaldaTix.Tools.InternalExternalEvent;
using TaldaTix.Tools.LineToColumn;
using TaldaTix.Tools.LineToSlab;
using TaldaTix.Tools.Login;
using TaldaTix.Tools.LocationByGrid;
using TaldaTix.Tools.ManageLicense;
using TaldaTix.Tools.MCPConnector;
using TaldaTix.Tools.MCPConnector.Views;
using TaldaTix.Tools.OpeningRebar;
using TaldaTix.Tools.QuickSelect;
using TaldaTix.Tools.QuickSheet;
using TaldaTix.Tools.RebarImage;
using TaldaTix.Tools.Render;
using TaldaTix.Tools.RebarShape;
using TaldaTix.Tools.RemindModal;
using TaldaTix.Tools.UnhideElements;
using TaldaTix.Tools.Updates;
using TaldaTix.Tools.WallPlaster;
using TaldaTix.Tools.WallRebar;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Resource = TaldaTix.Properties.Resources;


using RevitApplication = Autodesk.Revit.Creation.Application;
using TaldaTix.Extensions;
using System.Reflection;
using System.Windows;
using TaldaTix.Tools.Formwork;
using System.Text.Json;

namespace TaldaTix
{
    /// <summary>
    /// Revit creates this class as an external application and calls OnStartup when it loads the
    /// add-in and OnShutdown when it closes.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCurrentJournalingMode)]
    public class Application : IExternalApplication
    {
        /// <summary>
        /// Handler and event shared with the family hub pane; both are created once in
        /// InitializeFamilyHub and stay static so commands can raise the same event.
        /// </summary>
        public static InternalExternalEvent.RequestHandler requestHandler;
        public static ExternalEvent externalEvent;
        /// <summary>
        /// Errors gathered here during the session are posted in a single batch from OnShutdown,
        /// and only when the list is not empty.
        /// </summary>
        public static List<RevitErrorPostModel> RevitErrors = new List<RevitErrorPostModel>();
        /// <summary>
        /// Every push button is given this assembly path together with a command's full type name,
        /// so Revit loads the command classes from this same DLL.
        /// </summary>
        public static string AddInPath = typeof(Application).Assembly.Location;
        public static string AddInFolder = Path.GetDirectoryName(AddInPath);
        /// <summary>
        /// The three version strings stay null until OnStartup fills them from the controlled
        /// application; code that reads them earlier sees null.
        /// </summary>
        public static string RevitVersionName = null;
        public static string RevitVersionNumber = null;
        public static string RevitVersionBuild = null;

        /// <summary>
        /// Each panel field holds the ribbon panel it is named for after OnStartup, either an
        /// existing panel found by name or a newly created one.
        /// </summary>
        public static RibbonPanel Panel_Arc00 = null;

        public static RibbonPanel Panel_Arc0 = null;

        public static RibbonPanel Panel_Arc01 = null;

        public static RibbonPanel Panel_Arc1 = null;

        public static RibbonPanel Panel_Arc2 = null;

        public static RibbonPanel Panel_Arc3 = null;

        public static RibbonPanel Panel_Arc4 = null;

        public static RibbonPanel Panel_Arc5 = null;

        public static RibbonPanel Panel_Arc6 = null;

        public static RibbonPanel Panel_Arc7 = null;

        public static RibbonPanel Panel_MCP = null;

        /// <summary>
        /// The sign-in panel is kept apart from the tool panels: disableAllTab and enableAllTab
        /// never touch it, so license, language, login and update buttons stay usable while signed
        /// out.
        /// </summary>
        public static RibbonPanel Panel_Login = null;

        private DockablePaneId _dockablePaneId;

        public DockablePaneId dockablePaneId { get => _dockablePaneId; set => _dockablePaneId = value; }

        /// <summary>
        /// The order of steps matters: the version must be read before the device name and
        /// analytics use it, and the language model must be loaded before any panel or button label
        /// is read from it.
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            RevitVersionName = application.ControlledApplication.VersionName;
            RevitVersionNumber = application.ControlledApplication.VersionNumber;
            RevitVersionBuild = application.ControlledApplication.VersionBuild;
            // The device name joins the machine name and the Revit version number with no
            // separator, for example "PC01" and "2024" give "PC012024", so one machine reports a
            // different name for each Revit version.
            OidcAuthService.DeviceName = Environment.MachineName + RevitVersionNumber;
            ToolAnalyticsService.Initialize(RevitVersionNumber);
            // On each Revit theme change the add-in's own theme is re-synced through
            // BsTheme.FollowRevit.
            application.ThemeChanged += (s, a) => BsTheme.FollowRevit();
            var assemblyLoader = new AssemblyLoader();

            string path;

            // Only an exact match with Env.EN selects English; any other stored value, including
            // an empty one, falls through to the Vietnamese resource.
            if(Properties.Settings.Default.language == Env.EN)
            {
                path = Env.EN_language_path;
                // The strings come from a manifest resource embedded in this assembly, read whole
                // and deserialized into the shared LanguageModel instance that every later label
                // lookup reads.
                using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                using (var reader = new StreamReader(stream))
                {
                    LanguageModel.Instance = JsonSerializer.Deserialize<LanguageModel>(reader.ReadToEnd());
                }
            }
            else
            {
                path = Env.VI_language_path;
                using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(path))
                using (var reader = new StreamReader(stream))
                {
                    LanguageModel.Instance = JsonSerializer.Deserialize<LanguageModel>(reader.ReadToEnd());
                }
            }

            var bim = Env.TaldaTix;

            // Any exception from creating the tab is caught and ignored, and startup then goes on
            // to add panels to whatever tab already carries this name.
            try
            {
                application.CreateRibbonTab(bim);
            }
            catch (Exception ex)
            {

            }

            // The panel list is fetched once, before any panel below is created, so each lookup
            // only finds panels that already existed when startup began.
            var panels = application.GetRibbonPanels();

            // Each panel follows the same pattern: look it up by its localized name, create it on
            // the tab when the IsNotNull check says none was found, then add its buttons.
            Panel_Arc00 = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.ExportPanel.Name).FirstOrDefault();

            if (!Panel_Arc00.IsNotNull())
            {
                Panel_Arc00 = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.ExportPanel.Name);
            }

            RibbonUtils.AddSinglePushButton(Panel_Arc00, LanguageModel.Instance.RibbonPanel.ExportPanel.ExportName, AddInPath, typeof(ExportToExcel).FullName, Resource.excel, LanguageModel.Instance.RibbonPanel.ExportPanel.ExportInstruct);

            Panel_Arc0 = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.SupportPanel.Name).FirstOrDefault();

            if (!Panel_Arc0.IsNotNull())
            {
                Panel_Arc0 = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.SupportPanel.Name);
            }

            // The trailing Env link argument passed to some buttons is an extra help link for that
            // tool; buttons without one pass nothing.
            RibbonUtils.AddSinglePushButton(Panel_Arc0, LanguageModel.Instance.RibbonPanel.SupportPanel.AutoJoinName, AddInPath, typeof(AutoJoin).FullName, Resource.join, LanguageModel.Instance.RibbonPanel.SupportPanel.AutoJoinInstruct, Env.AutoJoinLink);

            RibbonUtils.AddSinglePushButton(Panel_Arc0, LanguageModel.Instance.RibbonPanel.SupportPanel.SearchElementName, AddInPath, typeof(QuickSelect).FullName, Resource.filter, LanguageModel.Instance.RibbonPanel.SupportPanel.SearchElementInstruct);

            RibbonUtils.AddSinglePushButton(Panel_Arc0, LanguageModel.Instance.RibbonPanel.SupportPanel.UnhideElementsName, AddInPath, typeof(UnhideElements).FullName, Resource.unhide_elements, LanguageModel.Instance.RibbonPanel.SupportPanel.UnhideElementsInstruct);

            RibbonUtils.AddSinglePushButton(Panel_Arc0, LanguageModel.Instance.RibbonPanel.SupportPanel.HighLightWarningName, AddInPath, typeof(HighlightWarning).FullName, Resource.highlight_warning, LanguageModel.Instance.RibbonPanel.SupportPanel.HighLightWarningInstruct);

            RibbonUtils.AddSinglePushButton(Panel_Arc0, LanguageModel.Instance.RibbonPanel.SupportPanel.LocationByGridName, AddInPath, typeof(LocationByGrid).FullName, Resource.location_by_grid, LanguageModel.Instance.RibbonPanel.SupportPanel.LocationByGridInstruct);

            RibbonUtils.AddSinglePushButton(Panel_Arc0, LanguageModel.Instance.RibbonPanel.SupportPanel.AssignTextNoteName, AddInPath, typeof(AssignText).FullName, Resource.assign_textnote, LanguageModel.Instance.RibbonPanel.SupportPanel.AssignTextNoteInstruct, Env.AssignTextNoteLink);

            RibbonUtils.AddSinglePushButton(Panel_Arc0, LanguageModel.Instance.RibbonPanel.SupportPanel.CopyParameterName, AddInPath, typeof(CopyParameter).FullName, Resource.copy_parameter, LanguageModel.Instance.RibbonPanel.SupportPanel.CopyParameterInstruct);

            // The three color tools share one split button and one help link; the parameter and
            // category entries also share the same icon.
            SplitButton colorSplitButton = RibbonUtils.AddSplitButton(Env.ColorBtnSplit, Panel_Arc0);

            RibbonUtils.AddPushButtonInSplitButton(colorSplitButton,LanguageModel.Instance.RibbonPanel.SupportPanel.ColorByParameterName,AddInPath,typeof(ColorByParameter).FullName,Resource.color_by_parameter,LanguageModel.Instance.RibbonPanel.SupportPanel.ColorByParameterInstruct,Env.ColorBtnLink);
            RibbonUtils.AddPushButtonInSplitButton(colorSplitButton, LanguageModel.Instance.RibbonPanel.SupportPanel.ColorByCategoryName, AddInPath, typeof(ColorByCategory).FullName, Resource.color_by_parameter, LanguageModel.Instance.RibbonPanel.SupportPanel.ColorByCategoryInstruct, Env.ColorBtnLink);

            RibbonUtils.AddPushButtonInSplitButton(colorSplitButton, LanguageModel.Instance.RibbonPanel.SupportPanel.ClearColorName, AddInPath, typeof(ClearColor).FullName, Resource.erase, LanguageModel.Instance.RibbonPanel.SupportPanel.ClearColorInstruct, Env.ColorBtnLink);

            // Sheet and view tools: duplicate sheet, quick sheet and duplicate view.
            Panel_Arc01 = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.SheetPanel.Name).FirstOrDefault();

            if (!Panel_Arc01.IsNotNull())
            {
                Panel_Arc01 = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.SheetPanel.Name);
            }

            RibbonUtils.AddSinglePushButton(Panel_Arc01, LanguageModel.Instance.RibbonPanel.SheetPanel.DuplicateSheetName, AddInPath, typeof(DuplicateSheet).FullName, Resource.duplicate, LanguageModel.Instance.RibbonPanel.SheetPanel.DuplicateSheetInstruct);

            RibbonUtils.AddSinglePushButton(Panel_Arc01, LanguageModel.Instance.RibbonPanel.SheetPanel.QuickSheetName, AddInPath, typeof(QuickSheet).FullName, Resource.quick_sheet, LanguageModel.Instance.RibbonPanel.SheetPanel.QuickSheetInstruct);

            RibbonUtils.AddSinglePushButton(Panel_Arc01, LanguageModel.Instance.RibbonPanel.SheetPanel.DuplicateViewName, AddInPath, typeof(DuplicateView).FullName, Resource.duplicate_view, LanguageModel.Instance.RibbonPanel.SheetPanel.DuplicateViewInstruct, Env.DuplicateViewLink);

            Panel_Arc1 = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.ArchitecturePanel.Name).FirstOrDefault();

            if (!Panel_Arc1.IsNotNull())
            {
                Panel_Arc1 = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.ArchitecturePanel.Name);
            }

            RibbonUtils.AddSinglePushButton(Panel_Arc1, LanguageModel.Instance.RibbonPanel.ArchitecturePanel.WallPlasterName, AddInPath, typeof(WallPlaster).FullName, Resource.wall_plaster, LanguageModel.Instance.RibbonPanel.ArchitecturePanel.WallPlasterInstruct);

            // The floor plaster button passes its name as the tooltip text as well, so its tooltip
            // shows the same string as its label.
            RibbonUtils.AddSinglePushButton(Panel_Arc1, LanguageModel.Instance.RibbonPanel.ArchitecturePanel.FloorPlasterName, AddInPath, typeof(FloorPlaster).FullName, Resource.floor_plaster, LanguageModel.Instance.RibbonPanel.ArchitecturePanel.FloorPlasterName);

            RibbonUtils.AddSinglePushButton(Panel_Arc1, LanguageModel.Instance.RibbonPanel.ArchitecturePanel.DivideFloorName, AddInPath, typeof(DivideFloor).FullName, Resource.divide_floor, LanguageModel.Instance.RibbonPanel.ArchitecturePanel.DivideFloorInstruct, Env.DivideFloorLink);

            Panel_Arc2 = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.StructuralPanel.Name).FirstOrDefault();

            if (!Panel_Arc2.IsNotNull())
            {
                Panel_Arc2 = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.StructuralPanel.Name);
            }

            RibbonUtils.AddSinglePushButton(Panel_Arc2, LanguageModel.Instance.RibbonPanel.StructuralPanel.FormworkAreaName, AddInPath, typeof(Formwork).FullName, Resource.formwork_area, LanguageModel.Instance.RibbonPanel.StructuralPanel.FormworkAreaInstruct, Env.FormWorkLink);

            // Each rebar split button pairs a basic and an advanced command under one drop-down;
            // both entries reuse the same icon and differ in help link.
            SplitButton framingRebarSplitButton = RibbonUtils.AddSplitButton(Env.FrameSplitButton,Panel_Arc2);

            RibbonUtils.AddPushButtonInSplitButton(framingRebarSplitButton,LanguageModel.Instance.RibbonPanel.StructuralPanel.FramingRebarName, AddInPath, typeof(FramingRebar2).FullName, Resource.frame_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.FramingRebarInstruct, Env.TaldaTixHelperLink);
            RibbonUtils.AddPushButtonInSplitButton(framingRebarSplitButton, LanguageModel.Instance.RibbonPanel.StructuralPanel.AdvancedFramingRebarName, AddInPath, typeof(AdvancedFramingRebar).FullName, Resource.frame_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.AdvancedFramingRebarInstruct, Env.AdvanceRebarHelper);



            SplitButton columnRebarSplitButton = RibbonUtils.AddSplitButton(Env.ColumnSplitButton, Panel_Arc2);

            RibbonUtils.AddPushButtonInSplitButton(columnRebarSplitButton, LanguageModel.Instance.RibbonPanel.StructuralPanel.ColumnRebarName, AddInPath, typeof(ColumnRebar).FullName, Resource.column_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.ColumnRebarInstruct, Env.TaldaTixHelperLink);
            RibbonUtils.AddPushButtonInSplitButton(columnRebarSplitButton, LanguageModel.Instance.RibbonPanel.StructuralPanel.AdvancedColumnRebarName, AddInPath, typeof(AdvancedColumnRebar).FullName, Resource.column_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.AdvancedColumnRebarInstruct, Env.AdvanceRebarHelper);


            RibbonUtils.AddSinglePushButton(Panel_Arc2, LanguageModel.Instance.RibbonPanel.StructuralPanel.FloorRebarName, AddInPath, typeof(FloorRebar).FullName, Resource.floor_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.FloorRebarInstruct, Env.AdvanceRebarHelper);

            RibbonUtils.AddSinglePushButton(Panel_Arc2,LanguageModel.Instance.RibbonPanel.StructuralPanel.WallRebarName, AddInPath, typeof(WallRebar).FullName, Resource.wall_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.WallRebarInstruct, Env.AdvanceRebarHelper);


            SplitButton foundationRebarSplitButton = RibbonUtils.AddSplitButton(Env.FoundationSplitButton, Panel_Arc2);

            RibbonUtils.AddPushButtonInSplitButton(foundationRebarSplitButton, LanguageModel.Instance.RibbonPanel.StructuralPanel.FoundationRebarName, AddInPath, typeof(CommonFoundationRebar).FullName, Resource.foundation_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.FoundationRebarInstruct, Env.AdvanceRebarHelper);
            RibbonUtils.AddPushButtonInSplitButton(foundationRebarSplitButton, LanguageModel.Instance.RibbonPanel.StructuralPanel.PileRebarName, AddInPath, typeof(PileRebar).FullName, Resource.foundation_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.PileRebarInstruct, Env.AdvanceRebarHelper);

            RibbonUtils.AddSinglePushButton(Panel_Arc2, LanguageModel.Instance.RibbonPanel.StructuralPanel.OpeningRebarName, AddInPath, typeof(OpeningRebar).FullName, Resource.opening_rebar, LanguageModel.Instance.RibbonPanel.StructuralPanel.OpeningRebarInstruct, Env.AdvanceRebarHelper);

            RibbonUtils.AddSinglePushButton(Panel_Arc2, LanguageModel.Instance.RibbonPanel.StructuralPanel.RebarShapeName, AddInPath, typeof(RebarShape).FullName, Resource.rebar_shape, LanguageModel.Instance.RibbonPanel.StructuralPanel.RebarShapeInstruct, Env.RebarShapeLink);

            // This split button also gets the rebar image link itself, and both entries under it
            // repeat that link through the named link argument.
            SplitButton rebarImageSplitButton = RibbonUtils.AddSplitButton(Env.RebarImageButton, Panel_Arc2, Env.RebarImageLink);

            RibbonUtils.AddPushButtonInSplitButton(rebarImageSplitButton, LanguageModel.Instance.RibbonPanel.StructuralPanel.RebarImageName, AddInPath, typeof(RebarImage).FullName, Resource.rebar_image, LanguageModel.Instance.RibbonPanel.StructuralPanel.RebarImageInstruct,link: Env.RebarImageLink);
            RibbonUtils.AddPushButtonInSplitButton(rebarImageSplitButton, LanguageModel.Instance.RibbonPanel.StructuralPanel.DeleteImageName, AddInPath, typeof(DeleteRebarImage).FullName, Resource.delete, LanguageModel.Instance.RibbonPanel.StructuralPanel.DeleteImageInstruct, link: Env.RebarImageLink);


            // Modeling tools that turn CAD layers or drawn lines into lines, floors and columns.
            Panel_Arc3 = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.ModelingPanel.Name).FirstOrDefault();

            if (!Panel_Arc3.IsNotNull())
            {
                Panel_Arc3 = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.ModelingPanel.Name);
            }

            RibbonUtils.AddSinglePushButton(Panel_Arc3, LanguageModel.Instance.RibbonPanel.ModelingPanel.CadToLineName, AddInPath, typeof(CadToLine).FullName, Resource.line_from_layer, LanguageModel.Instance.RibbonPanel.ModelingPanel.CadToLineInstruct);

            RibbonUtils.AddSinglePushButton(Panel_Arc3, LanguageModel.Instance.RibbonPanel.ModelingPanel.FloorFromLineName, AddInPath, typeof(LineToSlab).FullName, Resource.floor_from_line, LanguageModel.Instance.RibbonPanel.ModelingPanel.FloorFromLineInstruct);

            RibbonUtils.AddSinglePushButton(Panel_Arc3, LanguageModel.Instance.RibbonPanel.ModelingPanel.ColumnFromLineName, AddInPath, typeof(LineToColumn).FullName, Resource.column_from_line, LanguageModel.Instance.RibbonPanel.ModelingPanel.ColumnFromLineInstruct);


            Panel_Arc5 = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.FamilyHubPanel.Name).FirstOrDefault();

            if (!Panel_Arc5.IsNotNull())
            {
                Panel_Arc5 = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.FamilyHubPanel.Name);
            }

            RibbonUtils.AddSinglePushButton(Panel_Arc5,LanguageModel.Instance.RibbonPanel.FamilyHubPanel.FamilyHubName, AddInPath, typeof(FamilyHub).FullName,Resource.family_hub, LanguageModel.Instance.RibbonPanel.FamilyHubPanel.FamilyHubInstruct);


            Panel_Arc6 = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.SitePanel.Name).FirstOrDefault();

            if (!Panel_Arc6.IsNotNull())
            {
                Panel_Arc6 = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.SitePanel.Name);
            }

            RibbonUtils.AddSinglePushButton(Panel_Arc6, LanguageModel.Instance.RibbonPanel.SitePanel.BuildingGeneratorName, AddInPath, typeof(BuildingGenerator).FullName, Resource.building_generator, LanguageModel.Instance.RibbonPanel.SitePanel.BuildingGeneratorInstruct);

            // The render panel's name and its button texts come from Env constants rather than the
            // language model, so they stay the same whichever language is loaded.
            Panel_Arc7 = panels.Where(a => a.Name == Env.Render).FirstOrDefault();

            if (!Panel_Arc7.IsNotNull())
            {
                Panel_Arc7 = application.CreateRibbonPanel(bim, Env.Render);
            }

            // The render button passes its title as the tooltip as well, while the connector
            // button has its own instruction text.
            RibbonUtils.AddSinglePushButton(Panel_Arc7, Env.RenderButtonTitle, AddInPath, typeof(Tools.Render.Render).FullName, Resource.render, Env.RenderButtonTitle);

            RibbonUtils.AddSinglePushButton(Panel_Arc7, Env.McpConnectorButtonTitle, AddInPath, typeof(MCPConnectorCommand).FullName, Resource.ai_connector, Env.McpConnectorButtonInstruct);

            // Buttons are added here only when the panel is newly created; if a panel with this
            // name already existed, none are added to it.
            Panel_Login = panels.Where(a => a.Name == LanguageModel.Instance.RibbonPanel.AboutUsPanel.Name).FirstOrDefault();

            if (!Panel_Login.IsNotNull())
            {
                Panel_Login = application.CreateRibbonPanel(bim, LanguageModel.Instance.RibbonPanel.AboutUsPanel.Name);


                RibbonUtils.AddSinglePushButton(Panel_Login, LanguageModel.Instance.RibbonPanel.AboutUsPanel.ManageLicenseName, AddInPath, typeof(ManageLicense).FullName, Resource.license, LanguageModel.Instance.RibbonPanel.AboutUsPanel.ManageLicenseInstruct, Env.License);

                // The language button's icon shows the language it switches to: the Vietnamese
                // icon while English is active, and the English icon otherwise.
                if(Properties.Settings.Default.language == Env.EN)
                {
                    RibbonUtils.AddSinglePushButton(Panel_Login, LanguageModel.Instance.RibbonPanel.AboutUsPanel.LanguageName, AddInPath, typeof(ChangeLanguage).FullName, Resource.vietnamese, LanguageModel.Instance.RibbonPanel.AboutUsPanel.LanguageInstruct);
                }
                else
                {
                    RibbonUtils.AddSinglePushButton(Panel_Login, LanguageModel.Instance.RibbonPanel.AboutUsPanel.LanguageName, AddInPath, typeof(ChangeLanguage).FullName, Resource.english, LanguageModel.Instance.RibbonPanel.AboutUsPanel.LanguageInstruct);
                }

                RibbonUtils.AddSinglePushButton(Panel_Login, LanguageModel.Instance.RibbonPanel.AboutUsPanel.CommunityName, AddInPath, typeof(Tools.DiscordChat.DiscordChatCommand).FullName, Resource.discord, LanguageModel.Instance.RibbonPanel.AboutUsPanel.CommunityInstruct, Env.License);

                RibbonUtils.AddSinglePushButton(Panel_Login, LanguageModel.Instance.RibbonPanel.AboutUsPanel.LoginName, AddInPath, typeof(LoginToTaldaTix).FullName, Resource.login, LanguageModel.Instance.RibbonPanel.AboutUsPanel.LoginInstruct);
                RibbonUtils.AddSinglePushButton(Panel_Login, LanguageModel.Instance.Update.ButtonName, AddInPath, typeof(Tools.Updates.UpdatesCommand).FullName, Resource.update, LanguageModel.Instance.Update.ButtonInstruct);
            }

            // Any exception during the sign-in checks, such as a failed network call, ends in the
            // catch below, which leaves the tool panels disabled.
            try
            {
                // With no stored username, every saved credential is cleared and persisted so no
                // stale token survives into a later session.
                if (string.IsNullOrEmpty(Properties.Settings.Default.username))
                {
                    Properties.Settings.Default.password = null;
                    Properties.Settings.Default.token = null;
                    Properties.Settings.Default.userId = null;
                    Properties.Settings.Default.refreshtoken = null;
                    Properties.Settings.Default.email = null;
                    Properties.Settings.Default.Save();
                    disableAllTab();
                } 
                else
                {
                    // A refresh token that is neither empty nor made of exactly three
                    // dot-separated segments is treated as unusable and the whole sign-in is
                    // wiped.
                    var tokenReadOnly = Properties.Settings.Default.refreshtoken;
                    // The expression counts dots by splitting: "a.b.c" gives 3 parts, 3 - 1 = 2
                    // dots, so it passes on to refresh; "a.b" gives 1 dot and is wiped. An empty
                    // token skips the wipe and also goes to the refresh attempt.
                    if(!(string.IsNullOrEmpty(tokenReadOnly) || tokenReadOnly.Split('.').Length - 1 == 2) )
                    {
                        Properties.Settings.Default.token = null;
                        Properties.Settings.Default.refreshtoken = null;
                        Properties.Settings.Default.username = null;
                        Properties.Settings.Default.email = null;
                        Properties.Settings.Default.userId = null;
                        Properties.Settings.Default.password = null;
                        Properties.Settings.Default.Save();
                        disableAllTab();
                    }
                    else if (OidcAuthService.RefreshTokens())
                    {
                        enableAllTab();
                        var lastAnnouncementResult = RevitAddinAnnouncementService.getTheLastAnnouncement();
                        // The announcement is only examined when the lookup result passes
                        // CheckConnect, called here with checkShowList set to false.
                        if (lastAnnouncementResult.CheckConnect(checkShowList: false))
                        {
                            var lastAnnouncement = lastAnnouncementResult.result;
                            // An announcement is shown only when it is active and its id differs
                            // from the stored AnnouncementId, so one that was already recorded is
                            // not shown again.
                            if (lastAnnouncement.status == Models.Announcement.RevitAddinAnnouncementModel.Status.Active && Properties.Settings.Default.AnnouncementId != lastAnnouncement.id)
                            {
                                var announcementModal = new frmRemindModal()
                                {
                                    AnnouncementId = lastAnnouncement.id,
                                    TitleText = lastAnnouncement.title,
                                    MainContent = lastAnnouncement.content,
                                };
                                // ShowDialog is modal, so Revit startup waits here until the user
                                // closes the announcement.
                                announcementModal.ShowDialog();
                            }
                        };
                    }
                    else
                    {
                        LoginToTaldaTixService.logout();
                        disableAllTab();
                    }
                }
            } 
            catch
            {
                disableAllTab();
            }

            // The dockable panes are registered here at the end of startup, after the ribbon and
            // sign-in steps, and whatever the sign-in outcome.
            InitializeFamilyHub(application);
            InitializeMCP(application);
            InitializeGipsy(application);

            // The update routine starts last, after the ribbon, sign-in and panes are set up;
            // OnShutdown ends it with UpdateStartup.End.
            UpdateStartup.Begin();

            return Result.Succeeded;
        }

        /// <summary>
        /// Shutdown saves settings first, then stops analytics, sends any collected errors and
        /// finally ends the update routine.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            // A failure to save settings is caught and ignored, so the remaining shutdown steps
            // still run.
            try
            {
                Properties.Settings.Default.Save();
            }
            catch { }
            ToolAnalyticsService.Shutdown();

            // Errors are sent only when at least one was collected, so a session without errors
            // makes no error post.
            if (RevitErrors.Count > 0)
            {
                RevitErrorsService.Posts(RevitErrors);
            }
            UpdateStartup.End();
            return Result.Succeeded;
        }

        /// <summary>
        /// Greys out each tool panel that has been assigned; the null checks allow a call even when
        /// startup stopped before some panels were set.
        /// </summary>
        public static void disableAllTab()
        {
            if (Panel_Arc00.IsNotNull())
            {
                Panel_Arc00.Enabled = false;
            }
            if (Panel_Arc0.IsNotNull()) {
                Panel_Arc0.Enabled = false;
            }
            if (Panel_Arc01.IsNotNull()) {
                Panel_Arc01.Enabled = false;
            }
            if (Panel_Arc1.IsNotNull()) {
                Panel_Arc1.Enabled = false;
            }
            if (Panel_Arc2.IsNotNull()) {
                Panel_Arc2.Enabled = false;
            }
            if (Panel_Arc3.IsNotNull()) {
                Panel_Arc3.Enabled = false;
            }
            if (Panel_Arc5.IsNotNull()) {
                Panel_Arc5.Enabled = false;
            }
            if (Panel_Arc6.IsNotNull()) {
                Panel_Arc6.Enabled = false;
            }
            if (Panel_Arc4.IsNotNull()) {
                Panel_Arc4.Enabled = false;
            }    
            // The sign-in panel is not in this list, so it stays enabled and the user can still
            // log in.
            if (Panel_Arc7.IsNotNull()) {
                Panel_Arc7.Enabled = false;
            }
        }

        /// <summary>
        /// Mirrors disableAllTab over the same panels, and likewise leaves the sign-in panel
        /// untouched.
        /// </summary>
        public static void enableAllTab()
        {
            if (Panel_Arc00.IsNotNull())
            {
                Panel_Arc00.Enabled = true;
            }

            if (Panel_Arc0.IsNotNull())
            {
                Panel_Arc0.Enabled = true;
            }
            if (Panel_Arc01.IsNotNull())
            {
                Panel_Arc01.Enabled = true;
            }
            if (Panel_Arc1.IsNotNull())
            {
                Panel_Arc1.Enabled = true;
            }
            if (Panel_Arc2.IsNotNull())
            {
                Panel_Arc2.Enabled = true;
            }
            if (Panel_Arc3.IsNotNull())
            {
                Panel_Arc3.Enabled = true;
            }
            if (Panel_Arc5.IsNotNull())
            {
                Panel_Arc5.Enabled = true;
            }
            if (Panel_Arc6.IsNotNull())
            {
                Panel_Arc6.Enabled = true;
            }
            if (Panel_Arc4.IsNotNull())
            {
                Panel_Arc4.Enabled = true;
            }
            if (Panel_Arc7.IsNotNull())
            {
                Panel_Arc7.Enabled = true;
            }
        }

        /// <summary>
        /// The request handler and external event are created once here and stored in the static
        /// fields, then handed to the family hub view model so the pane can queue work for Revit to
        /// run in API context.
        /// </summary>
        private void InitializeFamilyHub(UIControlledApplication application)
        {
            requestHandler = new InternalExternalEvent.RequestHandler();
            externalEvent = ExternalEvent.Create(requestHandler);

            var frmFamilyHub = new frmFamilyHub(new FamilyHubViewModel(externalEvent, requestHandler));
            // The pane id comes from a fixed GUID, so Revit identifies the same pane in every
            // session.
            var id = new DockablePaneId(FamilyHubPanelGuid.TALDATIX_FAMILYHUB_PANEL);

            // Registration happens inside OnStartup, the point where Revit accepts dockable pane
            // registration.
            application.RegisterDockablePane(id, Env.FamilyHubPanel, frmFamilyHub);
        }

        /// <summary>
        /// The MCP handler's external event is ensured before its pane is built and registered.
        /// </summary>
        private void InitializeMCP(UIControlledApplication application)
        {
            MCPCommandHandler.Instance.EnsureExternalEvent();
            var frmMCP = new frmMCPDockablePanel();
            var panelId = new DockablePaneId(MCPConnectorPanelGuid.TALDATIX_MCP_PANEL);
            application.RegisterDockablePane(panelId, Env.McpConnectorPanel, frmMCP);
        }

        /// <summary>
        /// As with MCP, the Gipsy external event is ensured first, then the pane is registered
        /// under the title "Gipsy".
        /// </summary>
        private void InitializeGipsy(UIControlledApplication application)
        {
            GipsyRequestHandler.Instance.EnsureExternalEvent();

            var frmGipsy = new frmGipsyDockablePanel();
            var panelId = new DockablePaneId(GipsyPanelGuid.TALDATIX_GIPSY_PANEL);
            application.RegisterDockablePane(panelId, "Gipsy", frmGipsy);

            // The context watcher is started only after the pane is registered, and it receives
            // the same controlled application.
            GipsyContextWatcher.Start(application);
        }
    }
}

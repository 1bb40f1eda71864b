/*
 * Builds a catalog of UI mockup entries the first time All is read, then returns that same cached
 * list on every later read. Each entry holds tab, group, name, description and note values taken
 * from P, a delegate that creates the mockup's WPF element, and a Migrated flag. The delegates are
 * only stored at this point, so no mockup control is constructed until a caller invokes an entry's
 * builder. Entries keep the order of the Add calls, which is grouped into tab sections, 43 in all.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TaldaTix.Tools.MockupUI.Mockups.About;
using TaldaTix.Tools.MockupUI.Mockups.AI;
using TaldaTix.Tools.MockupUI.Mockups.Architecture;
using TaldaTix.Tools.MockupUI.Mockups.FamilyHub;
using TaldaTix.Tools.MockupUI.Mockups.Modeling;
using TaldaTix.Tools.MockupUI.Mockups.Licensing;
using TaldaTix.Tools.MockupUI.Mockups.Shared;
using TaldaTix.Tools.MockupUI.Mockups.Sheet;
using TaldaTix.Tools.MockupUI.Mockups.Site;
using TaldaTix.Tools.MockupUI.Mockups.Structural;
using TaldaTix.Tools.MockupUI.Mockups.Support;

namespace TaldaTix.Tools.MockupUI
{
    /// <summary>Tất cả mockup UI</summary>
    public static class MockupCatalog
    {
        /// <summary>
        /// Stays null until All has finished building the list once; after that it holds the list
        /// that every later read returns.
        /// </summary>
        static List<MockupEntry> _all;

        /// <summary>
        /// Exposed as IReadOnlyList, so callers get indexed, ordered access to the entries without
        /// an Add method on that interface.
        /// </summary>
        public static IReadOnlyList<MockupEntry> All
        {
            // Builds the list lazily: the first read does all the Add calls, and every read after
            // that is served from _all.
            get
            {
                // Returns the cached list, so the entries, and the builder delegates inside them,
                // are the same objects on every read.
                if (_all != null) return _all;
                // Built in a local list and published to _all only at the end, so a read that
                // fails part way leaves _all null.
                var list = new List<MockupEntry>();

                // Local helper that captures list, so every call appends to the list being built.
                // The notes array is passed through as given. migrated defaults to true, so only
                // the calls that pass false mark an entry unmigrated.
                void Add(string tab, string group, string name, string desc, Func<FrameworkElement> builder, string[] notes, bool migrated = true)
                {
                    // Migrated is set by an object initializer after the constructor has run,
                    // because the constructor takes only the six other values.
                    list.Add(new MockupEntry(tab, group, name, desc, builder, notes) { Migrated = migrated });
                }

                // ===================== Support tab =====================
                Add(P.TabSupport, P.GroupOutputAndDocument, P.NameExportToExcel, P.DescExportToExcel,
                    () => new ExportToExcelMockup(),
                    new[] { P.NoteExportToExcel1, P.NoteExportToExcel2, P.NoteExportToExcel3 });
                // Same tab and group as the previous call, so these two entries sit next to each
                // other in the list. Only the name, description, builder and notes change between
                // them.
                Add(P.TabSupport, P.GroupOutputAndDocument, P.NameAutoJoin, P.DescAutoJoin,
                    () => new AutoJoinMockup(),
                    new[] { P.NoteAutoJoin1, P.NoteAutoJoin2, P.NoteAutoJoin3 });
                Add(P.TabSupport, P.GroupSelectionTools, P.NameQuickSelect, P.DescQuickSelect,
                    () => new QuickSelectMockup(),
                    new[] { P.NoteQuickSelect1, P.NoteQuickSelect2, P.NoteQuickSelect3 });
                Add(P.TabSupport, P.GroupTextAndVisualTools, P.NameAssignText, P.DescAssignText,
                    () => new AssignTextMockup(),
                    new[] { P.NoteAssignText1, P.NoteAssignText2 });
                Add(P.TabSupport, P.GroupTextAndVisualTools, P.NameCopyParameter, P.DescCopyParameter,
                    () => new CopyParameterMockup(),
                    new[] { P.NoteCopyParameter1, P.NoteCopyParameter2 });
                Add(P.TabSupport, P.GroupTextAndVisualTools, P.NameColorParameter, P.DescColorParameter,
                    () => new ColorByParameterMockup(),
                    new[] { P.NoteColorParameter1, P.NoteColorParameter2 });
                Add(P.TabSupport, P.GroupTextAndVisualTools, P.NameColorByCategory, P.DescColorByCategory,
                    () => new ColorByCategoryMockup(),
                    new[] { P.NoteColorByCategory1, P.NoteColorByCategory2 });
                // Passes false for migrated. This entry, the space separation entry and the
                // language entry are the only three catalog entries built with Migrated false.
                Add(P.TabSupport, P.GroupFamilyHub, P.NameOneClick, P.DescOneClick,
                    () => new OneClickToolsMockup(),
                    new[] { P.NoteOneClick1, P.NoteOneClick2 }, false);

                // ===================== Sheet =====================
                Add(P.TabSheet, P.GroupClipboard, P.NameDuplicateSheet, P.DescDuplicateSheet,
                    () => new DuplicateSheetMockup(),
                    new[] { P.NoteDuplicateSheet1, P.NoteDuplicateSheet2, P.NoteDuplicateSheet3 });
                // The group value used here also appears under the Site tab, so an entry is pinned
                // down only by its tab and group together. In the same way, the clipboard group
                // appears under both Sheet and Modeling.
                Add(P.TabSheet, P.GroupGeneration, P.NameQuickSheet, P.DescQuickSheet,
                    () => new QuickSheetMockup(),
                    new[] { P.NoteQuickSheet1, P.NoteQuickSheet2, P.NoteQuickSheet3 });
                Add(P.TabSheet, P.GroupPerspective, P.NameDuplicateView, P.DescDuplicateView,
                    () => new DuplicateViewMockup(),
                    new[] { P.NoteDuplicateView1, P.NoteDuplicateView2, P.NoteDuplicateView3 });

                // ===================== Architecture =====================
                Add(P.TabArchi, P.GroupFinishes, P.NameWallPlaster, P.DescWallPlaster,
                    () => new WallPlasterMockup(),
                    new[] { P.NoteWallPlaster1, P.NoteWallPlaster2, P.NoteWallPlaster3 });
                Add(P.TabArchi, P.GroupFinishes, P.NameFloorPlaster, P.DescFloorPlaster,
                    () => new FloorPlasterMockup(),
                    new[] { P.NoteFloorPlaster1, P.NoteFloorPlaster2 });
                // The builder creates DivideFloorMockup while the entry's name and description
                // come from the SpaceSeparation values. Like the one-click entry, it is added with
                // migrated false.
                Add(P.TabArchi, P.GroupSpaces, P.NameSpaceSeparation, P.DescSpaceSeparation,
                    () => new DivideFloorMockup(),
                    new[] { P.NoteDivideFloor1 }, false);

                // ===================== Structural =====================
                Add(P.TabStatical, P.GroupShuttering, P.NameFormwork, P.DescFormwork,
                    () => new FormworkMockup(),
                    new[] { P.NoteFormwork1, P.NoteFormwork2, P.NoteFormwork3 });
                // Passes five notes. Note arrays in this catalog have between one and five items,
                // so code that shows the notes must handle a varying count.
                Add(P.TabStatical, P.GroupCommon, P.NameBeamSlabRebar, P.DescBeamSlabRebar,
                    () => new FramingRebarMockup(),
                    new[] { P.NoteFramingRebar1, P.NoteFramingRebar2, P.NoteFramingRebar3, P.NoteFramingRebar4, P.NoteFramingRebar5 });
                Add(P.TabStatical, P.GroupCommon, P.NameColumnRebar, P.DescColumnRebar,
                    () => new ColumnRebarMockup(),
                    new[] { P.NoteColumnRebar1, P.NoteColumnRebar2, P.NoteColumnRebar3, P.NoteColumnRebar4 });
                Add(P.TabStatical, P.GroupWallFloor, P.NameWallFloorRebar, P.DescWallFloorRebar,
                    () => new FloorWallRebarMockup(),
                    new[] { P.NoteWallFloorRebar1, P.NoteWallFloorRebar2, P.NoteWallFloorRebar3 });
                Add(P.TabStatical, P.GroupFoundation, P.NameFoundationRebar, P.DescFoundationRebar,
                    () => new FoundationRebarMockup(),
                    new[] { P.NoteFoundationRebar1, P.NoteFoundationRebar2, P.NoteFoundationRebar3 });
                Add(P.TabStatical, P.GroupOpening, P.NameOpeningRebar, P.DescOpeningRebar,
                    () => new OpeningRebarMockup(),
                    new[] { P.NoteOpeningRebar1, P.NoteOpeningRebar2, P.NoteOpeningRebar3 });
                Add(P.TabStatical, P.GroupTools, P.NameRebarSolid, P.DescRebarSolid,
                    () => new RebarShapeMockup(),
                    new[] { P.NoteRebarSolid1, P.NoteRebarSolid2 });
                // A single-note entry; the notes array holds one item.
                Add(P.TabStatical, P.GroupTools, P.NameRebarImage, P.DescRebarImage,
                    () => new RebarImageMockup(),
                    new[] { P.NoteRebarImage1 });

                // ===================== Modeling =====================
                Add(P.TabModeling, P.GroupClipboard, P.NameCadToLine, P.DescCadToLine,
                    () => new CadToLineMockup(),
                    new[] { P.NoteCadToLine1, P.NoteCadToLine2 });
                // Starts the line-to-element group. The two Modeling entries that follow it share
                // this tab and group.
                Add(P.TabModeling, P.GroupLineToElement, P.NameLineToSlab, P.DescLineToSlab,
                    () => new LineToSlabMockup(),
                    new[] { P.NoteLineToSlab1, P.NoteLineToSlab2, P.NoteLineToSlab3 });
                Add(P.TabModeling, P.GroupLineToElement, P.NameLineToColumn, P.DescLineToColumn,
                    () => new LineToColumnMockup(),
                    new[] { P.NoteLineToColumn1, P.NoteLineToColumn2, P.NoteLineToColumn3 });

                // ===================== Family =====================
                Add(P.TabFamilyAndView, P.TabFamilyAndView, P.NameFamilyHub, P.DescFamilyHub,
                    () => new FamilyHubMockup(),
                    new[] { P.NoteFamilyHub1, P.NoteFamilyHub2, P.NoteFamilyHub3, P.NoteFamilyHub4 });

                // ===================== Site =====================
                Add(P.TabSite, P.GroupGeneration, P.NameBuildingModel, P.DescBuildingModel,
                    () => new BuildingGeneratorMockup(),
                    new[] { P.NoteBuildingModel1, P.NoteBuildingModel2, P.NoteBuildingModel3 });

                // ===================== AI =====================
                Add(P.TabAi, P.GroupImageGenerator, P.NameRender, P.DescRender,
                    () => new RenderMockup(),
                    new[] { P.NoteRender1, P.NoteRender2, P.NoteRender3 });
                // The second AI entry, under its own group; the render entry above uses a
                // different group.
                Add(P.TabAi, P.GroupMcp, P.NameMcpConnector, P.DescMcpConnector,
                    () => new McpConnectorMockup(),
                    new[] { P.NoteMcpConnector1, P.NoteMcpConnector2 });

                // ===================== About =====================
                Add(P.ExtraPageTitle, P.ExtraPageGroup, P.NameLanguage, P.DescLanguage,
                    () => new LanguageMockup(),
                    new[] { P.NoteLanguage1 }, false);
                // These entries are filed under P.ExtraPageTitle and P.ExtraPageGroup rather than
                // a Tab or Group value. The language entry just before them is built with migrated
                // false.
                Add(P.ExtraPageTitle, P.ExtraPageGroup, P.NameCommunity, P.DescCommunity,
                    () => new CommunityMockup(),
                    new[] { P.NoteCommunity1, P.NoteCommunity2 });
                Add(P.ExtraPageTitle, P.ExtraPageGroup, P.NameLogin, P.DescLogin,
                    () => new LoginMockup(),
                    new[] { P.NoteLogin1, P.NoteLogin2 });

                // ===================== Licensing =====================
                Add(P.TabLicensing, P.GroupLicensing, P.NameLockedTool, P.DescLockedTool,
                    () => new LockedToolMockup(),
                    new[] { P.NoteLockedTool1, P.NoteLockedTool2, P.NoteLockedTool3 });
                // Every Licensing entry uses the same tab and group, so these seven entries stay
                // in the order of their Add calls.
                Add(P.TabLicensing, P.GroupLicensing, P.NameMixedSelection, P.DescMixedSelection,
                    () => new MixedSelectionMockup(),
                    new[] { P.NoteMixedSelection1, P.NoteMixedSelection2, P.NoteMixedSelection3 });
                Add(P.TabLicensing, P.GroupLicensing, P.NameLicences, P.DescLicences,
                    () => new LicencesMockup(),
                    new[] { P.NoteLicences1, P.NoteLicences2, P.NoteLicences3 });
                Add(P.TabLicensing, P.GroupLicensing, P.NameCheckout, P.DescCheckout,
                    () => new CheckoutMockup(),
                    new[] { P.NoteCheckout1, P.NoteCheckout2, P.NoteCheckout3 });
                Add(P.TabLicensing, P.GroupLicensing, P.NamePayment, P.DescPayment,
                    () => new PaymentMockup(),
                    new[] { P.NotePayment1, P.NotePayment2 });
                Add(P.TabLicensing, P.GroupLicensing, P.NameActivated, P.DescActivated,
                    () => new ActivatedMockup(),
                    new[] { P.NoteActivated1, P.NoteActivated2 });
                Add(P.TabLicensing, P.GroupLicensing, P.NameReminders, P.DescReminders,
                    () => new RemindersMockup(),
                    new[] { P.NoteReminders1, P.NoteReminders2 });

                // ===================== Shared dialog =====================
                Add(P.SharedDialogs, P.GroupSelection, P.NameSelectElements, P.DescSelectElements,
                    () => new SelectElementsMockup(),
                    new[] { P.NoteSelectElements1, P.NoteSelectElements2, P.NoteSelectElements3 });
                // The shared dialog entries each use a different group value under the same
                // P.SharedDialogs tab.
                Add(P.SharedDialogs, P.GroupProgress, P.NameProgress, P.DescProgress,
                    () => new ProgressMockup(),
                    new[] { P.NoteProgress1, P.NoteProgress2 });
                Add(P.SharedDialogs, P.GroupConfirm, P.NameConfirm, P.DescConfirm,
                    () => new ConfirmMockup(),
                    new[] { P.NoteConfirm1, P.NoteConfirm2 });
                // The last Add call, so this entry is the final item in the list.
                Add(P.SharedDialogs, P.GroupFeedback, P.NameFeedback, P.DescFeedback,
                    () => new FeedbackMockup(),
                    new[] { P.NoteFeedback1, P.NoteFeedback2, P.NoteFeedback3, P.NoteFeedback4 });

                // Runs only after every Add has returned. If any Add throws, _all stays null and
                // the next read of All starts the build again from an empty list.
                _all = list;
                // Returns the same instance that was just stored in _all, so the first read and
                // all later reads get the same list.
                return list;
            }
        }
    }
}

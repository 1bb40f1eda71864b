/*
 * Backs the rebar shape dialog by collecting line styles, text note types and rebar tag types from
 * the Revit document. It restores the last chosen list indices and check states from a JSON
 * settings file. When the create command runs, it turns those indices into elements, writes the
 * settings back and closes the window with a true dialog result. The Selected element properties
 * are set only inside create, so they hold nothing useful until the dialog has returned true.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TaldaTix.Extensions;
using TaldaTix.Language;
using TaldaTix.Models.MVVM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
namespace TaldaTix.Tools.RebarShape 
{
    public class RebarShapeViewModel : BaseViewModel
    {
        public ICommand CreateCommand { get; set; }
        public List<Element> LineStyles { get; set; }
        public List<Element> TextTypes { get; set; }
        public List<Element> TagTypes { get; set; }
        public Element SelectedLineStyle { get; set; }
        public Element SelectedTextType { get; set; }
        public Element SelectedTagType { get; set; }
        public int SelectedLineStyleIndex { get; set; }
        public int SelectedTextTypeIndex { get; set; }
        public int SelectedTagTypeIndex { get; set; }
        /// <summary>
        /// Labels are read once from the language model when the view model is built.
        /// </summary>
        public string CheckBox1 { get; set; } = LanguageModel.Instance.ToolForm.RebarShapeForm.CheckBox1;
        public string CheckBox2 { get; set; } = LanguageModel.Instance.ToolForm.RebarShapeForm.CheckBox2;
        public string CheckBox3 { get; set; } = LanguageModel.Instance.ToolForm.RebarShapeForm.CheckBox3;
        public string CommandButton { get; set; } = LanguageModel.Instance.ToolForm.RebarShapeForm.CommandButton;

        private bool tmsTextChecked;
        private bool tmsTagChecked;
        private bool tmsPerpendicularChecked;

        /// <summary>
        /// These setters raise change notification, so checkboxes that are already bound follow the
        /// values the constructor loads from settings.
        /// </summary>
        public bool TextChecked { get=>tmsTextChecked; set { tmsTextChecked = value; OnPropertyChanged(nameof(TextChecked)); } }
        public bool TagChecked { get => tmsTagChecked; set { tmsTagChecked = value; OnPropertyChanged(nameof(TagChecked)); } }
        public bool PerpendicularChecked { get => tmsPerpendicularChecked; set { tmsPerpendicularChecked = value; OnPropertyChanged(nameof(PerpendicularChecked)); } }

        public RebarShapeViewModel(Document doc)
        {
            LineStyles = GetLineStyle(doc);
            TextTypes = new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).ToElements().ToList();
            TagTypes = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_RebarTags).OfClass(typeof(FamilySymbol)).ToElements().ToList();
            // The command is typed for frmRebarShape, so it binds to the typed overload of create,
            // which forwards to the object version.
            CreateCommand = new RelayCommand<frmRebarShape>(create);
            // Settings are restored only when the file exists, and create writes to this same
            // path.
            if (System.IO.File.Exists(StringExtensions.SaveSettingJsonPath(k.zv.own())))
            {
                using (System.IO.StreamReader sr = new StreamReader(StringExtensions.SaveSettingJsonPath(k.zv.own())))
                {
                    string JsonString = sr.ReadToEnd();
                    var jSaveSetting = JsonSerializer.Deserialize<RebarShapeSaveModel>(JsonString);
                    // A saved index is kept only if the current list still reaches it; a saved 5
                    // against 3 line styles (last index 2) is dropped and the default stays.
                    if (jSaveSetting.lineStyleSelectedIndex <= LineStyles.Count() - 1)
                    {
                        SelectedLineStyleIndex = jSaveSetting.lineStyleSelectedIndex;
                    }
                    if (jSaveSetting.textTypeSelectedIndex <= TextTypes.Count() - 1)
                    {
                        SelectedTextTypeIndex = jSaveSetting.textTypeSelectedIndex;
                    }
                    if (jSaveSetting.tagTypeSelectedIndex <= TagTypes.Count() - 1)
                    {
                        SelectedTagTypeIndex = jSaveSetting.tagTypeSelectedIndex;
                    }
                    // Check states have no range to test, so they are restored as saved.
                    TextChecked = jSaveSetting.textChecked;
                    TagChecked = jSaveSetting.tagChecked;
                    PerpendicularChecked = jSaveSetting.perpendicularChecked;
                }
            }
        }

        private void create(object win)
        {
            Window win1 = win as Window;
            // A negative index leaves the matching Selected element as it was.
            if (SelectedLineStyleIndex >= 0)
                SelectedLineStyle = LineStyles[SelectedLineStyleIndex];
            if (SelectedTextTypeIndex >= 0)
                SelectedTextType = TextTypes[SelectedTextTypeIndex];
            if (SelectedTagTypeIndex >= 0)
                SelectedTagType = TagTypes[SelectedTagTypeIndex];

            // Indices are saved, not element ids, so restoring them depends on each collector
            // returning elements in the same order next time.
            string jsonString = JsonSerializer.Serialize<RebarShapeSaveModel>(new RebarShapeSaveModel() { lineStyleSelectedIndex = SelectedLineStyleIndex, textTypeSelectedIndex = SelectedTextTypeIndex, tagTypeSelectedIndex = SelectedTagTypeIndex, textChecked = TextChecked, tagChecked = TagChecked, perpendicularChecked = PerpendicularChecked });
            File.WriteAllText(StringExtensions.SaveSettingJsonPath(k.zv.own()), jsonString.ToString());

            // A true DialogResult tells the code that showed the dialog that Create was chosen.
            win1.DialogResult = true;
            win1.Close();
        }

        /// <summary>
        /// Revit gives the line styles allowed for a detail curve through GetLineStyleIds on an
        /// existing curve element. So a temporary detail curve is drawn in the active view, its
        /// allowed style ids are turned into elements, and the transaction is rolled back so the
        /// curve is not kept.
        /// </summary>
        public List<Element> GetLineStyle(Document doc)
        {
            List<Element> rstElements = new List<Element>();
            Transaction tx = new Transaction(doc, k.zv.owo());
            tx.Start();
            try
            {
                var view = doc.ActiveView;
                var origin = view.Origin;
                // RightDirection is a unit vector, so the probe line is one foot long; origin
                // (0,0,0) with right (1,0,0) ends at (1,0,0).
                XYZ myEndpoint = new XYZ(origin.X + view.RightDirection.X, origin.Y + view.RightDirection.Y, origin.Z + view.RightDirection.Z);
                var curve = Line.CreateBound(origin, myEndpoint);
                var line = (CurveElement)doc.Create.NewDetailCurve(view, curve);
                var ids = line.GetLineStyleIds();
                foreach (var idx in ids)
                {
                    Element ele = doc.GetElement(idx);
                    rstElements.Add(ele);
                }
                // Rolling back discards the probe curve; the style elements it reported were
                // already in the document.
                tx.RollBack();
            }
            catch
            {
                tx.Commit();
            }

            return rstElements;
        }

        /// <summary>
        /// This overload matches the RelayCommand's frmRebarShape parameter type.
        /// </summary>
        private void create(frmRebarShape win)
        {
            create((object)win);
        }
    }
}

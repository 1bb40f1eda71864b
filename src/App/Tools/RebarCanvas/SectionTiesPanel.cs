/*
 * Lets a user choose a section, pick its bars on a RebarSectionCanvas to form ties, and keeps each
 * section's ties as lists of bar keys in a dictionary keyed by section key. Pick buttons start or
 * toggle a pick on the canvas. Its TieCompleted event feeds mutateTies, which changes the selected
 * section's list, redraws through refreshSection and then raises TiesChanged. refreshSection draws
 * only ties whose bar keys all still exist, counts the others as hidden, and finishes with
 * refreshPickState to update button styles, the hint and undo/clear availability. SetSections must
 * be called to fill the selector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TaldaTix.Controls;
using TaldaTix.Language;

namespace TaldaTix.Tools.RebarCanvas
{
    /// <summary>
    /// One 2D section shown in the tie panel. Outline and Stirrups carry the
    /// drawable paths for this section in its own local shape.
    /// Key identifies the section and is used to key ties per section.
    /// </summary>
    public class TieSection
    {
        public string Key { get; set; }
        public string Label { get; set; }
        public double WidthMm { get; set; }
        public double HeightMm { get; set; }
        public double CoverMm { get; set; }
        public double StirrupDiameterMm { get; set; }
        public List<SectionBar> Bars { get; set; } = new List<SectionBar>();
        public List<List<Point>> Outline { get; set; }
        public List<List<Point>> Stirrups { get; set; }
    }

    /// <summary>
    /// Host for the tie-drawing flow over a RebarSectionCanvas: a section
    /// selector, pick buttons per tie kind (2 bars = CTie, 3 bars =
    /// TriangleTie, 4 bars = RectangleTie), undo/clear, a hint line and a
    /// note on ties that are hidden because their bars are no longer in the
    /// section. Ties are kept per section key.
    /// </summary>
    public class SectionTiesPanel : UserControl
    {
        private readonly ComboBox sectionSelector;
        private readonly RebarSectionCanvas canvas;
        private readonly TextBlock hint;
        private readonly TextBlock overflowNote;
        private readonly Dictionary<int, Button> pickButtons = new Dictionary<int, Button>();
        private readonly Button undoButton;
        private readonly Button clearButton;
        private List<TieSection> sections = new List<TieSection>();
        /// <summary>
        /// Each inner list is one tie's bar keys. Entries are never dropped when their bars
        /// disappear, so such ties show again if those bars return.
        /// </summary>
        private Dictionary<string, List<List<string>>> ties = new Dictionary<string, List<List<string>>>();

        /// <summary>
        /// Replacing the dictionary does not redraw. The canvas shows the new ties only after the
        /// next refreshSection, for example through SetSections.
        /// </summary>
        public Dictionary<string, List<List<string>>> Ties
        {
            get => ties;
            set => ties = value;
        }

        /// <summary>
        /// Raised after undo, clear or a completed tie, once the canvas is redrawn; not raised by
        /// the Ties setter or SetSections.
        /// </summary>
        public event Action TiesChanged;

        /// <summary>
        /// Null when the selector is empty or nothing is selected.
        /// </summary>
        private TieSection Selected => sectionSelector.SelectedItem as TieSection;

        public SectionTiesPanel()
        {
            sectionSelector = new ComboBox { DisplayMemberPath = nameof(TieSection.Label), Margin = new Thickness(0, 0, 0, 6) };
            canvas = new RebarSectionCanvas { Height = 240 };
            hint = new TextBlock { TextWrapping = TextWrapping.Wrap, FontSize = 11, Margin = new Thickness(0, 6, 0, 0) };
            overflowNote = new TextBlock { TextWrapping = TextWrapping.Wrap, FontSize = 11, Margin = new Thickness(0, 4, 0, 0), Visibility = Visibility.Collapsed };

            var lang = LanguageModel.Instance.ToolForm.RebarCanvas;

            hint.SetResourceReference(ForegroundProperty, ThemeResourceKeys.TextSecondaryBrushKey);
            overflowNote.SetResourceReference(ForegroundProperty, ThemeResourceKeys.TextMutedBrushKey);

            var pickRow = new DockPanel { Margin = new Thickness(0, 8, 0, 0), LastChildFill = true };

            var actions = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Top };
            DockPanel.SetDock(actions, Dock.Right);

            var pickRowPanel = new WrapPanel { };
            foreach (var (polyCount, content) in new (int polyCount, string content)[]
                     {
                         (2, lang.CTie),
                         (3, lang.TriangleTie),
                         (4, lang.RectangleTie)
                     })
            {
                var polyCountCapture = polyCount;
                var button = createPanelButton(content, ThemeResourceKeys.ButtonDefaultStyle);
                // Clicking the kind already being picked passes 0, which stops picking. For
                // example, while picking 3 bars, TriangleTie stops the pick and RectangleTie
                // switches to 4.
                button.Click += (_, _) => canvas.StartPick(canvas.PickCount == polyCountCapture ? 0 : polyCountCapture);
                pickButtons[polyCount] = button;
                pickRowPanel.Children.Add(button);
            }

            undoButton = createPanelButton(lang.Undo, ThemeResourceKeys.ButtonAccentStyle);
            // Removes only the most recently added tie. With none stored it changes nothing but
            // still refreshes and raises TiesChanged.
            undoButton.Click += delegate { mutateTies(current => { if (current.Any()) current.RemoveAt(current.Count - 1); }); };
            clearButton = createPanelButton(lang.Clear, ThemeResourceKeys.ButtonAccentStyle);
            clearButton.Click += delegate
            {
                // Stops any half-finished pick before the section's ties are wiped.
                canvas.StartPick(0);
                mutateTies(current => current.Clear());
            };

            actions.Children.Add(undoButton);
            actions.Children.Add(clearButton);
            pickRow.Children.Add(actions);
            pickRow.Children.Add(pickRowPanel);

            Content = new StackPanel
            {
                Orientation = Orientation.Vertical,
                Children = { sectionSelector, canvas, pickRow, hint, overflowNote }
            };

            sectionSelector.SelectionChanged += delegate(object _, SelectionChangedEventArgs args)
            {
                // Marks the routed SelectionChanged event handled so it does not travel on to
                // containing selectors.
                args.Handled = true;
                // Abandons a pick in progress, so bars picked in the old section are not joined
                // with bars of the new one.
                canvas.StartPick(0);
                refreshSection();
            };

            // A finished tie is stored under whichever section is selected when the canvas raises
            // it.
            canvas.TieCompleted += delegate(List<string> tie) { mutateTies(current => current.Add(tie)); };
            canvas.PickStateChanged += refreshPickState;
            // Sets the initial button styles, hint and disabled undo/clear before any section is
            // loaded.
            refreshPickState();
        }

        private static Button createPanelButton(string content, string style)
        {
            var button = new Button { Content = content, Margin = new Thickness(0, 0, 6, 6) };
            button.SetResourceReference(FrameworkElement.StyleProperty, style);
            return button;
        }

        public void SetSections(List<TieSection> newSections)
        {
            // Read before ItemsSource is replaced, since the swap can clear the selection.
            var previouslySelectedKey = Selected?.Key;
            sections = newSections ?? new List<TieSection>();
            sectionSelector.ItemsSource = sections;
            // Keeps the same section selected across a reload when its key is still present,
            // otherwise falls back to the first one; stays null for an empty list.
            sectionSelector.SelectedItem = sections.FirstOrDefault(current => current.Key == previouslySelectedKey)
                                           ?? sections.FirstOrDefault();
            // Called directly because reselecting an equal item may not raise SelectionChanged,
            // yet the section's geometry or bars may have changed.
            refreshSection();
        }

        private List<List<string>> currentTies(TieSection section)
        {
            // Creates and stores an empty list on first use so mutations made through it persist
            // in the dictionary.
            if (!ties.TryGetValue(section.Key, out var stored))
            {
                stored = new List<List<string>>();
                ties[section.Key] = stored;
            }

            return stored;
        }

        private void mutateTies(Action<List<List<string>>> mutation)
        {
            // Without a selected section the mutation is dropped and TiesChanged is not raised.
            if (Selected == null)
            {
                return;
            }

            mutation(currentTies(Selected));
            refreshSection();
            TiesChanged?.Invoke();
        }

        private void refreshSection()
        {
            var section = Selected;

            if (section == null)
            {
                // Clears the canvas with zero sizes and no bars.
                canvas.SetSection(0, 0, 0, 0, Enumerable.Empty<SectionBar>(), null, null);
                refreshPickState();
                return;
            }

            canvas.SetSection(section.WidthMm, section.HeightMm, section.CoverMm, section.StirrupDiameterMm,
                section.Bars, section.Outline?.Select(current => (IList<Point>)current),
                section.Stirrups?.Select(current => (IList<Point>)current));

            var known = new HashSet<string>(section.Bars.Select(current => current.Key));
            // Read-only lookup, unlike currentTies, so redrawing never adds empty entries.
            var stored = ties.TryGetValue(section.Key, out var set) ? set : new List<List<string>>();
            // Example: stored ties [A,B] and [A,C,D] with bars A, B and C present draws only
            // [A,B], leaving hidden = 1.
            var drawable = stored.Where(tie => tie.All(known.Contains)).ToList();
            canvas.SetTies(drawable);

            var hidden = stored.Count - drawable.Count;
            overflowNote.Text = string.Format(LanguageModel.Instance.ToolForm.RebarCanvas.HiddenTies, hidden);
            // The note is visible only when at least one tie is hidden.
            overflowNote.Visibility = hidden > 0 ? Visibility.Visible : Visibility.Collapsed;

            refreshPickState();
        }

        private void refreshPickState()
        {
            var lang = LanguageModel.Instance.ToolForm.RebarCanvas;
            var picking = canvas.PickCount;

            foreach (var (polyCount, button) in pickButtons)
            {
                // Highlights the button whose bar count matches the active pick and resets the
                // others.
                button.SetResourceReference(FrameworkElement.StyleProperty, polyCount == picking
                    ? ThemeResourceKeys.ButtonAccentStyle
                    : ThemeResourceKeys.ButtonDefaultStyle);
            }

            // PickCount must be 0 or a key of pickButtons, or the lookup throws. Example: picking
            // 4 with one bar picked shows the RectangleTie label, step 2 of 4.
            hint.Text = picking == 0
                ? lang.IdleHint
                : string.Format(lang.PickHint, pickButtons[picking].Content, canvas.PickedCount + 1, picking);

            // Hidden ties count too, so undo and clear stay enabled while the note reports only
            // hidden ones.
            var anyTies = Selected != null && ties.TryGetValue(Selected.Key, out var stored) && stored.Any();
            undoButton.IsEnabled = anyTies;
            clearButton.IsEnabled = anyTies;
        }
    }
}

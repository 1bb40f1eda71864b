/*
 * Builds and shows modal message dialogs entirely in code. Show, Error, Warn and Confirm differ
 * only in the tone, details and button captions they pass to ShowInternal. ShowInternal assembles
 * a BsWindow with an icon and wrapped message, an optional collapsible details box with Details
 * and Copy buttons, and either a single OK button or a Cancel/confirm pair, then blocks on
 * ShowDialog. Captions come from the language model and fall back to English literals when any
 * link in that chain is null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TaldaTix.Controls.Icons;
using TaldaTix.Language;
using TaldaTix.Language.Tool_Form;
namespace TaldaTix.Controls
{
    /// <summary>
    /// Modal message dialogs drawn in the TaldaTix style.
    /// </summary>
    public static class BsDialog
    {
        /// <summary>
        /// Generic informational dialog with a single OK button.
        /// </summary>
        public static void Show(string message, string title = null,
            BsTone tone = BsTone.Info, string details = null)
        {
            ShowInternal(message, title, tone, details, null, null, false);
        }
        /// <summary>
        /// Error dialog with an optional (collapsible) details section.
        /// </summary>
        public static void Error(string message, string details = null, string title = null)
        {
            ShowInternal(message, title, BsTone.Danger, details, null, null, false);
        }
        /// <summary>
        /// Warning dialog with a single OK button.
        /// </summary>
        public static void Warn(string message, string title = null)
        {
            ShowInternal(message, title, BsTone.Warn, null, null, null, false);
        }
        /// <summary>
        /// Two-button confirmation dialog; returns true when the primary action was chosen.
        /// </summary>
        public static bool Confirm(string message, string title = null,
            string confirmText = null, string cancelText = null, bool danger = false)
        {
            // Passing a non-null confirmText is what makes ShowInternal take the two-button
            // branch, and danger also swaps the confirm button to the danger style.
            return ShowInternal(message, title, danger ? BsTone.Danger : BsTone.Confirm, null,
                confirmText ?? Strings?.Yes ?? "Yes", cancelText ?? Strings?.No ?? "No", danger);
        }
        /// <summary>
        /// Evaluated on every access, so a language change is picked up. A null Instance, ToolForm
        /// or DialogForm yields null, which is why every caption read uses a ?? fallback.
        /// </summary>
        private static DialogFormModel Strings => LanguageModel.Instance?.ToolForm?.DialogForm;
        private static bool ShowInternal(string message, string title, BsTone tone,
            string details, string confirmText, string cancelText, bool danger)
        {
            // The width is fixed at 460 and the height follows the content, so long messages wrap
            // and grow the window downward.
            var window = new BsWindow {Title = string.IsNullOrEmpty(title) ? Strings?.Title ?? "Message" : title, File = null, Width = 460, SizeToContent = SizeToContent.Height};
            var owner = BsWindow.Active;
            // WPF rejects an owner window that has never been shown, so an invisible or missing
            // active window leaves the dialog unowned.
            if (owner != null && owner.IsVisible) window.Owner = owner;
            // Ok maps to Check and Info maps to Info; Warn, Danger and Confirm all fall through to
            // the Warn glyph.
            var icon = new BsIcon {Kind = tone == BsTone.Ok ? BsIconKind.Check : tone == BsTone.Info ? BsIconKind.Info : BsIconKind.Warn, Size = 22, Margin = new Thickness(0, 0, 12, 0), VerticalAlignment = VerticalAlignment.Top};
            // Danger is red, Warn and Ok use the accent colour, and Info and Confirm use blue. A
            // resource reference makes the colour follow theme changes.
            icon.SetResourceReference(BsIcon.ForegroundProperty,
                tone == BsTone.Danger ? "BS.Red" : tone == BsTone.Warn ? "BS.Accent" : tone == BsTone.Ok ? "BS.Accent" : "BS.ApiBlue");
            var text = new TextBlock {Text = message ?? "", TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center, LineHeight = 19};
            var dockPanel = new DockPanel();
            DockPanel.SetDock(icon, Dock.Left);
            dockPanel.Children.Add(icon);
            dockPanel.Children.Add(text);
            var content = new StackPanel();
            content.Children.Add(dockPanel);
            var actionsPanel = new StackPanel {Orientation = Orientation.Horizontal};
            if (!string.IsNullOrEmpty(details))
            {
                // The left margin of 34 equals the icon's 22 plus its 12 right margin, which lines
                // the box up under the message text. It starts collapsed.
                var detailsBox = new TextBox {Text = details, IsReadOnly = true, TextWrapping = TextWrapping.Wrap, Height = 140, Margin = new Thickness(34, 12, 0, 0), VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Visibility = Visibility.Collapsed, VerticalContentAlignment = VerticalAlignment.Top};
                detailsBox.SetResourceReference(FrameworkElement.StyleProperty, "BsTextBox");
                detailsBox.SetResourceReference(Control.FontFamilyProperty, UiFonts.MonoFamilyKey);
                detailsBox.FontSize = 11;
                content.Children.Add(detailsBox);
                var toggle = CreateActionButton("BsButtonGhost", Strings?.Details ?? "Details");
                // A collapsed element takes no layout space, so toggling it resizes the
                // height-sized window.
                toggle.Click += delegate { detailsBox.Visibility = detailsBox.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible; };
                var copy = CreateActionButton("BsButtonGhost", Strings?.Copy ?? "Copy");
                Bs.SetIcon(copy, BsIconKind.Copy);
                copy.Click += delegate
                {
                    try
                    {
                        // Copies the message, a blank line, then the details. Any clipboard
                        // exception is swallowed and the button label stays unchanged.
                        System.Windows.Clipboard.SetText((message ?? "") + System.Environment.NewLine + System.Environment.NewLine + (details ?? ""));
                        copy.Content = Strings?.Copied ?? "Copied!";
                    }
                    catch { }
                };
                actionsPanel.Children.Add(toggle);
                actionsPanel.Children.Add(copy);
            }
            // A null confirmText means the call came from Show, Error or Warn.
            if (confirmText == null)
            {
                var ok = CreateActionButton("BsButtonPrimary", Strings?.Ok ?? "OK");
                ok.IsDefault = true;
                // Making OK both default and cancel lets Enter and Esc each close the dialog.
                ok.IsCancel = true;
                ok.Click += delegate { window.DialogResult = true; };
                actionsPanel.Children.Add(ok);
            }
            else
            {
                var cancel = CreateActionButton("BsButtonGhost", cancelText);
                // No Click handler is needed because WPF closes a modal window with DialogResult
                // false when its cancel button is pressed.
                cancel.IsCancel = true;
                var confirm = CreateActionButton(danger ? "BsButtonDanger" : "BsButtonPrimary", confirmText);
                confirm.IsDefault = true;
                confirm.Click += delegate { window.DialogResult = true; };
                // Cancel is added before confirm so that confirm is the last child, which the
                // Loaded handler focuses.
                actionsPanel.Children.Add(cancel);
                actionsPanel.Children.Add(confirm);
            }
            foreach (UIElement child in actionsPanel.Children)
                ((FrameworkElement) child).Margin = new Thickness(8, 0, 0, 0);
            window.Content = content;
            window.Actions = actionsPanel;
            window.Loaded += delegate
            {
                // Put focus on the primary action so Enter confirms
                var last = actionsPanel.Children.Count > 0 ? actionsPanel.Children[actionsPanel.Children.Count - 1] as Button : null;
                // The last child is always OK or confirm, because the Details and Copy buttons are
                // added before it.
                last?.Focus();
            };
            // ShowDialog returns a nullable bool, so a window closed without a result counts as
            // false.
            return window.ShowDialog() == true;
        }
        internal static Button CreateActionButton(string styleKey, string text)
        {
            var button = new Button {Content = text};
            // Applied as a resource reference, so the style is resolved from the surrounding
            // resources and tracks theme changes.
            button.SetResourceReference(FrameworkElement.StyleProperty, styleKey);
            return button;
        }
    }
}

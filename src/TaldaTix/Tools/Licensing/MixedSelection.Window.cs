/*
 * Shows the dialog for a selection that another product partly covers, then turns the button the
 * user pressed into the choice the command acts on. Ask runs Show, starts the unlock flow when
 * Unlock was pressed, and passes the pick through Decide, which can still turn it into Cancel. The
 * buttons do not return a value themselves: each click handler writes to a local that Show returns
 * once the modal window closes.
 */
using System.Windows;
using System.Windows.Controls;
using TaldaTix.Controls;
using TaldaTix.Tools.Licensing.ViewModel;

namespace TaldaTix.Tools.Licensing
{
    public partial class MixedSelection
    {
        /// <summary>
        /// Asks, and gives the choice the command may act on.
        /// </summary>
        public static MixedChoice Ask(MixedSelection question)
        {
            // ShowDialog blocks until the window closes, so the pick is final here.
            var picked = Show(question);
            // Unlocking runs before Decide, so Decide's server check sees the licence as it stands
            // after the unlock flow.
            if (picked == MixedChoice.Unlock)
                LicenseFlow.Unlock(question.ProductKey);

            // For example, Unlock becomes Cancel when the server does not report the product
            // active, and Rest becomes Cancel when there is no rest.
            return question.Decide(picked);
        }

        private static MixedChoice Show(MixedSelection question)
        {
            var strings = LicensingText.Strings;
            // Stays Cancel when the window is closed with the Cancel button, Esc or the title bar,
            // because none of these sets it.
            var choice = MixedChoice.Cancel;

            var window = new BsWindow { Title = question.Command, Width = 460, SizeToContent = SizeToContent.Height };
            var content = new StackPanel();
            // Placeholders: {0} uncovered item count, {1} selected total, {2} item name, {3}
            // product; Parts chooses the wording for parts of elements.
            content.Children.Add(new TextBlock
            {
                Text = string.Format(question.Parts ? strings.MixedHeaderParts : strings.MixedHeader, question.Items.Count, question.Total, question.ItemsName, question.Product),
                TextWrapping = TextWrapping.Wrap
            });
            content.Children.Add(new ItemsControl { ItemsSource = question.Items, Margin = new Thickness(0, 8, 0, 8) });
            content.Children.Add(new TextBlock
            {
                Text = question.HasRest ? string.Format(question.Mixed ? strings.MixedRestParts : strings.MixedRest, question.ItemsName) : strings.MixedNothingElse,
                TextWrapping = TextWrapping.Wrap
            });
            // The product's lead line appears only when the product has lead text.
            if (!string.IsNullOrEmpty(question.ProductLead))
                content.Children.Add(new TextBlock { Text = $"{question.Product}{k.zv.ltg()}{question.ProductLead}", TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) });

            var actions = new StackPanel { Orientation = Orientation.Horizontal };
            var cancel = BsDialog.CreateActionButton("BsButtonGhost", strings.Cancel);
            cancel.IsCancel = true;
            actions.Children.Add(cancel);
            // The Rest button is offered only when something is left once the uncovered items are
            // dropped; Decide applies the same rule.
            if (question.HasRest)
            {
                var rest = BsDialog.CreateActionButton("BsButtonGhost", strings.ReinforceRest);
                // Setting DialogResult closes the modal window, and ShowDialog then returns.
                rest.Click += delegate { choice = MixedChoice.Rest; window.DialogResult = true; };
                actions.Children.Add(rest);
            }
            var unlock = BsDialog.CreateActionButton("BsButtonPrimary", string.Format(strings.ReinforceCount, question.Total));
            unlock.Click += delegate { choice = MixedChoice.Unlock; window.DialogResult = true; };
            actions.Children.Add(unlock);
            // Gives every button, Cancel included, the same 8-unit gap on its left.
            foreach (FrameworkElement child in actions.Children)
                child.Margin = new Thickness(8, 0, 0, 0);

            window.Content = content;
            window.Actions = actions;
            window.ShowDialog();
            return choice;
        }
    }
}

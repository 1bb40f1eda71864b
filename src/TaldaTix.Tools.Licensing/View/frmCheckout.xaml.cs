/*
 * Binds a window to the checkout view model, which loads when the window is loaded and can close
 * the window through an event.
 */
namespace TaldaTix.Tools.Licensing.View;

using System;
using System.Windows;
using TaldaTix.Controls;
using Microsoft.Web.WebView2.Core;
using Tools.Licensing.ViewModel;

public partial class frmCheckout : BsWindow
{
    public frmCheckout(CheckoutViewModel viewModel)
    {
        this.InitializeComponent();
        this.DataContext = viewModel;
        // Held in a variable so the same delegate can be removed when the window closes.
        EventHandler closeHandler = (s, e) => this.Close();
        viewModel.CloseRequested += closeHandler;
        this.Loaded += async (s, e) => await viewModel.LoadAsync();
        this.Closed += (s, e) =>
        {
            viewModel.CloseRequested -= closeHandler;
            viewModel.Stop();
        };
    }
}

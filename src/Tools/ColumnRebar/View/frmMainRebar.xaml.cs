/*
 * Shows the main longitudinal bar inputs, with only the groups for shapes the model contains, plus
 * a section picker and a section drawing kept in step with the view model. RefreshSection is the
 * one redraw path: it runs at construction, after a new section is picked, on every property
 * change of the main rebar sub-model, and when the host window shows this panel.
 */
using TaldaTix.Controls;
using TaldaTix.Language;
using TaldaTix.Models.Language.Tool_Form;
using TaldaTix.Tools.ColumnRebar.Model;
using TaldaTix.Tools.RebarCanvas;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TaldaTix.Tools.ColumnRebar.View;

public partial class frmMainRebar : UserControl
{
	private ColumnRebarViewModel viewModel;

	/// <summary>
	/// Set while RefreshSection writes to the combo box, so the SelectionChanged that this causes
	/// does not write back to the view model and start another refresh.
	/// </summary>
	private bool isUpdatingSection;

	public frmMainRebar(ColumnRebarViewModel _viewModel)
	{
		viewModel = _viewModel;
		base.DataContext = viewModel.MainRebarViewModel;
		BsTheme.ApplyStyles(base.Resources);
		InitializeComponent();
		ColumnRebarFormModel columnRebarForm = LanguageModel.Instance.ToolForm.ColumnRebarForm;
		hcSection.Header = columnRebarForm.Section;
		txtRectangleBars.Text = columnRebarForm.RectangleBars;
		hcCornerBars.Header = columnRebarForm.CornerBars;
		hcBarsAlongH.Header = columnRebarForm.BarsAlongH;
		hcBarsAlongB.Header = columnRebarForm.BarsAlongB;
		// The four diameter inputs share one caption, so they are filled in a loop.
		HeaderedContentControl[] array = new HeaderedContentControl[4] { hcCornerDiameter, hcBarsAlongHDiameter, hcBarsAlongBDiameter, hcRoundDiameter };
		for (int i = 0; i < array.Length; i++)
		{
			array[i].Header = columnRebarForm.Diameter;
		}
		txtRoundBars.Text = columnRebarForm.RoundBars;
		hcRoundBarCount.Header = columnRebarForm.BarCount;
		txtPolygonBars.Text = columnRebarForm.PolygonBars;
		hcPolygonCornerDiameter.Header = columnRebarForm.CornerDiameter;
		hcPolygonSideDiameter.Header = columnRebarForm.SideDiameter;
		hcMaxSpacing.Header = columnRebarForm.MaxSpacingMm;
		txtPolygonHint.Text = columnRebarForm.PolygonHint;
		grpRectangle.Visibility = ((!viewModel.HasShape(ColumnShape.Rectangle)) ? Visibility.Collapsed : Visibility.Visible);
		grpRound.Visibility = ((!viewModel.HasShape(ColumnShape.Circle)) ? Visibility.Collapsed : Visibility.Visible);
		grpPolygon.Visibility = ((!viewModel.HasShape(ColumnShape.Polygon)) ? Visibility.Collapsed : Visibility.Visible);
		viewModel.MainRebarViewModel.PropertyChanged += MainRebarViewModel_PropertyChanged;
		RefreshSection();
	}

	public void RefreshSection()
	{
		isUpdatingSection = true;
		// ItemsSource is reassigned only when the collection object differs, which leaves the
		// combo box's item list as it is when nothing has changed.
		if (cboSection.ItemsSource != viewModel.Sections)
		{
			cboSection.ItemsSource = viewModel.Sections;
		}
		cboSection.SelectedItem = viewModel.SelectedSection;
		isUpdatingSection = false;
		ColumnCanvasSection columnCanvasSection;
		// If the view model cannot build the section, the method returns early: the drawing keeps
		// its previous content and the ties are not redrawn.
		try
		{
			columnCanvasSection = viewModel.CanvasSection();
		}
		catch (Exception)
		{
			return;
		}
		// Each outline and tie point list is passed on as an IList<Point>; when Outline or Ties is
		// null, null is passed to the canvas.
		sectionCanvas.SetSection(columnCanvasSection.WidthMm, columnCanvasSection.HeightMm, columnCanvasSection.CoverMm, columnCanvasSection.StirrupDiameterMm, columnCanvasSection.Bars, columnCanvasSection.Outline?.Select((List<Point> item) => (IList<Point>)item), columnCanvasSection.Ties?.Select((List<Point> item) => (IList<Point>)item));
		// Each support stirrup of the selected section adds its bars to the drawing as one extra
		// tie.
		sectionCanvas.SetTies(viewModel.SupportStirrupsOf(viewModel.SelectedSection).Select((SupportStirrupModel item) => item.Bars));
	}

	private void cboSection_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Marking the event handled stops this routed event from bubbling to selection handlers on
		// ancestor elements.
		e.Handled = true;
		// Skips changes made by RefreshSection itself and any selection that is null or not a
		// ColumnSectionChoice.
		if (isUpdatingSection || !(cboSection.SelectedItem is ColumnSectionChoice selectedSection))
		{
			return;
		}
		viewModel.SelectedSection = selectedSection;
		RefreshSection();
	}

	private void MainRebarViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// Every property change triggers a full refresh, whatever the property name.
		RefreshSection();
	}
}

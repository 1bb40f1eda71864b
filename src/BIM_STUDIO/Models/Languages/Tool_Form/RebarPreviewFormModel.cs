/*
 * Holds four string values for a rebar preview behind plain read-write properties; title and
 * mainBars come from the same k.zv calls as MeshRebarFormModel.previewTitle and
 * OpeningRebarFormModel.mainBars.
 */
namespace TaldaTix.Models.Language.Tool_Form;

public class RebarPreviewFormModel
{
	private string title = k.zv.nub();

	private string caption = k.zv.nwg();

	private string mainBars = k.zv.nun();

	private string stirrups = k.zv.nrj();

	public string Title
	{
		get
		{
			return title;
		}
		set
		{
			title = value;
		}
	}

	public string Caption
	{
		get
		{
			return caption;
		}
		set
		{
			caption = value;
		}
	}

	public string MainBars
	{
		get
		{
			return mainBars;
		}
		set
		{
			mainBars = value;
		}
	}

	public string Stirrups
	{
		get
		{
			return stirrups;
		}
		set
		{
			stirrups = value;
		}
	}
}

/*
 * Holds nine string values named for tie shapes, undo and clear actions, hints, and dropped or
 * hidden ties, each set once at construction from its own k.zv method and exposed through a
 * read-write property with no checks.
 */
namespace TaldaTix.Models.Language.Tool_Form;

public class RebarCanvasFormModel
{
	private string cTie = k.zv.nvx();

	private string triangleTie = k.zv.nvy();

	private string rectangleTie = k.zv.nvz();

	private string undo = k.zv.nwa();

	private string clear = k.zv.nwb();

	private string idleHint = k.zv.nwc();

	private string pickHint = k.zv.nwd();

	private string droppedTies = k.zv.nwe();

	private string hiddenTies = k.zv.nwf();

	public string CTie
	{
		get
		{
			return cTie;
		}
		set
		{
			cTie = value;
		}
	}

	public string TriangleTie
	{
		get
		{
			return triangleTie;
		}
		set
		{
			triangleTie = value;
		}
	}

	public string RectangleTie
	{
		get
		{
			return rectangleTie;
		}
		set
		{
			rectangleTie = value;
		}
	}

	/// <summary>
	/// Undo and Clear are strings only; the class keeps no history or canvas state, so setting them
	/// changes nothing else.
	/// </summary>
	public string Undo
	{
		get
		{
			return undo;
		}
		set
		{
			undo = value;
		}
	}

	public string Clear
	{
		get
		{
			return clear;
		}
		set
		{
			clear = value;
		}
	}

	public string IdleHint
	{
		get
		{
			return idleHint;
		}
		set
		{
			idleHint = value;
		}
	}

	public string PickHint
	{
		get
		{
			return pickHint;
		}
		set
		{
			pickHint = value;
		}
	}

	public string DroppedTies
	{
		get
		{
			return droppedTies;
		}
		set
		{
			droppedTies = value;
		}
	}

	public string HiddenTies
	{
		get
		{
			return hiddenTies;
		}
		set
		{
			hiddenTies = value;
		}
	}
}

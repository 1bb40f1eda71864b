/*
 * Keeps a fixed set of string values for the floor and wall mesh rebar form, each in a private
 * field behind a public read-write property. Every field is filled when an instance is created, by
 * calling its own parameterless method on k.zv, and keeps that value until a caller replaces it
 * through the setter. The properties only return or store their field, with no checks, null
 * handling or change notification, so no member depends on another and calls may come in any
 * order.
 */
namespace TaldaTix.Models.Language.Tool_Form;

public class MeshRebarFormModel
{
	/// <summary>
	/// Initializers run once per instance in declaration order, so a new instance takes whatever
	/// k.zv returns at that moment and an existing instance never sees later results.
	/// </summary>
	private string floorTitle = k.zv.nta();

	private string wallTitle = k.zv.ntb();

	private string mainMesh = k.zv.ntc();

	private string layer = k.zv.ntd();

	private string direction = k.zv.nte();

	/// <summary>
	/// This field and cancel below call methods outside the nt-prefixed run their neighbours use
	/// (npb, nqd); each initializer names its method directly, so moving fields around does not
	/// change which method feeds which field.
	/// </summary>
	private string diameter = k.zv.npb();

	private string spacingMm = k.zv.ntf();

	private string floorLayer1 = k.zv.ntg();

	private string floorLayer2 = k.zv.nth();

	private string wallLayer1 = k.zv.nti();

	private string wallLayer2 = k.zv.ntj();

	private string floorMajor = k.zv.ntk();

	private string floorMinor = k.zv.ntl();

	private string wallMajor = k.zv.ntm();

	private string wallMinor = k.zv.ntn();

	private string majorDirection = k.zv.nto();

	private string majorDirectionLongestEdge = k.zv.ntp();

	private string majorDirectionX = k.zv.ntq();

	private string majorDirectionY = k.zv.ntr();

	private string floorEdgeBars = k.zv.nts();

	private string wallEdgeBars = k.zv.ntt();

	private string floorEdgeBarsHint = k.zv.ntu();

	private string wallEdgeBarsHint = k.zv.ntv();

	private string legLengthMm = k.zv.ntw();

	private string options = k.zv.ntx();

	private string convertToRebar = k.zv.nty();

	private string unobscuredInView = k.zv.ntz();

	private string solidInView = k.zv.nua();

	/// <summary>
	/// Initialized from k.zv.nub(), the same call RebarPreviewFormModel uses for its title; the two
	/// classes still hold separate fields, so setting one does not touch the other.
	/// </summary>
	private string previewTitle = k.zv.nub();

	private string previewCaption = k.zv.nuc();

	private string create = k.zv.nud();

	private string cancel = k.zv.nqd();

	private string invalidValues = k.zv.nue();

	private string resultMessage = k.zv.nuf();

	private string hostFaceNotFound = k.zv.nug();

	private string edgeBarsSkipped = k.zv.nuh();

	private string nonPlanarFacesSkipped = k.zv.nui();

	private string curvedEdgeBarsSkipped = k.zv.nuj();

	/// <summary>
	/// The setter stores the value as given, null included, and no other member reads the field, so
	/// assigning here changes only what this getter returns.
	/// </summary>
	public string FloorTitle
	{
		get
		{
			return floorTitle;
		}
		set
		{
			floorTitle = value;
		}
	}

	public string WallTitle
	{
		get
		{
			return wallTitle;
		}
		set
		{
			wallTitle = value;
		}
	}

	public string MainMesh
	{
		get
		{
			return mainMesh;
		}
		set
		{
			mainMesh = value;
		}
	}

	public string Layer
	{
		get
		{
			return layer;
		}
		set
		{
			layer = value;
		}
	}

	public string Direction
	{
		get
		{
			return direction;
		}
		set
		{
			direction = value;
		}
	}

	public string Diameter
	{
		get
		{
			return diameter;
		}
		set
		{
			diameter = value;
		}
	}

	public string SpacingMm
	{
		get
		{
			return spacingMm;
		}
		set
		{
			spacingMm = value;
		}
	}

	/// <summary>
	/// FloorLayer1 and FloorLayer2, like the wall pair after them, are separate fields with
	/// separate sources; the class keeps no link between the two layers.
	/// </summary>
	public string FloorLayer1
	{
		get
		{
			return floorLayer1;
		}
		set
		{
			floorLayer1 = value;
		}
	}

	public string FloorLayer2
	{
		get
		{
			return floorLayer2;
		}
		set
		{
			floorLayer2 = value;
		}
	}

	public string WallLayer1
	{
		get
		{
			return wallLayer1;
		}
		set
		{
			wallLayer1 = value;
		}
	}

	public string WallLayer2
	{
		get
		{
			return wallLayer2;
		}
		set
		{
			wallLayer2 = value;
		}
	}

	public string FloorMajor
	{
		get
		{
			return floorMajor;
		}
		set
		{
			floorMajor = value;
		}
	}

	public string FloorMinor
	{
		get
		{
			return floorMinor;
		}
		set
		{
			floorMinor = value;
		}
	}

	public string WallMajor
	{
		get
		{
			return wallMajor;
		}
		set
		{
			wallMajor = value;
		}
	}

	public string WallMinor
	{
		get
		{
			return wallMinor;
		}
		set
		{
			wallMinor = value;
		}
	}

	/// <summary>
	/// MajorDirection and the three options after it are four independent strings; the class holds
	/// no record of which option is chosen.
	/// </summary>
	public string MajorDirection
	{
		get
		{
			return majorDirection;
		}
		set
		{
			majorDirection = value;
		}
	}

	public string MajorDirectionLongestEdge
	{
		get
		{
			return majorDirectionLongestEdge;
		}
		set
		{
			majorDirectionLongestEdge = value;
		}
	}

	public string MajorDirectionX
	{
		get
		{
			return majorDirectionX;
		}
		set
		{
			majorDirectionX = value;
		}
	}

	public string MajorDirectionY
	{
		get
		{
			return majorDirectionY;
		}
		set
		{
			majorDirectionY = value;
		}
	}

	public string FloorEdgeBars
	{
		get
		{
			return floorEdgeBars;
		}
		set
		{
			floorEdgeBars = value;
		}
	}

	public string WallEdgeBars
	{
		get
		{
			return wallEdgeBars;
		}
		set
		{
			wallEdgeBars = value;
		}
	}

	/// <summary>
	/// Each hint is set and read on its own; nothing here combines a hint with its matching
	/// FloorEdgeBars or WallEdgeBars value.
	/// </summary>
	public string FloorEdgeBarsHint
	{
		get
		{
			return floorEdgeBarsHint;
		}
		set
		{
			floorEdgeBarsHint = value;
		}
	}

	public string WallEdgeBarsHint
	{
		get
		{
			return wallEdgeBarsHint;
		}
		set
		{
			wallEdgeBarsHint = value;
		}
	}

	public string LegLengthMm
	{
		get
		{
			return legLengthMm;
		}
		set
		{
			legLengthMm = value;
		}
	}

	public string Options
	{
		get
		{
			return options;
		}
		set
		{
			options = value;
		}
	}

	public string ConvertToRebar
	{
		get
		{
			return convertToRebar;
		}
		set
		{
			convertToRebar = value;
		}
	}

	public string UnobscuredInView
	{
		get
		{
			return unobscuredInView;
		}
		set
		{
			unobscuredInView = value;
		}
	}

	public string SolidInView
	{
		get
		{
			return solidInView;
		}
		set
		{
			solidInView = value;
		}
	}

	public string PreviewTitle
	{
		get
		{
			return previewTitle;
		}
		set
		{
			previewTitle = value;
		}
	}

	public string PreviewCaption
	{
		get
		{
			return previewCaption;
		}
		set
		{
			previewCaption = value;
		}
	}

	public string Create
	{
		get
		{
			return create;
		}
		set
		{
			create = value;
		}
	}

	public string Cancel
	{
		get
		{
			return cancel;
		}
		set
		{
			cancel = value;
		}
	}

	public string InvalidValues
	{
		get
		{
			return invalidValues;
		}
		set
		{
			invalidValues = value;
		}
	}

	/// <summary>
	/// ResultMessage and the skip messages below are returned exactly as stored; the class does no
	/// formatting or substitution on them.
	/// </summary>
	public string ResultMessage
	{
		get
		{
			return resultMessage;
		}
		set
		{
			resultMessage = value;
		}
	}

	public string HostFaceNotFound
	{
		get
		{
			return hostFaceNotFound;
		}
		set
		{
			hostFaceNotFound = value;
		}
	}

	public string EdgeBarsSkipped
	{
		get
		{
			return edgeBarsSkipped;
		}
		set
		{
			edgeBarsSkipped = value;
		}
	}

	public string NonPlanarFacesSkipped
	{
		get
		{
			return nonPlanarFacesSkipped;
		}
		set
		{
			nonPlanarFacesSkipped = value;
		}
	}

	/// <summary>
	/// A new entry needs both a field with its own k.zv initializer and a property like this one,
	/// because nothing in the class generates either.
	/// </summary>
	public string CurvedEdgeBarsSkipped
	{
		get
		{
			return curvedEdgeBarsSkipped;
		}
		set
		{
			curvedEdgeBarsSkipped = value;
		}
	}
}

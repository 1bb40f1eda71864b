/*
 * Keeps the string values for the opening rebar form in private fields, each exposed through a
 * read-write property that only returns or stores it. Each field is set once at construction from
 * its own parameterless k.zv method and then changes only through its setter, without validation
 * or notification. Some sources are shared with other classes in this namespace, so instances of
 * different classes can start from the same call while still holding separate fields.
 */
namespace TaldaTix.Models.Language.Tool_Form;

public class OpeningRebarFormModel
{
	/// <summary>
	/// title calls k.zv.mco(), and wall and floor below call mja() and miy(), outside the nu/nv run
	/// most fields here use; since each initializer names its method, reordering fields keeps their
	/// values.
	/// </summary>
	private string title = k.zv.mco();

	private string bars = k.zv.nuk();

	private string barType = k.zv.nul();

	private string uBars = k.zv.num();

	/// <summary>
	/// Initialized from k.zv.nun(), the same call RebarPreviewFormModel uses for its mainBars
	/// field.
	/// </summary>
	private string mainBars = k.zv.nun();

	private string diagonalBars = k.zv.nuo();

	/// <summary>
	/// count calls k.zv.nra(), a method outside this file's main sequence of initializers.
	/// </summary>
	private string count = k.zv.nra();

	private string lengthMm = k.zv.nup();

	private string lengthHint = k.zv.nuq();

	private string openings = k.zv.nur();

	private string wallSides = k.zv.nus();

	private string head = k.zv.nut();

	private string sill = k.zv.nuu();

	private string jambs = k.zv.nuv();

	private string sidesHint = k.zv.nuw();

	private string minSizeMm = k.zv.nux();

	private string placement = k.zv.nuy();

	private string extraCoverMm = k.zv.nuz();

	private string placementHint = k.zv.nva();

	private string previewCaption = k.zv.nvb();

	/// <summary>
	/// invalidValues, resultMessage and hostFaceNotFound share their names with fields in
	/// MeshRebarFormModel but call different methods (nvc, nvd, nve against nue, nuf, nug), so the
	/// two forms can start with different values.
	/// </summary>
	private string invalidValues = k.zv.nvc();

	private string resultMessage = k.zv.nvd();

	private string hostFaceNotFound = k.zv.nve();

	private string noMeshFound = k.zv.nvf();

	private string noOpeningFound = k.zv.nvg();

	private string nonRectangularSkipped = k.zv.nvh();

	private string uBarsSkipped = k.zv.nvi();

	private string barsDoNotFit = k.zv.nvj();

	private string perOpening = k.zv.nvk();

	private string openingItem = k.zv.nvl();

	private string wall = k.zv.mja();

	private string floor = k.zv.miy();

	private string leftJamb = k.zv.nvm();

	private string rightJamb = k.zv.nvn();

	/// <summary>
	/// edgeFormat is stored and returned as is; no formatting with it happens anywhere in this
	/// class.
	/// </summary>
	private string edgeFormat = k.zv.nvo();

	private string side = k.zv.nvp();

	private string mainDiameter = k.zv.nvq();

	private string mainCount = k.zv.nvr();

	private string formDefault = k.zv.nvs();

	private string canvasHint = k.zv.nvt();

	private string perOpeningHint = k.zv.nvu();

	private string applyToAll = k.zv.nvv();

	private string resetOpening = k.zv.nvw();

	/// <summary>
	/// Setters accept any value, null included, and affect only their own field, since no member
	/// reads another.
	/// </summary>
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

	public string Bars
	{
		get
		{
			return bars;
		}
		set
		{
			bars = value;
		}
	}

	public string BarType
	{
		get
		{
			return barType;
		}
		set
		{
			barType = value;
		}
	}

	public string UBars
	{
		get
		{
			return uBars;
		}
		set
		{
			uBars = value;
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

	public string DiagonalBars
	{
		get
		{
			return diagonalBars;
		}
		set
		{
			diagonalBars = value;
		}
	}

	public string Count
	{
		get
		{
			return count;
		}
		set
		{
			count = value;
		}
	}

	public string LengthMm
	{
		get
		{
			return lengthMm;
		}
		set
		{
			lengthMm = value;
		}
	}

	public string LengthHint
	{
		get
		{
			return lengthHint;
		}
		set
		{
			lengthHint = value;
		}
	}

	public string Openings
	{
		get
		{
			return openings;
		}
		set
		{
			openings = value;
		}
	}

	public string WallSides
	{
		get
		{
			return wallSides;
		}
		set
		{
			wallSides = value;
		}
	}

	public string Head
	{
		get
		{
			return head;
		}
		set
		{
			head = value;
		}
	}

	public string Sill
	{
		get
		{
			return sill;
		}
		set
		{
			sill = value;
		}
	}

	public string Jambs
	{
		get
		{
			return jambs;
		}
		set
		{
			jambs = value;
		}
	}

	public string SidesHint
	{
		get
		{
			return sidesHint;
		}
		set
		{
			sidesHint = value;
		}
	}

	public string MinSizeMm
	{
		get
		{
			return minSizeMm;
		}
		set
		{
			minSizeMm = value;
		}
	}

	public string Placement
	{
		get
		{
			return placement;
		}
		set
		{
			placement = value;
		}
	}

	public string ExtraCoverMm
	{
		get
		{
			return extraCoverMm;
		}
		set
		{
			extraCoverMm = value;
		}
	}

	public string PlacementHint
	{
		get
		{
			return placementHint;
		}
		set
		{
			placementHint = value;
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

	public string NoMeshFound
	{
		get
		{
			return noMeshFound;
		}
		set
		{
			noMeshFound = value;
		}
	}

	public string NoOpeningFound
	{
		get
		{
			return noOpeningFound;
		}
		set
		{
			noOpeningFound = value;
		}
	}

	public string NonRectangularSkipped
	{
		get
		{
			return nonRectangularSkipped;
		}
		set
		{
			nonRectangularSkipped = value;
		}
	}

	public string UBarsSkipped
	{
		get
		{
			return uBarsSkipped;
		}
		set
		{
			uBarsSkipped = value;
		}
	}

	public string BarsDoNotFit
	{
		get
		{
			return barsDoNotFit;
		}
		set
		{
			barsDoNotFit = value;
		}
	}

	public string PerOpening
	{
		get
		{
			return perOpening;
		}
		set
		{
			perOpening = value;
		}
	}

	public string OpeningItem
	{
		get
		{
			return openingItem;
		}
		set
		{
			openingItem = value;
		}
	}

	/// <summary>
	/// Wall and Floor are plain strings here, with no link to the Wall or Floor members of
	/// MeshRebarFormModel.
	/// </summary>
	public string Wall
	{
		get
		{
			return wall;
		}
		set
		{
			wall = value;
		}
	}

	public string Floor
	{
		get
		{
			return floor;
		}
		set
		{
			floor = value;
		}
	}

	/// <summary>
	/// LeftJamb and RightJamb are independent of Jambs above; setting one leaves the others
	/// unchanged.
	/// </summary>
	public string LeftJamb
	{
		get
		{
			return leftJamb;
		}
		set
		{
			leftJamb = value;
		}
	}

	public string RightJamb
	{
		get
		{
			return rightJamb;
		}
		set
		{
			rightJamb = value;
		}
	}

	public string EdgeFormat
	{
		get
		{
			return edgeFormat;
		}
		set
		{
			edgeFormat = value;
		}
	}

	public string Side
	{
		get
		{
			return side;
		}
		set
		{
			side = value;
		}
	}

	public string MainDiameter
	{
		get
		{
			return mainDiameter;
		}
		set
		{
			mainDiameter = value;
		}
	}

	public string MainCount
	{
		get
		{
			return mainCount;
		}
		set
		{
			mainCount = value;
		}
	}

	public string FormDefault
	{
		get
		{
			return formDefault;
		}
		set
		{
			formDefault = value;
		}
	}

	public string CanvasHint
	{
		get
		{
			return canvasHint;
		}
		set
		{
			canvasHint = value;
		}
	}

	public string PerOpeningHint
	{
		get
		{
			return perOpeningHint;
		}
		set
		{
			perOpeningHint = value;
		}
	}

	/// <summary>
	/// ApplyToAll and ResetOpening only hold strings; reading or setting them triggers no action in
	/// this class.
	/// </summary>
	public string ApplyToAll
	{
		get
		{
			return applyToAll;
		}
		set
		{
			applyToAll = value;
		}
	}

	public string ResetOpening
	{
		get
		{
			return resetOpening;
		}
		set
		{
			resetOpening = value;
		}
	}
}

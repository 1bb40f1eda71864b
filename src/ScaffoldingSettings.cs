/*
 * Holds scaffold options as mutable properties with default values: dimensions, counts, catch-net
 * values, Revit Level choices and per-bay boolean lists. Every property is a plain get/set over a
 * backing field with no checks, so callers can store any value, including null, zero or negative
 * numbers.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace TaldaTix.Tools.Scaffolding
{
    public class ScaffoldingSettings
    {
        private double _nhipgiangiao = 1800;
        public double nhipgiangiao { get => _nhipgiangiao; set => _nhipgiangiao = value; }

        private double _beronggiangiao = 1250;
        public double beronggiangiao { get => _beronggiangiao; set => _beronggiangiao = value; }

        private double _chieucaogiangiao = 1700;
        public double chieucaogiangiao { get => _chieucaogiangiao; set => _chieucaogiangiao = value; }

        /// <summary>
        /// Integer count with a default of 3; nothing here stops zero or negative values.
        /// </summary>
        private int _soluongmam = 3;
        public int soluongmam { get => _soluongmam; set => _soluongmam = value; }

        private bool _creategrid = false;
        public bool creategrid { get => _creategrid; set => _creategrid = value; }

        private bool _useExistingLevels = false;
        public bool useExistingLevels { get => _useExistingLevels; set => _useExistingLevels = value; }

        /// <summary>
        /// Both Revit Level references stay null until a caller sets them.
        /// </summary>
        private Level _selectedBaseLevel = null;
        public Level selectedBaseLevel { get => _selectedBaseLevel; set => _selectedBaseLevel = value; }

        private Level _selectedTopLevel = null;
        public Level selectedTopLevel { get => _selectedTopLevel; set => _selectedTopLevel = value; }


        private double _baseleveloffset = 1000;
        public double baseleveloffset { get => _baseleveloffset; set => _baseleveloffset = value; }

        private double _berongluoido = 2300;
        public double berongluoido { get => _berongluoido; set => _berongluoido = value; }

        /// <summary>
        /// Stored as a double with a default of 14.5, with no range enforced.
        /// </summary>
        private double _donghiengluoido = 14.5;
        public double donghiengluoido { get => _donghiengluoido; set => _donghiengluoido = value; }

        private int _socaydamdoc = 5;
        public int socaydamdoc { get => _socaydamdoc; set => _socaydamdoc = value; }

        private double _caodoneocap = 5000;
        public double caodoneocap { get => _caodoneocap; set => _caodoneocap = value; }

        private double _caodocaychong = 3000;
        public double caodocaychong { get => _caodocaychong; set => _caodocaychong = value; }

        private bool _catchnetornot = false;
        public bool catchnetornot { get => _catchnetornot; set => _catchnetornot = value; }

        private int _sonhipcauthang = 3;
        public int sonhipcauthang { get => _sonhipcauthang; set => _sonhipcauthang = value; }

        private int _sonhipgiangcheo = 2;
        public int sonhipgiangcheo { get => _sonhipgiangcheo; set => _sonhipgiangcheo = value; }

        private int _sonhipcaptreo = 1;
        public int sonhipcaptreo { get => _sonhipcaptreo; set => _sonhipcaptreo = value; }

        /// <summary>
        /// These three lists start empty, while the lst-prefixed lists below start as null, so code
        /// reading those must handle null.
        /// </summary>
        private List<bool> _listCauThang = new List<bool>();
        /// <summary>
        /// The setter stores the given reference, so the getter returns the same instance the
        /// caller passed in, and later changes to that list show through here.
        /// </summary>
        public List<bool> listCauThang { get => _listCauThang; set => _listCauThang = value; }

        private List<bool> _listDanCheo = new List<bool>();
        public List<bool> listDanCheo { get => _listDanCheo; set => _listDanCheo = value; }

        private List<bool> _listCayChong = new List<bool>();
        public List<bool> listCayChong { get => _listCayChong; set => _listCayChong = value; }

        private List<bool> _lstCauThang;
        public List<bool> lstCauThang { get => _lstCauThang; set => _lstCauThang = value; }

        private List<bool> _lstGiangCheo;
        public List<bool> lstGiangCheo { get => _lstGiangCheo; set => _lstGiangCheo = value; }

        private List<bool> _lstCayChong;
        public List<bool> lstCayChong { get => _lstCayChong; set => _lstCayChong = value; }
    }
}

/*
 * Holds small sealed helper classes whose fields are set first and then read by their predicate
 * and projection methods, which are handed to filters and element-building code. The predicates on
 * family symbols combine the structural material type returned by bam with one-argument bam and
 * ban checks against strings from k.zv. Other predicates match families, materials, wall types,
 * levels and file paths by name, class or elevation. The geometry helpers turn stored origins,
 * spacings, radii or point lists into XYZ points and bound lines, and a placement helper creates
 * family instances at offsets from a stored base point.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using TaldaTix.Models.RevitCommand;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TaldaTix.Tools.RebarTestModel
{
    public partial class GenerateRebarTestModel : RevitBaseCommand
    {
        private sealed partial class dg
        {
            internal bool bim(FamilySymbol a)
            {
                return GenerateRebarTestModel.bam(a, k.zv.rco());
            }

            internal bool bin(FamilySymbol a)
            {
                // Because && short-circuits, ban is only called for symbols whose material type is
                // Concrete.
                return GenerateRebarTestModel.bam(a) == StructuralMaterialType.Concrete && GenerateRebarTestModel.ban(a);
            }

            internal bool bio(FamilySymbol a)
            {
                return GenerateRebarTestModel.bam(a, k.zv.rco());
            }

            internal bool bip(FamilySymbol a)
            {
                // Passes only for concrete symbols where the pvt check holds and neither the rcp
                // nor the lsd check does; evaluation stops at the first failing test.
                return GenerateRebarTestModel.bam(a) == StructuralMaterialType.Concrete && GenerateRebarTestModel.bam(a, k.zv.pvt()) && !GenerateRebarTestModel.bam(a, k.zv.rcp()) && !GenerateRebarTestModel.bam(a, k.zv.lsd());
            }

            internal bool biq(FamilySymbol a)
            {
                // Two checks must hold and three must fail; the order of the checks does not
                // change the result.
                return GenerateRebarTestModel.bam(a, k.zv.rcq()) && GenerateRebarTestModel.bam(a, k.zv.rcr()) && !GenerateRebarTestModel.bam(a, k.zv.rcs()) && !GenerateRebarTestModel.bam(a, k.zv.rct()) && !GenerateRebarTestModel.bam(a, k.zv.rcu());
            }

            internal bool bir(FamilySymbol a)
            {
                return GenerateRebarTestModel.bam(a, k.zv.rcv());
            }

            internal bool bis(FamilySymbol a)
            {
                return GenerateRebarTestModel.bam(a, k.zv.rcw());
            }

            internal bool bit(FamilySymbol a)
            {
                return GenerateRebarTestModel.bam(a, k.zv.rcx());
            }

            internal bool biu(FamilySymbol a)
            {
                return GenerateRebarTestModel.bam(a, k.zv.rcy());
            }

            internal bool biv(FamilySymbol a)
            {
                return GenerateRebarTestModel.bam(a) == StructuralMaterialType.Steel;
            }

            internal bool biw(FamilySymbol a)
            {
                return GenerateRebarTestModel.bam(a) == StructuralMaterialType.Wood;
            }

            internal ElementId bin(Element a)
            {
                return a.Id;
            }
        }

        private sealed class dh
        {
            public GenerateRebarTestModel bix;
            public XYZ biy;

            internal FamilyInstance biz(ValueTuple<double, double> a)
            {
                // The pair is converted through bam and added to biy with z fixed at 0, so every
                // instance sits at biy's elevation; the size passed on comes from ban(400, 400).
                return bix.bam(biy + new XYZ(GenerateRebarTestModel.bam(a.Item1), GenerateRebarTestModel.bam(a.Item2), 0d), bix.ban(400d, 400d), null, null, 0d, 0d);
            }
        }

        private sealed class di
        {
            public XYZ bja;
            public df bjb;
            public double bjc;

            internal Curve bjd(int a)
            {
                // Line a is shifted along X by a times bjb.bgw from bja. For example, a = 3 with
                // bgw = 2 gives an X offset of 6.
                XYZ b = bja + XYZ.BasisX * ((double)a * bjb.bgw);
                // The line is centred on that point and runs along Y for the full length bjc, from
                // -bjc/2 to +bjc/2.
                return Line.CreateBound(b - XYZ.BasisY * (bjc / 2d), b + XYZ.BasisY * (bjc / 2d));
            }
        }

        private sealed class dj
        {
            /// <summary>
            /// bje is a flat array of x,y pairs. Index a reads elements 2a and 2a+1, so a must stay
            /// below bje.Length / 2 or an IndexOutOfRangeException is thrown.
            /// </summary>
            public double[] bje;

            internal XYZ bjf(int a)
            {
                return new XYZ(GenerateRebarTestModel.bam(this.bje[2 * a]), GenerateRebarTestModel.bam(this.bje[2 * a + 1]), 0d);
            }
        }

        private sealed class dk
        {
            public double bjg;

            internal IEnumerable<double> bjh(int a)
            {
                // The angle grows by π/4 for each step of a, so a = 0 to 7 give eight points 45
                // degrees apart on a circle of radius bjg. The fixed constant turns the whole set
                // of points.
                return new double[2]
                {
                    this.bjg * Math.Cos(0.39269908169872414 + (double)a * System.Math.PI / 4d),
                    this.bjg * Math.Sin(0.39269908169872414 + (double)a * System.Math.PI / 4d)
                };
            }
        }

        private sealed class dl
        {
            public string bji;

            internal bool bjj(Family a)
            {
                // This is an exact, case-sensitive comparison, unlike the material and file
                // matchers below.
                return ((Element)a).Name == bji;
            }

            internal bool bjj(db a)
            {
                // A match needs both an equal bgo and a true bgq.
                return a.bgo == bji && a.bgq;
            }
        }

        private sealed class dm
        {
            public HashSet<string> bjk;

            internal bool bjl(db a)
            {
                // Keeps only items whose bgo is not in bjk. Calling this with bjk unset throws.
                return !bjk.Contains(a.bgo);
            }
        }

        private sealed class dn
        {
            public string bjm;
            public string bjn;
            public string bjo;

            internal bool bjp(Material a)
            {
                return ((Element)a).Name.IndexOf(bjm, StringComparison.OrdinalIgnoreCase) >= 0;
            }

            internal bool bjq(Material a)
            {
                // A null bjn turns the exclusion off, so every material passes.
                return bjn == null || ((Element)a).Name.IndexOf(bjn, StringComparison.OrdinalIgnoreCase) < 0;
            }

            internal bool bjr(Material a)
            {
                // Both the name prefix test and the MaterialClass comparison ignore case.
                return ((Element)a).Name.StartsWith(bjm, StringComparison.OrdinalIgnoreCase) && string.Equals(a.MaterialClass, bjo, StringComparison.OrdinalIgnoreCase);
            }

            internal bool bjs(Material a)
            {
                return string.Equals(a.MaterialClass, bjo, StringComparison.OrdinalIgnoreCase);
            }

            internal bool bjt(Material a)
            {
                return ((Element)a).Name.StartsWith(bjm, StringComparison.OrdinalIgnoreCase);
            }
        }

        private sealed class dp
        {
            public string bju;

            internal bool bjv(string a)
            {
                // Path.GetFileName drops the directory. The rest of the name must equal prefix +
                // bju + suffix exactly, apart from case.
                return Path.GetFileName(a).Equals(k.zv.rcz() + bju + k.zv.rda(), StringComparison.OrdinalIgnoreCase);
            }

            internal bool bjw(string a)
            {
                // This is a looser form of bjv that accepts bju anywhere in the file name.
                return Path.GetFileName(a).IndexOf(bju, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        private sealed class dq
        {
            public string bjx;

            internal bool bjy(Element a)
            {
                return a.Name == bjx;
            }
        }

        private sealed class dr
        {
            public string bjz;

            internal bool bka(WallType a)
            {
                return ((Element)a).Name == bjz;
            }
        }

        private sealed class dt
        {
            public double bkb;

            internal bool bkc(Level a)
            {
                // The 1E-06 tolerance lets elevations that differ only by floating-point error
                // still match.
                return Math.Abs(a.Elevation - bkb) < 1E-06;
            }
        }

        private sealed class du
        {
            public List<XYZ> bkd;

            internal Curve bke(XYZ a, int b)
            {
                // The modulo wraps the last vertex back to index 0, which closes the loop. With 4
                // points, b = 3 gives the edge from point 3 back to point 0.
                return Line.CreateBound(a, bkd[(b + 1) % bkd.Count]);
            }
        }

        private sealed class dv
        {
            public List<string> bkf;
            public Func<string, string> bkg;

            internal string bkh(string a)
            {
                return GenerateRebarTestModel.bam(bkf, a);
            }
        }

        private sealed class dw
        {
            public GenerateRebarTestModel bki;
            public string bkj;

            internal Element bkk(ElementId a)
            {
                // Looks the id up in bki's document, so bki must be set before this is called.
                return bki.doc.GetElement(a);
            }

            internal bool bkk(FamilySymbol a)
            {
                return ((Element)a).Name == bkj;
            }
        }
    }
}

/*
 * Builds a WPF 3D preview of a scaffold from numeric dimensions and per-bay flag lists, returning
 * a Model3DGroup. Build collects boxes and cylinders into one MeshBuilder per part kind (legs,
 * beams, platforms, braces, steps). It then turns each builder into a GeometryModel3D with its own
 * flat color from GetMat. An optional catch net with frames, posts and cables, a translucent side
 * panel and an optional ground grid are added afterwards as further children. Bays run along X at
 * multiples of baySpan, the two sides sit at Y = 0 and Y = -bayWidth, and Z rises by tierHeight
 * per level.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;

namespace TaldaTix.Tools.Scaffolding
{
    /// <summary>
    /// Xây dựng model 3D giàn giáo cho preview bằng Helix Toolkit MeshBuilder.
    /// </summary>
    public static class ScaffoldingPreviewBuilder
    {
        /// <summary>
        /// Cross-section side of every leg box and beam box, and the amount trimmed from each
        /// platform's length along X.
        /// </summary>
        private const double tiledocuoc = 48.0;
        /// <summary>
        /// Thickness of each platform box; steps are twice as thick.
        /// </summary>
        private const double tiledoday = 10.0;

        /// <summary>
        /// Returns an empty group when tierCount is 1 or less or segmentCount is 0 or less, because
        /// tierCount counts levels and at least two are needed for one post span. Flag lists are
        /// read by bay index, and any index past a list's end counts as false. stairFlags and
        /// braceFlags are read without a null check, while postFlags may be null.
        /// </summary>
        public static Model3DGroup Build(
            double baySpan,
            double bayWidth,
            double tierHeight,
            int tierCount,
            int segmentCount,
            int platformCount,
            IList<bool> stairFlags,
            IList<bool> braceFlags,
            bool catchNet = false,
            double catchNetOffset = 0,
            double catchNetWidth = 0,
            double catchNetAngle = 0,
            IList<bool> postFlags = null,
            int framingCount = 5,
            double cableHeight = 0,
            double postHeight = 0,
            bool createGrid = false)
        {
            var root = new Model3DGroup();
            if (tierCount <= 1 || segmentCount <= 0) return root;

            // Using one builder per part kind makes each part a single mesh with one material.
            var mbLegs = new MeshBuilder();
            var mbBeams = new MeshBuilder();
            var mbPlat = new MeshBuilder();
            var mbBrace = new MeshBuilder();
            var mbStep = new MeshBuilder();

            // Width of each platform strip across Y, e.g. 1250 / 3 ≈ 416.67. It also sets the
            // stair's Y position and the depth of each step.
            double tiledoplatform = bayWidth / platformCount;

            // Legs
            for (int seg = 0; seg <= segmentCount; seg++)
            {
                double px = seg * baySpan;
                // Posts fill only the tierCount - 1 spans between levels, and each box is centred
                // halfway up its span, e.g. t = 0 with tierHeight 1700 gives a centre at Z = 850.
                for (int t = 0; t < tierCount - 1; t++)
                {
                    double h = t * tierHeight + tierHeight / 2.0;
                    mbLegs.AddBox(new Point3D(px, 0, h), tiledocuoc, tiledocuoc, tierHeight);
                    mbLegs.AddBox(new Point3D(px, -bayWidth, h), tiledocuoc, tiledocuoc, tierHeight);
                }
            }

            // Beams + Platforms + Stairs + Braces
            for (int seg = 0; seg < segmentCount; seg++)
            {
                double bx0 = seg * baySpan;
                double bx1 = (seg + 1) * baySpan;
                // Spine beams and platforms are centred here, so boxes of length baySpan sit
                // between bx0 and bx1.
                double cx = (bx0 + bx1) / 2.0;

                // Beams and platforms go on every level, including the top one, unlike posts and
                // braces, which need a level above.
                for (int t = 0; t < tierCount; t++)
                {
                    double zLvl = t * tierHeight;

                    // Spine Y=0
                    mbBeams.AddBox(new Point3D(cx, 0, zLvl), baySpan, tiledocuoc, tiledocuoc);
                    // Spine Y=-bayWidth
                    mbBeams.AddBox(new Point3D(cx, -bayWidth, zLvl), baySpan, tiledocuoc, tiledocuoc);

                    // Crossbeam ngang Y
                    mbBeams.AddBox(new Point3D(bx0, -bayWidth / 2.0, zLvl), tiledocuoc, bayWidth, tiledocuoc);
                    // Each bay draws the crossbeam at its own start, and only the last bay also
                    // draws the one at its end, so no X position gets two.
                    if (seg == segmentCount - 1)
                    {
                        mbBeams.AddBox(new Point3D(bx1, -bayWidth / 2.0, zLvl), tiledocuoc, bayWidth, tiledocuoc);
                    }

                    // Platforms (dầm ngang dọc bước thang để đứng làm việc)
                    for (int i = 0; i < platformCount; i++)
                    {
                        bool dauHangCoCau = (seg < stairFlags.Count && stairFlags[seg]);
                        // Above ground on a stair bay, a strip is dropped when the width from it
                        // to the far side, less 450, is under one strip width. With 3 strips of
                        // 416.67, i = 1 gives 383.3 and i = 2 gives -33.3, so both are dropped and
                        // only i = 0 at the Y = 0 side remains.
                        if (t > 0 && dauHangCoCau && ((platformCount - i) * tiledoplatform - 450) < tiledoplatform)
                            continue;

                        // Strip i is centred at Y = -(i + 0.5) × width, so strips fill from Y = 0
                        // towards -bayWidth. The Z centre is raised by half a thickness so the
                        // underside lies on the level.
                        double py = -(i * tiledoplatform + tiledoplatform / 2.0);
                        mbPlat.AddBox(new Point3D(cx, py, zLvl + tiledoday / 2.0), baySpan - 48.0, tiledoplatform - 50.0, tiledoday);
                    }

                    // Brace: Ben TRÁI & Ben PHẢI
                    if (t < tierCount - 1 && seg < braceFlags.Count && braceFlags[seg])
                    {
                        // Each brace runs diagonally across the bay from level t at bx0 to level t
                        // + 1 at bx1 on both sides, so the top level gets none.
                        double z1 = (t + 1) * tierHeight;
                        mbBrace.AddCylinder(new Point3D(bx0, 0, zLvl), new Point3D(bx1, 0, z1), 7.2, 8);
                        mbBrace.AddCylinder(new Point3D(bx0, -bayWidth, zLvl), new Point3D(bx1, -bayWidth, z1), 7.2, 8);
                    }
                }

                // Stairs
                if (seg < stairFlags.Count && stairFlags[seg])
                {
                    // Stairs sit in the strip nearest Y = -bayWidth, the same side where platforms
                    // are dropped above ground.
                    double sy = -bayWidth + tiledoplatform / 2.0;
                    for (int t = 0; t < tierCount - 1; t++)
                    {
                        double zLvl = t * tierHeight;
                        // One step per 250 of tier height, with at least 3. For example, 1700 /
                        // 250 = 6.8 truncates to 6, giving a rise of 283.3 and a run of baySpan /
                        // 6.
                        int steps = (int)(tierHeight / 250.0);
                        if (steps < 3) steps = 3;
                        double sw = baySpan / steps;
                        double sh = tierHeight / steps;

                        for (int i = 0; i < steps; i++)
                        {
                            double px = bx0 + i * sw + sw / 2.0;
                            // Step i is centred at (i + 0.5) runs along X and raised by i + 1
                            // rises, so the last step reaches the next level.
                            double pz = zLvl + (i + 1) * sh;
                            mbStep.AddBox(new Point3D(px, sy, pz), sw * 0.9, tiledoplatform * 0.8, tiledoday * 2.0);
                        }
                    }
                }
            }

            // Each part mesh becomes its own child with a fixed opaque color.
            root.Children.Add(new GeometryModel3D(mbLegs.ToMesh(false), GetMat(70, 130, 180)));
            root.Children.Add(new GeometryModel3D(mbBeams.ToMesh(false), GetMat(180, 180, 180)));
            root.Children.Add(new GeometryModel3D(mbPlat.ToMesh(false), GetMat(210, 180, 140)));
            root.Children.Add(new GeometryModel3D(mbBrace.ToMesh(false), GetMat(255, 140, 0)));
            root.Children.Add(new GeometryModel3D(mbStep.ToMesh(false), GetMat(100, 149, 237)));

            // Catch net
            if (catchNet && catchNetWidth > 0)
            {
                var mbNet = new MeshBuilder();
                var mbFrames = new MeshBuilder();
                var mbCables = new MeshBuilder();
                var mbPosts = new MeshBuilder();

                // Vertical rise of the sloped net. Width 2300 at 14.5° gives about 2300 × 0.2586 ≈
                // 595, so for positive angles the outer edge sits above the inner one.
                double verticalLen = catchNetWidth * Math.Tan(catchNetAngle * Math.PI / 180.0);
                // The inner edge starts 50 beyond the Y = -bayWidth side, and the net reaches
                // further in -Y by catchNetWidth.
                double yStart = -bayWidth - 50.0;
                double zStart = catchNetOffset;
                double yEnd = yStart - catchNetWidth;
                double zEnd = catchNetOffset + verticalLen;

                double totalWidth = segmentCount * baySpan;
                double extension = 200.0;
                var p0 = new Point3D(0, yStart, zStart);
                var p1 = new Point3D(totalWidth, yStart, zStart);
                var p2 = new Point3D(totalWidth, yEnd, zEnd);
                var p3 = new Point3D(0, yEnd, zEnd);
                // The quad is added twice with opposite winding so the net shows from both sides.
                mbNet.AddQuad(p0, p1, p2, p3);
                mbNet.AddQuad(p3, p2, p1, p0);

                // One frame runs down the slope from the inner to the outer edge at every bay
                // line.
                for (int i = 0; i <= segmentCount; i++)
                {
                    double px = i * baySpan;
                    mbFrames.AddCylinder(new Point3D(px, yStart, zStart), new Point3D(px, yEnd, zEnd), 14.4, 8);
                }

                // framingCount rails are spread evenly from the inner edge (ratio 0) to the outer
                // edge (ratio 1) and extend past both ends by extension. With 5 rails the ratios
                // are 0, 0.25, 0.5, 0.75 and 1. The check avoids dividing by zero, so a count of 0
                // or 1 gives no rails.
                if (framingCount > 1)
                {
                    for (int j = 0; j < framingCount; j++)
                    {
                        double ratio = (double)j / (framingCount - 1);
                        double curY = yStart + (yEnd - yStart) * ratio;
                        double curZ = zStart + (zEnd - zStart) * ratio;
                        mbFrames.AddCylinder(new Point3D(-extension, curY, curZ), new Point3D(totalWidth + extension, curY, curZ), 14.4, 8);
                    }
                }

                if (postFlags != null)
                {
                    double postOffsetY = 500.0;
                    // The loop stops at the shorter of the list and the segmentCount + 1 bay
                    // lines.
                    for (int i = 0; i < postFlags.Count && i <= segmentCount; i++)
                    {
                        if (postFlags[i])
                        {
                            double px = i * baySpan;
                            // The post meets the net 500 in from its outer edge, as a fraction of
                            // the width; width 2300 gives 1 - 500/2300 ≈ 0.783.
                            double ratioStart = 1.0 - (postOffsetY / catchNetWidth);
                            // The post base sits at postHeight, or at the net's inner height when
                            // postHeight is 0 or less.
                            var pStart = new Point3D(px, -bayWidth + extension, postHeight > 0 ? postHeight : zStart);
                            var pEnd = new Point3D(px, yStart + (yEnd - yStart) * ratioStart, zStart + (zEnd - zStart) * ratioStart);
                            mbPosts.AddCylinder(pStart, pEnd, 14.4, 8);

                            // Both cables at a post line start from one point at Y = extension, at
                            // cableHeight or at the net's outer height when that is 0 or less. One
                            // goes to the net's outer edge and the other goes down to Z = 0 on the
                            // Y = -bayWidth side.
                            var cStart = new Point3D(px, extension, cableHeight > 0 ? cableHeight : zEnd);
                            mbCables.AddCylinder(cStart, new Point3D(px, yEnd, zEnd), 4.8, 8);
                            mbCables.AddCylinder(cStart, new Point3D(px, -bayWidth, 0), 4.8, 8);
                        }
                    }
                }

                // Alpha 120 makes the net translucent, and freezing makes the brush unmodifiable.
                var transBrush = new SolidColorBrush(Color.FromArgb(120, 50, 180, 50));
                transBrush.Freeze();
                root.Children.Add(new GeometryModel3D(mbNet.ToMesh(false), new DiffuseMaterial(transBrush)));
                root.Children.Add(new GeometryModel3D(mbFrames.ToMesh(false), GetMat(220, 120, 20)));
                root.Children.Add(new GeometryModel3D(mbCables.ToMesh(false), GetMat(60, 60, 60)));
                root.Children.Add(new GeometryModel3D(mbPosts.ToMesh(false), GetMat(120, 120, 120)));
            }

            // A translucent panel covers the Y = -bayWidth side from Z = 0 up to the top level
            // across the full length. It is added on every call, again with both windings.
            var mbLeg = new MeshBuilder();
            double tLen = segmentCount * baySpan;
            double hTotal = (tierCount - 1) * tierHeight;
            var l0 = new Point3D(0, -bayWidth, 0);
            var l1 = new Point3D(tLen, -bayWidth, 0);
            var l2 = new Point3D(tLen, -bayWidth, hTotal);
            var l3 = new Point3D(0, -bayWidth, hTotal);
            mbLeg.AddQuad(l0, l1, l2, l3);
            mbLeg.AddQuad(l3, l2, l1, l0);
            var diagBrush = new SolidColorBrush(Color.FromArgb(100, 30, 140, 220));
            diagBrush.Freeze();
            root.Children.Add(new GeometryModel3D(mbLeg.ToMesh(false), new DiffuseMaterial(diagBrush)));

            // Grid
            if (createGrid)
            {
                // Ground lines at Z = 0: one along each side, extended 500 past both ends, and one
                // across Y at each bay line, extended 500 on both sides.
                var mbGrid = new MeshBuilder();
                double tLenG = segmentCount * baySpan;
                double offset = 500.0;
                mbGrid.AddCylinder(new Point3D(-offset, 0, 0), new Point3D(tLenG + offset, 0, 0), 7.2, 8);
                mbGrid.AddCylinder(new Point3D(-offset, -bayWidth, 0), new Point3D(tLenG + offset, -bayWidth, 0), 7.2, 8);
                for (int i = 0; i <= segmentCount; i++)
                {
                    double px = i * baySpan;
                    mbGrid.AddCylinder(new Point3D(px, offset, 0), new Point3D(px, -bayWidth - offset, 0), 7.2, 8);
                }
                root.Children.Add(new GeometryModel3D(mbGrid.ToMesh(false), GetMat(200, 50, 50)));
            }

            return root;
        }

        /// <summary>
        /// Wraps an opaque RGB color in a frozen SolidColorBrush inside a DiffuseMaterial, creating
        /// a new brush on each call.
        /// </summary>
        private static System.Windows.Media.Media3D.Material GetMat(byte a, byte b, byte c)
        {
            var br = new SolidColorBrush(Color.FromRgb(a, b, c));
            br.Freeze();
            return new DiffuseMaterial(br);
        }
    }
}

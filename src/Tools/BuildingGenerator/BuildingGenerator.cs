/*
 * Builds a simplified 3D city model in the open Revit document from map features found around a
 * location the user picks. Execute shows a modal dialog. It parses a reference point and a target
 * point from the dialog's text, and derives a map bounding box from the target and the chosen
 * radius. It then draws a land slab, and optionally roads, green land, water areas, waterways and
 * buildings. Each feature is converted to Revit coordinates relative to the reference point,
 * traced into a curve loop, extruded, intersected with a tall clip solid raised over the land
 * outline, and stored in coloured DirectShape elements. The transaction, transaction group,
 * progress form and document are inherited members shared by every step. The land and feature
 * transactions run inside the group, which is assimilated at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using TaldaTix.Extensions;
using TaldaTix.HTTPServices.OSMElement;
using TaldaTix.Models.RevitCommandErrorCode;
using TaldaTix.Models.OSMELement;
using TaldaTix.Models.RevitCommand;
using TaldaTix.Tools.BuildingGenerator.View;
using TaldaTix.Tools.BuildingGenerator.ViewModel;
using TaldaTix.Tools.Formwork.Models;
using System.Globalization;
using TaldaTix.Models.Map;
using TaldaTix.Helper.OSMBuildingUtils;
using TaldaTix.Models.OSMRelation;
using TaldaTix.Helper.RevitUtils;
using TaldaTix.Properties;

namespace TaldaTix.Tools.BuildingGenerator
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so Execute must
    /// start and commit every transaction and the group itself before it creates any element.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class BuildingGenerator : RevitBaseCommand
    {
        /// <summary>
        /// Runs no checks before Execute and always reports success.
        /// </summary>
        public override IRevitBaseCommandResult PreExecute()
        {
            return this.OkResult();
        }
        /// <summary>
        /// Returns OkResult without touching the document when the dialog is not confirmed. It
        /// returns an error result only when either coordinate string has fewer than two
        /// comma-separated parts.
        /// </summary>
        public override IRevitBaseCommandResult Execute()
        {
            BuildingGeneratorViewModel buildingGeneratorViewModel = new BuildingGeneratorViewModel();
            // The form gets the same view model instance, so the flags, colours and radius read
            // below from buildingGeneratorViewModel are the values the user set in the dialog.
            frmBuildingGenerator frmBuildingGenerator = new frmBuildingGenerator(buildingGeneratorViewModel);
            frmBuildingGenerator.ShowDialog();
            // DialogResult is a nullable bool, so a closed or cancelled dialog (false or null)
            // skips all drawing.
            if (frmBuildingGenerator.DialogResult == true)
            {
                // Any Settings.DISRUPTOR separator is first replaced with Settings.COMMA, so both
                // separators split the same way. Parts beyond the second are ignored. The
                // resulting point is passed as the first argument to every coordinate conversion
                // below.
                string[] locationRefArr = frmBuildingGenerator.viewModel.RefPoint.Replace(Settings.DISRUPTOR, Settings.COMMA).Split(',');
                if (locationRefArr.Length < 2)
                {
                    return this.ErrorResult(RevitCommandErrorCode.INVALID_REF_LOCATION);
                }
                // The second part is passed to MapPoint first and the first part second. For the
                // text "21.03,105.85", MapPoint receives 105.85 and then 21.03. Invariant culture
                // makes '.' the only decimal separator, whatever the machine's locale is.
                MapPoint refPoint = new MapPoint(
                    double.Parse(locationRefArr[1], CultureInfo.InvariantCulture),
                    double.Parse(locationRefArr[0], CultureInfo.InvariantCulture));
                // The target point is parsed with the same separator and ordering rules as the
                // reference point.
                string[] locationArr = frmBuildingGenerator.viewModel.Input.Replace(Settings.DISRUPTOR, Settings.COMMA).Split(',');
                if (locationArr.Length < 2)
                {
                    return this.ErrorResult(RevitCommandErrorCode.INVALID_LOCATION);
                }
                MapPoint mapPoint = new MapPoint(
                    double.Parse(locationArr[1], CultureInfo.InvariantCulture),
                    double.Parse(locationArr[0], CultureInfo.InvariantCulture));
                // The box is centred on the target point, not the reference point. The radius is
                // divided by 1000 before the call, so a radius of 500 is passed as 0.5. Every
                // feature query below uses this one box.
                MapBoundingBox mapBoundingBox = CoordinateUtils.GetBoundingBox(mapPoint, buildingGeneratorViewModel.Radius / 1000.0);
                var point1X = CoordinateUtils.Long2TileX(mapPoint.Longitude, 32768);
                var point1Y = CoordinateUtils.Lat2TileY(mapPoint.Latitude, 32768);
                // This first transaction is committed before the group starts, so the
                // DirectShapeType it creates or finds exists before any shape uses it. Creating
                // the type needs an open transaction.
                transaction.Start(Notify.step01);
                Transform transform = Transform.Identity;
                // Every DirectShape made below shares this Generic Model category, the identity
                // transform and the single type fetched on the next line.
                ElementId categoryId = new ElementId(BuiltInCategory.OST_GenericModel);
                DirectShapeType directShapeType = GetDirectShapeTypeFromElement(doc, Notify.step02, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, BuiltInCategory.OST_GenericModel);
                transaction.Commit();
                /// Draw land box
                transactionGroup.Start(Notify.step02);
                // The group started just above wraps the land transaction and every feature
                // transaction after it, until Assimilate merges them at the end.
                transaction.Start(Notify.step03);
                ///Get boudingbox
                Autodesk.Revit.DB.Solid convertSolid = null;
                // The four corners walk the box in order: min/min, min/max, max/max, max/min, as
                // longitude/latitude. The four lines built from them close the rectangle back to
                // the first corner.
                XYZ point1 = CoordinateUtils.ConvertToRevitCoordinate(refPoint, mapBoundingBox.MinPoint.Longitude, mapBoundingBox.MinPoint.Latitude);
                XYZ point2 = CoordinateUtils.ConvertToRevitCoordinate(refPoint, mapBoundingBox.MinPoint.Longitude, mapBoundingBox.MaxPoint.Latitude);
                XYZ point3 = CoordinateUtils.ConvertToRevitCoordinate(refPoint, mapBoundingBox.MaxPoint.Longitude, mapBoundingBox.MaxPoint.Latitude);
                XYZ point4 = CoordinateUtils.ConvertToRevitCoordinate(refPoint, mapBoundingBox.MaxPoint.Longitude, mapBoundingBox.MinPoint.Latitude);
                IList<GeometryObject> landSolidObjects = new List<GeometryObject>();
                IList<CurveLoop> curveLoops = new List<CurveLoop>();
                List<Curve> landCurves = new List<Curve>();
                landCurves.Add(Line.CreateBound(point1, point2));
                landCurves.Add(Line.CreateBound(point2, point3));
                landCurves.Add(Line.CreateBound(point3, point4));
                landCurves.Add(Line.CreateBound(point4, point1));
                // SapXepThanhCurveLoop turns the loose curve list into the single CurveLoop the
                // extrusion needs. It is called with the same 10000 argument for every feature
                // below.
                curveLoops.Add(landCurves.SapXepThanhCurveLoop(10000));
                // The land is 10000 mm deep, converted to feet because Revit geometry works in
                // internal feet.
                double landHeight = UnitBaseUtils.MmToFt(10000);
                if (curveLoops.Any() && landHeight > 0)
                {
                    try
                    {
                        // The land slab is extruded downward along -Z. The clip solid is extruded
                        // upward over the same outline by 1000000, a raw internal-unit distance
                        // with no MmToFt conversion. Every road, green land, water and building
                        // solid is later intersected with convertSolid, so nothing outside the
                        // land rectangle survives.
                        var solid = GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops, -XYZ.BasisZ, landHeight);
                        convertSolid = GeometryCreationUtilities.CreateExtrusionGeometry(curveLoops, XYZ.BasisZ, 1000000);
                        // If either extrusion throws, the empty catch leaves landSolidObjects
                        // empty and convertSolid possibly null. The land DirectShape below is
                        // still created, with no geometry.
                        landSolidObjects.Add(solid);
                    }
                    catch (Exception)
                    {
                    }
                    DirectShape directShape = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                    directShape.SetShape(landSolidObjects);
                    // The land colour is fixed at RGB 236, 235, 222 and does not come from the
                    // dialog, unlike the feature colours.
                    ElementColorBaseUtils.OverideColor(doc, new List<Element>() { directShape }, 0, 236, 235, 222);
                }
                transaction.Commit();

                // Roads are fetched only when the Road option is set. The whole road block is
                // skipped when the query returns no elements or a null list.
                if (buildingGeneratorViewModel.Road)
                {
                    /// Draw Road
                    OSMElementData osmHighwayData = OSMElementService.GetHighway(mapBoundingBox);
                    if (osmHighwayData.Elements.IsNotNull() && osmHighwayData.Elements.Any())
                    {
                        transaction.Start(Notify.step04);
                        IList<GeometryObject> solidRoadObjects = new List<GeometryObject>();
                        var totalRoad = osmHighwayData.Elements.Count();
                        // The per-element progress step is the form's percentage divided by the
                        // element count. IncresmentByStep runs once per element, including
                        // elements with no geometry, so the bar advances the same amount for each
                        // one.
                        progressForm.viewModel.step = progressForm.viewModel.percentage / totalRoad;
                        progressForm.Show();
                        progressForm.viewModel.setTitle(Message.EXECUTING);
                        foreach (var element in osmHighwayData.Elements)
                        {
                            if (element.Geometry.Any())
                            {
                                IList<CurveLoop> roadCorveLoops = new List<CurveLoop>();
                                List<Curve> roadCurveList = new List<Curve>();
                                List<XYZ> nodes = new List<XYZ>();
                                for (int i = 0; i < element.Geometry.Count; i++)
                                {
                                    var node = element.Geometry[i];
                                    // Road nodes are collected first, not joined directly, because
                                    // the outline is built by offsetting the whole centreline at
                                    // once.
                                    var point = CoordinateUtils.ConvertToRevitCoordinate(refPoint, node.Lon, node.Lat);
                                    nodes.Add(point);
                                }
                                // Each lane is 3500 mm wide, and an unparseable or missing lanes
                                // tag leaves one lane. For lanes "2", roadWidth is 7000 and the
                                // half-width passed on is 3500 mm. Because 3500 times any lane
                                // count is even, the integer halving never truncates.
                                var roadWidth = 3500;
                                if (!string.IsNullOrEmpty(element.Tags.Lanes) && int.TryParse(element.Tags.Lanes, NumberStyles.Integer, CultureInfo.InvariantCulture, out int lanes))
                                {
                                    roadWidth = 3500 * lanes;
                                }
                                // CreateRoadFromPolyline throws when given fewer than two nodes.
                                // Otherwise it returns the closed offset outline: left side
                                // forward, then right side back.
                                var roadNodes = CreateRoadFromPolyline(nodes, UnitBaseUtils.MmToFt(roadWidth / 2));
                                for (int i = 0; i < roadNodes.Count; i++)
                                {
                                    XYZ point = roadNodes[i];
                                    XYZ endPoint = null;
                                    // The last outline point is joined back to the first, which
                                    // closes the road polygon. Segments that Line.CreateBound
                                    // rejects, such as those between coincident points, are
                                    // skipped by the empty catch.
                                    if (i == roadNodes.Count - 1)
                                    {
                                        endPoint = roadNodes[0];
                                    }
                                    else
                                    {
                                        endPoint = roadNodes[i + 1];
                                    }
                                    try
                                    {
                                        roadCurveList.Add(Line.CreateBound(point, endPoint));
                                    }
                                    catch
                                    {
                                    }
                                    ;
                                }
                                roadCorveLoops.Add(roadCurveList.SapXepThanhCurveLoop(10000));
                                // Roads are extruded 200 mm upward and clipped to the land. A
                                // solid is kept only when the intersection exists and has positive
                                // volume, so roads entirely outside the box are dropped.
                                var roadHeight = UnitBaseUtils.MmToFt(200);
                                if (roadCorveLoops.Any() && roadHeight > 0)
                                {
                                    try
                                    {
                                        var solid = BooleanOperationsUtils.ExecuteBooleanOperation(GeometryCreationUtilities.CreateExtrusionGeometry(roadCorveLoops, XYZ.BasisZ, roadHeight), convertSolid, BooleanOperationsType.Intersect);
                                        if (solid != null && solid.Volume > 0.0)
                                        {
                                            solidRoadObjects.Add(solid);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    ;
                                }
                            }
                            progressForm.viewModel.IncresmentByStep();
                        }
                        progressForm.Hide();
                        Solid? unionObject = null;
                        progressForm.viewModel.start = 0;
                        // The progress bar is reset for the union pass, stepping once per clipped
                        // road solid.
                        progressForm.viewModel.step = progressForm.viewModel.percentage / solidRoadObjects.Count();
                        progressForm.Show();
                        progressForm.viewModel.setTitle(Message.EXECUTING);
                        foreach (var solidObject in solidRoadObjects)
                        {
                            // The first solid seeds the union and each later solid is merged into
                            // it. If a union throws, that solid is left out and the running union
                            // is kept.
                            if (unionObject == null) unionObject = (Solid)solidObject;
                            else
                            {
                                try
                                {
                                    unionObject = BooleanOperationsUtils.ExecuteBooleanOperation(unionObject, (Solid)solidObject, BooleanOperationsType.Union);
                                }
                                catch (Exception)
                                {
                                }
                                ;
                            }
                            progressForm.viewModel.IncresmentByStep();
                        }
                        progressForm.Hide();
                        // Roads always end up as one DirectShape holding the merged solid,
                        // whatever SeperateBuilding says. No road element is created when no road
                        // solid survived clipping.
                        if (unionObject != null)
                        {
                            DirectShape roadShape = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                            roadShape.SetShape(new List<GeometryObject>() { unionObject });
                            ElementColorBaseUtils.OverideColor(doc, new List<Element>() { roadShape }, 0, buildingGeneratorViewModel.RoadColor.R, buildingGeneratorViewModel.RoadColor.G, buildingGeneratorViewModel.RoadColor.B);
                        }
                        transaction.Commit();
                    }
                }

                /// Draw Green Land
                if (buildingGeneratorViewModel.GreenLand)
                {
                    OSMElementData osmLeisureData = OSMElementService.GetLeisure(mapBoundingBox);
                    if (osmLeisureData.Elements.IsNotNull() && osmLeisureData.Elements.Any())
                    {
                        transaction.Start(Notify.step05);
                        IList<GeometryObject> waterSolidObjects = new List<GeometryObject>();
                        var greenLandlTotal = osmLeisureData.Elements.Count();
                        progressForm.viewModel.start = 0;
                        progressForm.viewModel.step = progressForm.viewModel.percentage / greenLandlTotal;
                        progressForm.Show();
                        progressForm.viewModel.setTitle(Message.EXECUTING);
                        foreach (var element in osmLeisureData.Elements)
                        {
                            if (element.Geometry.Any())
                            {
                                IList<CurveLoop> LeisureCorveLoops = new List<CurveLoop>();
                                List<Curve> LeisureCurveList = new List<Curve>();
                                for (int i = 0; i < element.Geometry.Count; i++)
                                {
                                    var point = CoordinateUtils.ConvertToRevitCoordinate(refPoint, element.Geometry[i].Lon, element.Geometry[i].Lat);
                                    XYZ endPoint = null;
                                    // Only segments from each node to the next one are built.
                                    // Unlike the road outline, no segment joins the last node back
                                    // to the first, so the loop comes out closed only when the
                                    // feature's node list returns to its start.
                                    if (i != element.Geometry.Count - 1)
                                    {
                                        endPoint = CoordinateUtils.ConvertToRevitCoordinate(refPoint, element.Geometry[i + 1].Lon, element.Geometry[i + 1].Lat);
                                        try
                                        {
                                            LeisureCurveList.Add(Line.CreateBound(point, endPoint));
                                        }
                                        catch
                                        {
                                        }
                                        ;
                                    }
                                }
                                LeisureCorveLoops.Add(LeisureCurveList.SapXepThanhCurveLoop(10000));
                                // Green land is a 100 mm slab, clipped against the land the same
                                // way roads are.
                                var height = UnitBaseUtils.MmToFt(100);
                                if (LeisureCorveLoops.Any() && height > 0)
                                {
                                    try
                                    {
                                        var solid = BooleanOperationsUtils.ExecuteBooleanOperation(GeometryCreationUtilities.CreateExtrusionGeometry(LeisureCorveLoops, XYZ.BasisZ, height), convertSolid, BooleanOperationsType.Intersect);
                                        if (solid != null && solid.Volume > 0.0)
                                        {
                                            waterSolidObjects.Add(solid);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    ;
                                }
                            }
                            progressForm.viewModel.IncresmentByStep();
                        }
                        progressForm.Hide();
                        // With SeperateBuilding set, each clipped solid gets its own DirectShape.
                        // Otherwise all solids share one DirectShape, which is still created, with
                        // no geometry, when none survived.
                        if (buildingGeneratorViewModel.SeperateBuilding)
                        {
                            foreach (var solidObjects in waterSolidObjects)
                            {
                                DirectShape directShapes = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                                directShapes.SetShape(new List<GeometryObject>() { solidObjects });
                                ElementColorBaseUtils.OverideColor(doc, new List<Element>() { directShapes }, 0, buildingGeneratorViewModel.GreenLandColor.R, buildingGeneratorViewModel.GreenLandColor.G, buildingGeneratorViewModel.GreenLandColor.B);
                            }
                        }
                        else
                        {
                            DirectShape directShapes = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                            directShapes.SetShape(waterSolidObjects);
                            ElementColorBaseUtils.OverideColor(doc, new List<Element>() { directShapes }, 0, buildingGeneratorViewModel.GreenLandColor.R, buildingGeneratorViewModel.GreenLandColor.G, buildingGeneratorViewModel.GreenLandColor.B);
                        }
                        transaction.Commit();
                    }
                }

                /// Draw water
                if (buildingGeneratorViewModel.Water)
                {
                    OSMElementData osmWaterData = OSMElementService.GetWater(mapBoundingBox);
                    if (osmWaterData.Elements.IsNotNull() && osmWaterData.Elements.Any())
                    {
                        transaction.Start(Notify.step06);
                        IList<GeometryObject> waterSolidObjects = new List<GeometryObject>();
                        var waterTotal = osmWaterData.Elements.Count();
                        progressForm.viewModel.start = 0;
                        progressForm.viewModel.step = progressForm.viewModel.percentage / waterTotal;
                        progressForm.Show();
                        progressForm.viewModel.setTitle(Message.EXECUTING);
                        foreach (var element in osmWaterData.Elements)
                        {
                            if (element.Geometry.Any())
                            {
                                IList<CurveLoop> waterCorveLoops = new List<CurveLoop>();
                                List<Curve> waterCurveList = new List<Curve>();
                                for (int i = 0; i < element.Geometry.Count; i++)
                                {
                                    var point = CoordinateUtils.ConvertToRevitCoordinate(refPoint, element.Geometry[i].Lon, element.Geometry[i].Lat);
                                    XYZ endPoint = null;
                                    if (i != element.Geometry.Count - 1)
                                    {
                                        endPoint = CoordinateUtils.ConvertToRevitCoordinate(refPoint, element.Geometry[i + 1].Lon, element.Geometry[i + 1].Lat);
                                        try
                                        {
                                            waterCurveList.Add(Line.CreateBound(point, endPoint));
                                        }
                                        catch
                                        {
                                        }
                                        ;
                                    }
                                }
                                waterCorveLoops.Add(waterCurveList.SapXepThanhCurveLoop(10000));
                                var height = UnitBaseUtils.MmToFt(100);
                                if (waterCorveLoops.Any() && height > 0)
                                {
                                    try
                                    {
                                        var solid = BooleanOperationsUtils.ExecuteBooleanOperation(GeometryCreationUtilities.CreateExtrusionGeometry(waterCorveLoops, XYZ.BasisZ, height), convertSolid, BooleanOperationsType.Intersect);
                                        if (solid != null && solid.Volume > 0.0)
                                        {
                                            waterSolidObjects.Add(solid);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    ;
                                }
                            }
                            progressForm.viewModel.IncresmentByStep();
                        }
                        progressForm.Hide();
                        if (buildingGeneratorViewModel.SeperateBuilding)
                        {
                            foreach (var solidObjects in waterSolidObjects)
                            {
                                DirectShape waterShape = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                                waterShape.SetShape(new List<GeometryObject>() { solidObjects });
                                ElementColorBaseUtils.OverideColor(doc, new List<Element>() { waterShape }, 0, buildingGeneratorViewModel.WaterColor.R, buildingGeneratorViewModel.WaterColor.G, buildingGeneratorViewModel.WaterColor.B);
                            }
                        }
                        else
                        {
                            DirectShape waterShape = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                            waterShape.SetShape(waterSolidObjects);
                            ElementColorBaseUtils.OverideColor(doc, new List<Element>() { waterShape }, 0, buildingGeneratorViewModel.WaterColor.R, buildingGeneratorViewModel.WaterColor.G, buildingGeneratorViewModel.WaterColor.B);
                        }
                        transaction.Commit();
                    }
                }
                // The same Water option also draws waterway relations, in a second transaction
                // that reuses the step06 name.
                if (buildingGeneratorViewModel.Water)
                {
                    OSMRelationData osmWaywater = OSMElementService.GetWaterWay(mapBoundingBox);
                    if (osmWaywater.Elements.IsNotNull() && osmWaywater.Elements.Any())
                    {
                        transaction.Start(Notify.step06);
                        IList<GeometryObject> waterSolidObjects = new List<GeometryObject>();
                        var waterTotal = osmWaywater.Elements.Count();
                        progressForm.viewModel.start = 0;
                        progressForm.viewModel.step = progressForm.viewModel.percentage / waterTotal;
                        progressForm.Show();
                        progressForm.viewModel.setTitle(Message.EXECUTING);
                        foreach (OSMRelation element in osmWaywater.Elements)
                        {
                            if (element.Members.Any())
                            {
                                IList<CurveLoop> waterCorveLoops = new List<CurveLoop>();
                                List<Curve> waterCurveList = new List<Curve>();
                                List<XYZ> points = new List<XYZ>();
                                // All member ways of one relation are flattened into a single
                                // point list, in member order. The joined polyline then becomes
                                // one curve loop per relation, so the members' node order decides
                                // the outline's shape.
                                foreach (OSMElement member in element.Members)
                                {
                                    foreach (var geometry in member.Geometry)
                                    {
                                        var point = CoordinateUtils.ConvertToRevitCoordinate(refPoint, geometry.Lon, geometry.Lat);
                                        points.Add(point);
                                    }
                                }
                                for (int i = 0; i < points.Count; i++)
                                {
                                    XYZ point = points[i];
                                    XYZ endPoint = null;
                                    // As with the other area features, only consecutive points are
                                    // joined. The last point gets no closing segment.
                                    if (i != points.Count - 1)
                                    {
                                        endPoint = points[i + 1];
                                        try
                                        {
                                            waterCurveList.Add(Line.CreateBound(point, endPoint));
                                        }
                                        catch
                                        {
                                        }
                                        ;
                                    }
                                }
                                waterCorveLoops.Add(waterCurveList.SapXepThanhCurveLoop(10000));
                                var height = UnitBaseUtils.MmToFt(100);
                                if (waterCorveLoops.Any() && height > 0)
                                {
                                    try
                                    {
                                        var solid = BooleanOperationsUtils.ExecuteBooleanOperation(GeometryCreationUtilities.CreateExtrusionGeometry(waterCorveLoops, XYZ.BasisZ, height), convertSolid, BooleanOperationsType.Intersect);
                                        if (solid != null && solid.Volume > 0.0)
                                        {
                                            waterSolidObjects.Add(solid);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    ;
                                }
                            }
                            progressForm.viewModel.IncresmentByStep();
                        }
                        progressForm.Hide();
                        // Waterway solids are placed with the same one-per-solid or combined
                        // choice and the same WaterColor as the water areas.
                        if (buildingGeneratorViewModel.SeperateBuilding)
                        {
                            foreach (var solidObjects in waterSolidObjects)
                            {
                                DirectShape waterShape = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                                waterShape.SetShape(new List<GeometryObject>() { solidObjects });
                                ElementColorBaseUtils.OverideColor(doc, new List<Element>() { waterShape }, 0, buildingGeneratorViewModel.WaterColor.R, buildingGeneratorViewModel.WaterColor.G, buildingGeneratorViewModel.WaterColor.B);
                            }
                        }
                        else
                        {
                            DirectShape waterShape = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                            waterShape.SetShape(waterSolidObjects);
                            ElementColorBaseUtils.OverideColor(doc, new List<Element>() { waterShape }, 0, buildingGeneratorViewModel.WaterColor.R, buildingGeneratorViewModel.WaterColor.G, buildingGeneratorViewModel.WaterColor.B);
                        }
                        transaction.Commit();
                    }
                }

                /// Draw building
                if (buildingGeneratorViewModel.Building)
                {
                    OSMElementData osmBuildingData = OSMElementService.GetBuilding(mapBoundingBox);
                    if (osmBuildingData.Elements.IsNotNull() && osmBuildingData.Elements.Any())
                    {
                        transaction.Start(Notify.step07);
                        IList<GeometryObject> solidObjects = new List<GeometryObject>();
                        var buildingTotal = osmBuildingData.Elements.Count();
                        progressForm.viewModel.start = 0;
                        progressForm.viewModel.step = progressForm.viewModel.percentage / buildingTotal;
                        progressForm.Show();
                        progressForm.viewModel.setTitle(Message.EXECUTING);
                        foreach (var element in osmBuildingData.Elements)
                        {
                            if (element.Geometry.Any())
                            {
                                IList<CurveLoop> corveLoops = new List<CurveLoop>();
                                List<Curve> curve = new List<Curve>();
                                for (int i = 0; i < element.Geometry.Count; i++)
                                {
                                    var point = CoordinateUtils.ConvertToRevitCoordinate(refPoint, element.Geometry[i].Lon, element.Geometry[i].Lat);
                                    XYZ endPoint = null;
                                    if (i != element.Geometry.Count - 1)
                                    {
                                        endPoint = CoordinateUtils.ConvertToRevitCoordinate(refPoint, element.Geometry[i + 1].Lon, element.Geometry[i + 1].Lat);
                                        try
                                        {
                                            curve.Add(Line.CreateBound(point, endPoint));
                                        }
                                        catch
                                        {
                                        }
                                        ;
                                    }
                                }
                                corveLoops.Add(curve.SapXepThanhCurveLoop(10000));
                                // The default height is 7000 mm. A height tag is read as metres:
                                // "12.5" becomes 12500 mm. If the tag fails to parse, TryParse
                                // leaves 0, the height becomes 0, and the height > 0 check drops
                                // that building.
                                var height = UnitBaseUtils.MmToFt(7000);
                                if (!string.IsNullOrEmpty(element.Tags.Height))
                                {
                                    Double.TryParse(element.Tags.Height, NumberStyles.Any, CultureInfo.InvariantCulture, out double height_meater);
                                    height = UnitBaseUtils.MmToFt(height_meater * 1000);
                                }
                                if (corveLoops.Any() && height > 0)
                                {
                                    try
                                    {
                                        var solid = BooleanOperationsUtils.ExecuteBooleanOperation(GeometryCreationUtilities.CreateExtrusionGeometry(corveLoops, XYZ.BasisZ, height), convertSolid, BooleanOperationsType.Intersect);
                                        if (solid != null && solid.Volume > 0.0)
                                        {
                                            solidObjects.Add(solid);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    ;
                                }
                            }
                            progressForm.viewModel.IncresmentByStep();
                        }
                        progressForm.Hide();
                        // SeperateBuilding decides whether each building becomes its own element
                        // or all buildings share one DirectShape coloured with BuildingColor.
                        if (buildingGeneratorViewModel.SeperateBuilding)
                        {
                            foreach (var solid in solidObjects)
                            {
                                DirectShape directShape1 = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                                directShape1.SetShape(new List<GeometryObject>() { solid });
                                ElementColorBaseUtils.OverideColor(doc, new List<Element>() { directShape1 }, 0, buildingGeneratorViewModel.BuildingColor.R, buildingGeneratorViewModel.BuildingColor.G, buildingGeneratorViewModel.BuildingColor.B);
                            }
                        }
                        else
                        {
                            DirectShape directShape1 = DirectShape.CreateElementInstance(doc, directShapeType.Id, categoryId, DirectShapeDefinitionId.GENERAL_CITY_GENERATOR, transform);
                            directShape1.SetShape(solidObjects);
                            ElementColorBaseUtils.OverideColor(doc, new List<Element>() { directShape1 }, 0, buildingGeneratorViewModel.BuildingColor.R, buildingGeneratorViewModel.BuildingColor.G, buildingGeneratorViewModel.BuildingColor.B);
                        }
                        transaction.Commit();
                    }
                }
                // Assimilate merges every transaction committed inside the group into one undoable
                // entry. The type-creation transaction committed earlier stays separate.
                transactionGroup.Assimilate();
            }
            return this.OkResult();
        }
        /// <summary>
        /// Returns the DirectShapeType registered in the document's DirectShapeLibrary under
        /// flagDirectId, creating and registering one named by name in category bic when none is
        /// usable. It must run inside an open transaction, because it may create an element.
        /// </summary>
        private DirectShapeType GetDirectShapeTypeFromElement(Document doc, string name, string flagDirectId, BuiltInCategory bic)
        {
            DirectShapeLibrary lib = DirectShapeLibrary.GetDirectShapeLibrary(doc);
            ElementId bicId = new ElementId(bic);
            ElementId typeId = lib.FindDefinitionType(flagDirectId);
            // An id of -1 means the library has no definition type under this id yet, so a new
            // type is created and registered.
            if (typeId.IntValue() == -1)
            {
                DirectShapeType newDirectShapeType = DirectShapeType.Create(doc, name, bicId);
                lib.AddDefinitionType(flagDirectId, newDirectShapeType.Id);
                return newDirectShapeType;
            }
            else
            {
                Element element = doc.GetElement(typeId);
                // The library can hold an id whose element no longer exists in the document. In
                // that case a fresh type is created and registered under the same id.
                if (!element.IsNotNull())
                {
                    DirectShapeType newDirectShapeType = DirectShapeType.Create(doc, name, bicId);
                    lib.AddDefinitionType(flagDirectId, newDirectShapeType.Id);
                    return newDirectShapeType;
                }
                else return element as DirectShapeType;
            }
        }
        /// <summary>
        /// Turns a centreline into a closed outline offset by halfWidth on each side. For n input
        /// points it returns 2n points: the n left-side points in travel order, then the n
        /// right-side points reversed. Interior corners take the offset of the segment that ends
        /// there, with no mitring.
        /// </summary>
        public static List<XYZ> CreateRoadFromPolyline(List<XYZ> polylinePoints, double halfWidth)
        {
            // Needs at least two points, because every offset comes from a segment direction.
            if (polylinePoints.Count < 2)
                throw new ArgumentException(Message.INVALID_POINT_LIST);

            List<XYZ> leftSide = new List<XYZ>();
            List<XYZ> rightSide = new List<XYZ>();

            for (int i = 0; i < polylinePoints.Count - 1; i++)
            {
                XYZ start = polylinePoints[i];
                XYZ end = polylinePoints[i + 1];

                XYZ direction = (end - start).Normalize();

                // Rotating the direction 90 degrees counter-clockwise in the XY plane gives the
                // left normal, and the Z of the input points is kept. For (0,0) to (10,0) with
                // halfWidth 1, the direction is (1,0) and the normal is (0,1).
                XYZ normal = new XYZ(-direction.Y, direction.X, 0).Normalize();

                XYZ leftStart = start + normal * halfWidth;
                XYZ leftEnd = end + normal * halfWidth;
                XYZ rightStart = start - normal * halfWidth;
                XYZ rightEnd = end - normal * halfWidth;

                // Only the first segment adds its start points. Every segment adds its end points,
                // so each input point contributes exactly one point per side.
                if (i == 0)
                {
                    leftSide.Add(leftStart);
                    rightSide.Add(rightStart);
                }
                leftSide.Add(leftEnd);
                rightSide.Add(rightEnd);
            }

            List<XYZ> closedBoundary = new List<XYZ>(leftSide);
            // Reversing the right side makes the outline walk out along the left edge and back
            // along the right. For the example above, the result is (0,1), (10,1), (10,-1),
            // (0,-1), which the caller closes back to the first point.
            rightSide.Reverse();
            closedBoundary.AddRange(rightSide);

            return closedBoundary;
        }
    }
}

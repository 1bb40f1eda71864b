/*
 * Lets the user pick faces in Revit one at a time and paints each with a newly created yellow
 * material so the picks stay visible. The pick loop ends only when an exception escapes it, such
 * as the one PickObject raises when the user cancels. The catch block then adds up the picked
 * faces' areas, shows the total in square metres, deletes the material and removes the paint. All
 * transactions run inside one transaction group, so the command ends up as a single undo step.
 */
using Autodesk.Revit.Attributes;
using TaldaTix.Controls;
using System;
using System.Collections.Generic;

namespace TaldaTix.Tools.CalculateArea
{
    /// <summary>
    /// Manual mode is needed because the command opens and commits its own transactions and
    /// transaction group.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CalculateArea : Autodesk.Revit.UI.IExternalCommand 
    {
        #region Public Method

        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message,
            Autodesk.Revit.DB.ElementSet elements)
        {
            Autodesk.Revit.UI.UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Autodesk.Revit.DB.Document doc = uiDoc.Document;

            // One Transaction object is reused, and each Start is committed before the next Start.
            Autodesk.Revit.DB.Transaction t = new Autodesk.Revit.DB.Transaction(doc);
            Autodesk.Revit.DB.TransactionGroup tg = new Autodesk.Revit.DB.TransactionGroup(doc);
            // lstElementId and lstface are filled in the same pass, so index i pairs an element
            // with its painted face for RemovePaint later.
            List<Autodesk.Revit.DB.ElementId> lstElementId = new List<Autodesk.Revit.DB.ElementId>();
            List<Autodesk.Revit.DB.Face> lstface = new List<Autodesk.Revit.DB.Face>();
            tg.Start(ManageResourcesLocal.Get("CalculateArea_trans_Paint_Area"));
            t.Start(ManageResourcesLocal.Get("CalculateArea_trans_CreateColor"));

            // The material is created and committed before any picking, so its id is valid for
            // every Paint call.
            Autodesk.Revit.DB.ElementId materialId = Autodesk.Revit.DB.Material.Create(doc, ManageResourcesLocal.Get("CalculateArea_label_YellowMaterial"));
            Autodesk.Revit.DB.Material material = doc.GetElement(materialId) as Autodesk.Revit.DB.Material;
            Autodesk.Revit.DB.Color color = new Autodesk.Revit.DB.Color(225, 225, 30);
            material.Color = color;
            t.Commit();
            IList<Autodesk.Revit.DB.Reference> listRef = new List<Autodesk.Revit.DB.Reference>();
            try
            {
                while (true)
                {
                    Autodesk.Revit.DB.Reference reff = uiDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Face, ManageResourcesLocal.Get("CalculateArea_prompt_SelectFace"));
                    listRef.Add(reff);
                    // Resolves the picked reference to the face geometry on its element.
                    Autodesk.Revit.DB.GeometryObject geo = doc.GetElement(reff).GetGeometryObjectFromReference(reff);
                    lstElementId.Add(reff.ElementId);
                    t.Start(ManageResourcesLocal.Get("CalculateArea_trans_PaintElements"));
                    if (geo.GetType().ToString() == ManageResourcesLocal.Get("CalculateArea_typename_Face"))
                    {
                        Autodesk.Revit.DB.Face fa = (Autodesk.Revit.DB.Face)geo;
                        doc.Paint(reff.ElementId, fa, materialId);
                        lstface.Add(fa);
                    }
                    else
                    {
                        Autodesk.Revit.DB.Face fa = geo as Autodesk.Revit.DB.Face;
                        doc.Paint(reff.ElementId, fa, materialId);
                        lstface.Add(fa);
                    }
                    t.Commit();
                }
            }
            catch
            {
                // Face.Area is in Revit's internal square feet.
                double area = 0;
                foreach (Autodesk.Revit.DB.Reference reff in listRef)
                {
                    Autodesk.Revit.DB.GeometryObject geo = doc.GetElement(reff).GetGeometryObjectFromReference(reff);

                    if (geo.GetType().ToString() == ManageResourcesLocal.Get("CalculateArea_typename_Face"))
                    {
                        Autodesk.Revit.DB.Face fa = (Autodesk.Revit.DB.Face)geo;
                        area += ((Autodesk.Revit.DB.Face)geo).Area;
                    }
                    else
                    {
                        Autodesk.Revit.DB.Face fa = geo as Autodesk.Revit.DB.Face;
                        area += fa.Area;
                    }
                }
                // One square foot is 304.8 mm squared, or 92903.04 mm², and dividing by 1,000,000
                // gives m²; for example, 10 ft² gives 0.929, which rounds to 0.93.
                double areaM2 = Math.Round(((area * 304.8) * (304.8)) / (1000000), 2);
                BsDialog.Show(ManageResourcesLocal.Get("CalculateArea_msg_YourSurface") + areaM2.ToString() + ManageResourcesLocal.Get("CalculateArea_msg_Suffix"),
                    ManageResourcesLocal.Get("CalculateArea_caption_ResultArea"), BsTone.Info, null);
                t.Start();
                // The highlight is temporary, so the material is deleted and the paint removed
                // once the area has been shown.
                doc.Delete(material.Id);
                for (int i = 0; i < lstElementId.Count; i++)
                {
                    doc.RemovePaint(lstElementId[i], lstface[i]);
                }
                t.Commit();
                // Assimilate merges the group's committed transactions into one undo entry under
                // the group's name.
                tg.Assimilate();
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        #endregion
    }
}

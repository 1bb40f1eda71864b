// Stand-in for Autodesk Revit's API (Autodesk.Revit.DB): only what TaldaTix calls.
namespace Autodesk.Revit.DB
{
}

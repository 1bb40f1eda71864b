// Stand-in for Autodesk Revit's API (the application's tolerances): Revit's own values, in feet.
namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public double ShortCurveTolerance => 0.0025602645572916664;

        public double VertexTolerance => 0.0005233991468324863;
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;


namespace TaldaTix.Helper.DrawCanvas
{
    public class CanvasUtils
    {
        public static void DrawRectangle(Canvas canvas)
        {

            // Create a Line element
            Line line = new Line();
            line.X1 = 55;
            line.X2 = 55;
            line.Y1 = 5;
            line.Y2 = 65;
            line.Stroke = Brushes.Black;
            // Add the Line element to the Canvas
            canvas.Children.Add(line);

        }
    }
}

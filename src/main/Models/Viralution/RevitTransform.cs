/*
 * Holds a placement as three basis vectors, an offset and an id, all stored as Point values.
 */
using Translation.Content;

namespace TaldaTix.Models.Viralution
{
    public class RevitTransform
    {
        /// <summary>
        /// Each new Point is 0, 0, 0, so a fresh transform has all-zero bases rather than an
        /// identity; all three must be set before use.
        /// </summary>
        private Point basisX = new Point();
        private Point basisY = new Point();
        private Point basisZ = new Point();
        private Point offset = new Point();
        private string id = Localizing.LIBRARY_ELEMENT_BLOCK_ID_c;

        public Point BasisX { get => basisX; set => basisX = value; }
        public Point BasisY { get => basisY; set => basisY = value; }
        public Point BasisZ { get => basisZ; set => basisZ = value; }
        public Point Offset { get => offset; set => offset = value; }
        public string Id { get => id; set => id = value; }
    }
}

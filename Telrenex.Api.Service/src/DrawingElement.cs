/*
 * Base element in a tree of drawing elements. Each one holds its own child collection plus an id
 * and highlight, selection and visibility flags.
 */
namespace Telrenex.Api.Service
{
    /// <summary>
    /// Base class for drawing element: block[text,line[text]]
    /// </summary>
    public class DrawingElement
    {
        public ElementCollection NestedElements { get; set; }

        #region Element properties

        public string Id { get; set; }

        public bool Highlighted { get; set; }

        public bool Selected { get; set; }

        public bool IsVisible { get; set; }

        #endregion Element properties

        /// <summary>
        /// New elements start visible and with an empty child list.
        /// </summary>
        public DrawingElement()
        {
            NestedElements = new ElementCollection();
            IsVisible = true;
        }
    }
}

/*
 * Carries the element whose visibility changed to ElementVisibiltyChanged handlers.
 */
using System;

namespace Telrenex.Api.Service
{
    public class ElementVisibiltyChangedEventArgs : EventArgs
    {
        private readonly DrawingElement _element;

        public ElementVisibiltyChangedEventArgs(DrawingElement element)
        {
            _element = element;
        }

        public DrawingElement Element { get { return _element; } }
    }
}

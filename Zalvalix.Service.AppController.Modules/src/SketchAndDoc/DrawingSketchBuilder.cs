/*
 * Abstract base for sketch-editing builders. Its touch handlers are empty virtuals, so a subclass
 * overrides only the gestures it handles. It also holds a shared static empty builder, defaults
 * the fast-press request to false, and returns an empty memento unless overridden.
 */
using System;
using Telrenex.Api.Service;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture.Builder;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public abstract class DrawingSketchBuilder : DrawingBuilder
    {
        public OsType OsType;

        public virtual void Contact(World2DPoint position) { }

        public virtual void SingleMove(World2DPoint position, World2DPoint contactPosition) { }

        public virtual void NoContact(World2DPoint position) { }

        public virtual void SingleTap(String[] ids, ElementCollection elements, World2DPoint position) { }

        public virtual void LongPress(String[] elements, ElementCollection clickedElements, World2DPoint position) { }

        public static readonly DrawingSketchBuilder SketchEmptyBuilder = new SketchEmptyBuilder();

        public virtual bool IsFastPressRequested
        {
            get { return false; }
        }
        
        public virtual SketchBuilderMemento GetMemento()
        {
            return new SketchBuilderMemento();
        }
    }
}

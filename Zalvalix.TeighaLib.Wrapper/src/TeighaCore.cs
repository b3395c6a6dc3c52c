/*
 * Implements ITeighaCore by forwarding each drawing operation to a native function in
 * TeighaLibWrapper, copying Point3D values into the ExportPoint3D struct before the call. Every
 * native call except IE_GetVersion goes through CallWrapper, which turns a nonzero return code or
 * any thrown exception into a TeighaCoreException. No drawing handle is passed, so each call acts
 * on whatever state the native library keeps between calls. Overloads that omit destinationBlock
 * target ModelSpaceName, and the 3D solid operations throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Localization;
using Zalvalix.Core.DistoMath;
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.TeighaLib.Wrapper;

public class TeighaCore : ITeighaCore
{
    /// <summary>
    /// These names are passed to the native library as destinationBlock; the properties below
    /// expose the same values through the interface.
    /// </summary>
    private const string ModelSpaceNameConstant = "*Model_Space";
    private const string PaperSpaceNameConstant = "*Paper_Space";
    private const string PaperSpace0NameConstant = "*Paper_Space0";

    public string ModelSpaceName => ModelSpaceNameConstant;

    public string PaperSpaceName => PaperSpaceNameConstant;

    public string PaperSpace0Name => PaperSpace0NameConstant;

    /// <summary>
    /// A return of 0 counts as success. Any other value becomes TeighaCoreException(code,
    /// errorMessage); for example, IE_SaveDxf returning 3 throws TeighaCoreException(3, "IE_SaveDxf
    /// failed."). Any other exception from the call, such as one raised when the native library or
    /// entry point cannot be loaded, is wrapped with errorMessage and the original kept as the
    /// inner exception.
    /// </summary>
    private void CallWrapper(Func<int> call, string errorMessage)
    {
        try
        {
            var result = call();
            if (result != 0)
            {
                throw new TeighaCoreException(result, errorMessage);
            }
        }
        catch (TeighaCoreException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new TeighaCoreException(errorMessage, ex);
        }
    }

    public void TeighaCoreInit()
    {
        CallWrapper(() => TeighaLibWrapper.IE_Init(), "IE_Init failed.");
    }

    public void TeighaCoreFinish()
    {
        CallWrapper(() => TeighaLibWrapper.IE_Finish(), "IE_Finish failed.");
    }

    /// <summary>
    /// This call does not go through CallWrapper, because its return value is the version number
    /// rather than a status code. Load failures therefore surface here as raw exceptions, not as
    /// TeighaCoreException.
    /// </summary>
    public int GetVersion()
    {
        var result = TeighaLibWrapper.IE_GetVersion();
        return result;
    }

    public void NewDrawing(LengthUnit unit)
    {
        CallWrapper(() => TeighaLibWrapper.IE_NewDrawing(unit), "IE_NewDrawing failed.");
    }

    public void CloseDrawing()
    {
        CallWrapper(() => TeighaLibWrapper.IE_CloseDrawing(), "IE_CloseDrawing failed.");
    }

    public void SaveDxf(string path)
    {
        CallWrapper(() => TeighaLibWrapper.IE_SaveDxf(path), "IE_SaveDxf failed.");
    }

    public void SaveDwg(string path)
    {
        CallWrapper(() => TeighaLibWrapper.IE_SaveDwg(path), "IE_SaveDwg failed.");
    }

    /// <summary>
    /// Convenience overload that draws into model space.
    /// </summary>
    public void AddPolyLine(IList<Point3D> points, string layer)
    {
        AddPolyLine(points, layer, ModelSpaceName);
    }

    /// <summary>
    /// The points are packed into one unmanaged buffer, because the native function takes a pointer
    /// and a count rather than a managed array.
    /// </summary>
    public void AddPolyLine(IList<Point3D> points, string layer, string destinationBlock)
    {
        var numberOfPoints = points.Count;
        // Marshal.SizeOf gives the stride between points. Three sequential doubles make 24 bytes,
        // so four points take 96 bytes, and point 2 starts at offset 48.
        var structSize = System.Runtime.InteropServices.Marshal
                                .SizeOf(typeof(TeighaLibWrapper.ExportPoint3D));
        var pointsPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(numberOfPoints * structSize);
        for (var i = 0; i < points.Count; ++i)
        {
            var expPoint = new TeighaLibWrapper.ExportPoint3D
            {
                X = points[i].X,
                Y = points[i].Y,
                Z = points[i].Z
            };
            // fDeleteOld is false because the freshly allocated memory holds no earlier structure
            // that would need releasing.
            System.Runtime.InteropServices.Marshal.StructureToPtr(expPoint,
                                                                  pointsPtr + (i * structSize),
                                                                  false);
        }

        // The buffer has to stay valid until the native call returns. The finally block frees it
        // whether the call succeeds or CallWrapper throws.
        try
        {
           CallWrapper(() => TeighaLibWrapper.IE_AddPolyLine(pointsPtr, numberOfPoints, layer, destinationBlock), "IE_AddPolyLine failed.");
        }
        finally
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pointsPtr);
        }
    }

    /// <summary>
    /// Convenience overload that draws into model space.
    /// </summary>
    public void AddLine(Point3D startPoint, Point3D endPoint, string layer, TeighaColor color, TeighaLineWeight lineWeight)
    {
        AddLine(startPoint, endPoint, layer, color, lineWeight, ModelSpaceName);
    }

    public void AddLine(Point3D startPoint, Point3D endPoint, string layer, TeighaColor color, TeighaLineWeight lineWeight, string destinationBlock)
    {
        var startExportPoint = new TeighaLibWrapper.ExportPoint3D
        {
            X = startPoint.X,
            Y = startPoint.Y,
            Z = startPoint.Z
        };
        var endExportPoint = new TeighaLibWrapper.ExportPoint3D
        {
            X = endPoint.X,
            Y = endPoint.Y,
            Z = endPoint.Z
        };

        // Both points are passed by value as structs. Color and line weight go through as their
        // enum values.
        CallWrapper(() => TeighaLibWrapper.IE_AddLine(startExportPoint, endExportPoint, layer, color, lineWeight, destinationBlock), "IE_AddLine failed.");
    }

    /// <summary>
    /// Convenience overload that draws into model space.
    /// </summary>
    public void AddArc(Point3D center, double radius, double startAngle, double endAngle, string layer)
    {
        AddArc(center, radius, startAngle, endAngle, layer, ModelSpaceName);
    }

    public void AddArc(Point3D center, double radius, double startAngle, double endAngle, string layer, string destinationBlock)
    {
        var exportCenter = new TeighaLibWrapper.ExportPoint3D
        {
            X = center.X,
            Y = center.Y,
            Z = center.Z
        };

        // The radius and both angles are passed to the native function unchanged, with no
        // conversion on this side.
        CallWrapper(() => TeighaLibWrapper.IE_AddArc(exportCenter, radius, startAngle, endAngle, layer, destinationBlock), "IE_AddArc failed.");
    }

    /// <summary>
    /// The solid operations below are not implemented by this class. They throw for any arguments,
    /// so callers must not rely on them on this platform.
    /// </summary>
    public TeighaEntityObjectInfo Create3DSolid(List<Point3D> points, double extrudedHeight, string layer, TeighaColor color = TeighaColor.White)
    {
        throw new NotSupportedException();
    }

    public TeighaEntityObjectInfo Unite3DSolids(TeighaEntityObjectInfo firstEntity, TeighaEntityObjectInfo secondEntity)
    {
        throw new NotSupportedException();
    }

    public TeighaEntityObjectInfo Intersect3DSolids(TeighaEntityObjectInfo firstEntity, TeighaEntityObjectInfo secondEntity)
    {
        throw new NotSupportedException();
    }

    public TeighaEntityObjectInfo Subtract3DSolids(TeighaEntityObjectInfo firstEntity, TeighaEntityObjectInfo secondEntity)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// This overload and the next fill in defaults: the XY plane when no plane is given, and model
    /// space when no destination is given.
    /// </summary>
    public void AddText(Point3D position, double orientation, string text, string layer, double textSize)
    {
       AddText(position, orientation, text, layer, textSize, TeighaPlane.XYplane, ModelSpaceName);
    }

    public void AddText(Point3D position, double orientation, string text, string layer, double textSize, TeighaPlane plane)
    {
        AddText(position, orientation, text, layer, textSize, plane, ModelSpaceName);
    }

    /// <summary>
    /// The position is passed to the native side as the text's alignment point.
    /// </summary>
    public void AddText(Point3D position, double orientation, string text, string layer, double textSize, TeighaPlane plane, string destinationBlock)
    {
        var exportAlignmentPoint = new TeighaLibWrapper.ExportPoint3D
        {
            X = position.X,
            Y = position.Y,
            Z = position.Z
        };
        CallWrapper(() => TeighaLibWrapper.IE_AddText(exportAlignmentPoint, orientation, text, layer, textSize, plane, destinationBlock), "IE_AddText failed.");
    }

    public void LoadBlock(string path, string blockName, string layer)
    {
        CallWrapper(() => TeighaLibWrapper.IE_LoadBlock(path, blockName, layer), "IE_LoadBlock failed.");
    }

    /// <summary>
    /// These overloads default to the XY plane and model space, as the AddText overloads do.
    /// </summary>
    public void AddBlockRef(Point3D point, double orientation, double scale, string sourceBlock)
    {
        AddBlockRef(point, orientation, scale, sourceBlock, TeighaPlane.XYplane, ModelSpaceName);
    }

    public void AddBlockRef(Point3D point, double orientation, double scale, string sourceBlock, TeighaPlane plane)
    {
        AddBlockRef(point, orientation, scale, sourceBlock, plane, ModelSpaceName);
    }

    /// <summary>
    /// Forwards to the native entry point IE_AddBlock; the native name differs from this method's
    /// name.
    /// </summary>
    public void AddBlockRef(Point3D point, double orientation, double scale, string sourceBlock, TeighaPlane plane, string destinationBlock)
    {
        var exportPoint = new TeighaLibWrapper.ExportPoint3D
        {
            X = point.X,
            Y = point.Y,
            Z = point.Z
        };
        CallWrapper(() => TeighaLibWrapper.IE_AddBlock(exportPoint, orientation, scale, sourceBlock, plane, destinationBlock), "IE_AddBlock failed.");
    }

    public void SubstituteText(string searchText, string newText, string blockName)
    {
      CallWrapper(() => TeighaLibWrapper.IE_SubstituteText(searchText, newText, blockName), "IE_SubstituteText failed.");
    }

    public void AddLayer(string layer, TeighaColor color, TeighaLinetype linetype, TeighaLineWeight lineWeight)
    {
        CallWrapper(() => TeighaLibWrapper.IE_AddLayer(layer, color, linetype, lineWeight), "IE_AddLayer failed.");
    }

    public void AddLayout(string layoutName, double width, double height)
    {
        CallWrapper(() => TeighaLibWrapper.IE_AddLayout(layoutName, width, height), "IE_AddLayout failed.");
    }

    /// <summary>
    /// Both points are converted separately. viewType is passed as a plain string, with no checking
    /// on this side.
    /// </summary>
    public void AddViewPort(Point3D viewCenter, double viewHeightInModelSpace, string viewType, Point3D positionInLayout, double widthInLayout, double heightInLayout)
    {
        var exportViewCenter = new TeighaLibWrapper.ExportPoint3D
        {
            X = viewCenter.X,
            Y = viewCenter.Y,
            Z = viewCenter.Z
        };

        var exportPositionInLayout = new TeighaLibWrapper.ExportPoint3D
        {
            X = positionInLayout.X,
            Y = positionInLayout.Y,
            Z = positionInLayout.Z
        };

        CallWrapper(() => TeighaLibWrapper.IE_AddViewPort(exportViewCenter, viewHeightInModelSpace, viewType, exportPositionInLayout, widthInLayout, heightInLayout), "IE_AddViewPort failed.");
    }

    public void SetActiveViewPort(Point3D centerPoint, double width, double height)
    {
        var exportCenterPoint = new TeighaLibWrapper.ExportPoint3D
        {
            X = centerPoint.X,
            Y = centerPoint.Y,
            Z = centerPoint.Z
        };

        CallWrapper(() => TeighaLibWrapper.IE_SetActiveViewPort(exportCenterPoint, width, height), "IE_SetActiveViewPort failed.");
    }
}

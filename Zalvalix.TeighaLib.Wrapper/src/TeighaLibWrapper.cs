/*
 * Declares the P/Invoke entry points of the native libImportExport.so library and the
 * ExportPoint3D struct used to pass points to it. Every function returns an int; TeighaCore treats
 * 0 as success for all of them except IE_GetVersion, whose result is a value. Strings use the
 * default DllImport marshalling, since no CharSet is given. Enum parameters travel as their
 * underlying integer values, so those values must match what the native library expects.
 */
using System;
using System.Runtime.InteropServices;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.CadExport.TeighaLib;

namespace Zalvalix.TeighaLib.Wrapper;

public class TeighaLibWrapper
{
    /// <summary>
    /// The attributes below repeat this literal instead of referencing the constant, so renaming
    /// the library means editing every attribute.
    /// </summary>
    public const string DllName = "libImportExport.so";

    /// <summary>
    /// Sequential layout keeps X, Y and Z in declaration order as three consecutive doubles, which
    /// is the layout the native side reads. AddPolyLine depends on this layout when it computes
    /// offsets into its buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ExportPoint3D
    {
        public double X;
        public double Y;
        public double Z;
    }

    [DllImport("libImportExport.so", EntryPoint = "IE_Init")]
    public static extern int IE_Init();

    [DllImport("libImportExport.so", EntryPoint = "IE_Finish")]
    public static extern int IE_Finish();

    [DllImport("libImportExport.so", EntryPoint = "IE_GetVersion")]
    public static extern int IE_GetVersion();

    [DllImport("libImportExport.so", EntryPoint = "IE_NewDrawing")]
    public static extern int IE_NewDrawing(LengthUnit unit);

    [DllImport("libImportExport.so", EntryPoint = "IE_CloseDrawing")]
    public static extern int IE_CloseDrawing();

    [DllImport("libImportExport.so", EntryPoint = "IE_SaveDxf")]
    public static extern int IE_SaveDxf(string path);
      
    [DllImport("libImportExport.so", EntryPoint = "IE_SaveDwg")]
    public static extern int IE_SaveDwg(string path);


    /// <summary>
    /// Takes a raw pointer to length packed ExportPoint3D values. The caller allocates and frees
    /// that memory.
    /// </summary>
    [DllImport("libImportExport.so", EntryPoint = "IE_AddPolyLine")]
    public static extern int IE_AddPolyLine(IntPtr points, int length, string layer, string destinationBlock);

    [DllImport("libImportExport.so", EntryPoint = "IE_AddLine")]
    public static extern int IE_AddLine(ExportPoint3D startPoint, ExportPoint3D endPoint, string layer, TeighaColor color,
        TeighaLineWeight lineWeight, string destinationBlock);

    [DllImport("libImportExport.so", EntryPoint = "IE_AddText")]
    public static extern int IE_AddText(ExportPoint3D alignmentPoint, double orientation, string text, string layer, double textSize, TeighaPlane plane, string destinationBlock);

    [DllImport("libImportExport.so", EntryPoint = "IE_AddArc")]
    public static extern int IE_AddArc(ExportPoint3D center, double radius, double startAngle, double endAngle,
        string layer, string destinationBlock);

    [DllImport("libImportExport.so", EntryPoint = "IE_LoadBlock")]
    public static extern int IE_LoadBlock(string path, string blockName, string layerName);

    /// <summary>
    /// AddBlockRef in TeighaCore calls this function; blockName is the block being referenced, and
    /// destinationBlock is where the reference is placed.
    /// </summary>
    [DllImport("libImportExport.so", EntryPoint = "IE_AddBlock")]
    public static extern int IE_AddBlock(ExportPoint3D point, double orientation, double scale, string blockName, TeighaPlane plane, string destinationBlock);

    [DllImport("libImportExport.so", EntryPoint = "IE_SubstituteText")]
    public static extern int IE_SubstituteText(string searchText, string newText, string blockName);

    [DllImport("libImportExport.so", EntryPoint = "IE_AddLayer")]
    public static extern int IE_AddLayer(string layer, TeighaColor color, TeighaLinetype linetype, TeighaLineWeight lineWeight);

    [DllImport("libImportExport.so", EntryPoint = "IE_AddLayout")]
    public static extern int IE_AddLayout(string layoutName, double width, double height);

    [DllImport("libImportExport.so", EntryPoint = "IE_AddViewPort")]
    public static extern int IE_AddViewPort(ExportPoint3D viewCenter, double viewHeightInModelSpace, string viewType, ExportPoint3D positionInLayout, double widthInLayout, double heightInLayout);

    [DllImport("libImportExport.so", EntryPoint = "IE_SetActiveViewPort")]
    public static extern int IE_SetActiveViewPort(ExportPoint3D centerPoint, double width, double height);
}

/*
 * Integer ids for sketch styles and element indexes, declared as const fields. Because they are
 * const, compilers copy the values into any referencing assembly, so changing a number needs those
 * assemblies rebuilt. All values listed are distinct.
 */
namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
     public class PreDefinedSketchIds
     {
         public const int GroundGridStyleId = 1;
         public const int WallSnappingLineIndex = 4;
         public const int WallSnappingPointIndex = 5;
         public const int PolygonAreaId = 6;
         public const int PolygonWallId = 8;
         public const int PolygonSelectedId = 9;
         public const int PolygonId = 10;
         /// <summary>
         /// Together with SketchLabelSelectedIndex this spans 1000 to 1999.
         /// </summary>
         public const int SketchLabelIndex = 1000;
         public const int SketchLabelSelectedIndex = 1999;
         public const int DefaultStyleId = 2000;
         public const int CrosshairStyleId = 2002;
         public const int SketchArea3DId = 2004;
         public const int SketchLine3DId = 2005;
         public const int SketchPoint3DId = 2006;
         public const int SketchOnPhotoPolyStyleId = 2007;
         public const int SketchOnPhotoLabelStyleId = 2008;
         public const int SketchSecurePoint3DStyleId = 2009;
         public const int SketchSecurePoint3DMeasuredStyleId = 2010;
         public const int SketchSecurePoint3DSelectedStyleId = 2011;
         public const int SketchSecurePointLabel3DStyleId = 2012;
         public const int SketchSecurePointLabel3DSelectedStyleId = 2013;
         public const int SketchSecurePointStyleId = 2014;
         public const int SketchSecurePointMeasuredStyleId = 2015;
         public const int SketchSecurePointSelectedStyleId = 2016;
         public const int SketchSecurePointLabelStyleId = 2017;
         public const int SketchSecurePointLabelSelectedStyleId = 2018;
         public const int MultiRoomFixPoint = 2100;
         public const int MarkerIndex = 3000;
         public const int MarkerSelectedIndex = 3001;
         /// <summary>
         /// Each Start/End pair below spans 1000 values: 5000–5999, 6000–6999 and 7000–7999.
         /// </summary>
         public const int LineStartIndex = 5000;
         public const int LineEndIndex = 5999;
         public const int PointStartIndex = 6000;
         public const int PointEndIndex = 6999;
         public const int RoomTransitionStartId = 7000;
         public const int RoomTransitionEndId = 7999;
         public const int OriginCrossStyleId = 8001;
         public const int PolygonAreaSelectedId = 8002;
         public const int WallOpeningStyleId = 8003;
         public const int SelectedWallOpeningStyleId = 8004;
         public const int WallOpeningSelectionLineStyleId = 8005;
         public const int WallOpeningSelectionLabelStyleId = 8006;

     }
}

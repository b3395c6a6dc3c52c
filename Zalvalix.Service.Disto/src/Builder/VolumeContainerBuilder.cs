/*
 * Builds a room-dimension container from length, width and height readings, and derives ground
 * area, wall surface, ground circumference and volume. Calculation runs through base RecalcResults
 * once all three items are filled.
 */
using System;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.Disto.Builder
{
    public class VolumeContainerBuilder : ContainerBuilder
    {
        public VolumeContainerBuilder(ITextLocalization localization) : base(localization)
        {
            Initialize();
        }
        
        public VolumeContainerBuilder(ITextLocalization localization, DistoItemContainer container) : base(localization, container)
        {}

        /// <summary>
        /// Example: length 4, width 3 and height 2.5 give a ground area of 12, a circumference of
        /// 14, a wall surface of 2*4*2.5 + 2*3*2.5 = 35 and a volume of 30. Every term is taken
        /// with Math.Abs, so negative distances still yield non-negative results.
        /// </summary>
        protected override void CalculateResults()
        {
            // Only the first two items enter the ground area; height is used just for the wall
            // surface and volume.
            var ground = (double)Math.Abs(Container.Items[0].Distance * Container.Items[1].Distance);
            Container.Results[0] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.ground_area"),
                MeasureType = MeasureType.Area,
                Value = ground,
                CalcResultType = CalcResultType.GroundArea
            };

            // Perimeter of the rectangular floor: twice the length plus twice the width.
            var groundCircumference = (double)(Math.Abs(2 * Container.Items[0].Distance) + Math.Abs(2 * Container.Items[1].Distance));
            // Results are written by index rather than in calculation order. The slots follow
            // Initialize: 0 is ground area, 1 is wall surface, 2 is circumference and 3 is volume.
            Container.Results[2] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.ground_area_circumference"),
                MeasureType = MeasureType.Length,
                Value = groundCircumference,
                CalcResultType = CalcResultType.Circumference
            };

            // Covers four walls: two of length by height and two of width by height.
            var wall = (double)((Math.Abs(2 * Container.Items[0].Distance * Container.Items[2].Distance)) + (Math.Abs(2 * Container.Items[1].Distance * Container.Items[2].Distance)));
            Container.Results[1] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.wall_surface"),
                MeasureType = MeasureType.Area,
                Value = wall,
                CalcResultType = CalcResultType.WallSurface
            };


            var volume = (double)Math.Abs((Container.Items[0].Distance * Container.Items[1].Distance * Container.Items[2].Distance));
            Container.Results[3] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.volume"),
                MeasureType = MeasureType.Volume,
                Value = volume,
                CalcResultType = CalcResultType.Volume
            };
        }

        /// <summary>
        /// The order of the Results.Add calls fixes the indices that CalculateResults writes to, so
        /// reordering these additions would put values under the wrong labels. The circumference
        /// slot starts with no MeasureType, and CalculateResults sets it to Length.
        /// </summary>
        protected sealed override void Initialize()
        {
            Container.Type = ContainerType.Volume;

            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.length"),
                DistoItemType = DistoItemType.Length
            });
            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.width"),
                DistoItemType = DistoItemType.Width
            });
            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.height"),
                DistoItemType = DistoItemType.Height
            });
            //Ground
            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.ground_area"),
                MeasureType = MeasureType.Area,
                CalcResultType = CalcResultType.GroundArea
            });
            //Wall
            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.wall_surface"),
                MeasureType = MeasureType.Area,
                CalcResultType = CalcResultType.WallSurface
            });
            //Ground-Circumference
            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.ground_area_circumference"),
                CalcResultType = CalcResultType.Circumference
            });
            //Volume
            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.volume"),
                MeasureType = MeasureType.Volume,
                CalcResultType = CalcResultType.Volume
            });
        }
    }
}

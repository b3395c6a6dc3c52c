/*
 * Builds a container that splits one slope-distance reading into vertical and horizontal parts,
 * using the inclination reported with the measurement. AddMeasurement is overridden so that each
 * reading overwrites the single item and recomputes at once from the slope, bypassing
 * RecalcResults.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;
using System;

namespace Zalvalix.Service.Disto.Builder
{
    public class SmartHorizontalContainerBuilder : ContainerBuilder
    {
        public SmartHorizontalContainerBuilder(ITextLocalization localization) : base(localization)
        {
            Initialize();
        }

        public SmartHorizontalContainerBuilder(ITextLocalization localization, DistoItemContainer container) : base(localization, container)
        { }

        public override void AddMeasurement(DistoCoreEdmMeasurement edmMeasurement, JpgImage snapshot, double crosshairPositionX, double crosshairPositionY)
        {
            // Always the first item, so a new reading replaces the previous one rather than
            // filling a next slot.
            var item = Container.Items[0];
            item.Distance = edmMeasurement.Distance;
            item.Snapshot = snapshot;
            item.CrosshairPositionX = crosshairPositionX;
            item.CrosshairPositionY = crosshairPositionY;
            CalculateResults(edmMeasurement.Slope);
        }

        /// <summary>
        /// The parameterless form has no slope to work with, so base RecalcResults leaves the
        /// results unchanged.
        /// </summary>
        protected override void CalculateResults()
        { }

        /// <summary>
        /// Math.Sin and Math.Cos take radians, so slope is used as an angle in radians. Example:
        /// distance 10 and slope 0.5236 give a vertical distance of 5.0 and a horizontal distance
        /// of about 8.66.
        /// </summary>
        private void CalculateResults(double slope)
        {
            var slopeDistance = Container.Items[0].Distance;
            // Keeps its sign, so a downward slope gives a negative vertical distance, while the
            // horizontal part is made non-negative with Math.Abs.
            var verticalDistance = Math.Sin(slope) * slopeDistance;
            var horizontalDistance = Math.Abs(Math.Cos(slope) * slopeDistance);

            // Replaces the slots that Initialize added by index, so Results must already hold at
            // least two entries, in vertical-then-horizontal order.
            Container.Results[0] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.vertical_distance"),
                MeasureType = MeasureType.Length,
                Value = verticalDistance,
                CalcResultType = CalcResultType.VerticalDistance
            };

            Container.Results[1] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.horizontal_distance"),
                MeasureType = MeasureType.Length,
                Value = horizontalDistance,
                CalcResultType = CalcResultType.HorizontalDistance
            };
        }

        protected sealed override void Initialize()
        {
            Container.Type = ContainerType.SmartHorizontal;

            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.length"),
                DistoItemType = DistoItemType.Length
            });

            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.vertical_distance"),
                CalcResultType = CalcResultType.VerticalDistance
            });

            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.horizontal_distance"),
                CalcResultType = CalcResultType.HorizontalDistance
            });
        }
    }
}

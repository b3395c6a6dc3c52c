/*
 * Base for analytics events about laser measurements. The constructor tags each event with the
 * distance offset as item variant and with the laser group. The helpers map a container type to an
 * event id, a range label and a numeric value. Range labels come from fixed thresholds written as
 * lower_upper, such as 02_05. Volume, area, height and folding types read the container's last
 * result value, smart horizontal buckets the slope argument, and any other type uses the last
 * item's distance.
 */
using System;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.DataModel.ApplicationManagement.Infrastructure.Analytics.Disto
{
    public abstract class DistoMeasurementEvent : AnalyticsEvent
    {
        protected const string DistoGroupId = "laser";

        protected const string DistanceEventId = "laser_distance";
        protected const string AreaEventId = "laser_area";
        protected const string VolumeEventId = "laser_volume";
        protected const string SmartHorizontalEventId = "laser_smart_horizontal";
        protected const string AddEventId = "laser_add";
        protected const string SubtractEventId = "laser_add";
        protected const string TrackingEventId = "laser_tracking";

        protected const string ValueFormat = "{0}_{1}";

        /// <summary>
        /// The offset's enum name becomes the item variant text.
        /// </summary>
        protected DistoMeasurementEvent(ELaserDistanceOffset offset)
        {
            TextKeyValues.Add(ItemVariantKey, offset.ToString());
            TextKeyValues.Add(GroupIdKey, DistoGroupId);
        }

        /// <summary>
        /// Needs at least one result for the volume, area, height and folding types, and at least
        /// one item for other types, because Enumerable.Last throws InvalidOperationException on an
        /// empty sequence.
        /// </summary>
        protected string GetRange(ContainerType type, double slope, DistoItemContainer container)
        {
            switch (type)
            {

                case ContainerType.Volume:
                    return GetVolumeRange(container.Results.Last().Value);
                case ContainerType.Area:
                    return GetAreaRange(container.Results.Last().Value);
                case ContainerType.HeightFT:
                case ContainerType.ProjectedHeightFT:
                case ContainerType.FoldingDistance:
                    return GetDistanceRange(container.Results.Last().Value);
                case ContainerType.SmartHorizontal:
                    return GetSlopeRange(slope);
                default:
                    return GetDistanceRange(container.Items.Last().Distance);
            }
        }

        /// <summary>
        /// Reads the same source as GetRange for each type except SmartHorizontal, whose range
        /// label is taken from the slope argument.
        /// </summary>
        protected double GetValue(ContainerType type, double slope, DistoItemContainer container)
        {
            switch (type)
            {
                case ContainerType.Volume:
                    return container.Results.Last().Value;
                case ContainerType.Area:
                    return container.Results.Last().Value;
                case ContainerType.HeightFT:
                case ContainerType.ProjectedHeightFT:
                case ContainerType.FoldingDistance:
                    return container.Results.Last().Value;
                case ContainerType.SmartHorizontal:
                    return container.Results.Last().Value;
                default:
                    return container.Items.Last().Distance;
            }
        }

        /// <summary>
        /// Ignores the type argument and passes container.Type instead, so the value always follows
        /// the container's own type.
        /// </summary>
        protected double GetDisplayValue(ContainerType type, double slope, DistoItemContainer container)
        {
            switch (type)
            {
                default:
                    return GetValue(container.Type, slope, container);
            }
        }

        /// <summary>
        /// Upper bounds are exclusive at 1, 4, 25, 100 and 200. For example, 30 gives 25_100 and
        /// anything from 200 up gives 200_...
        /// </summary>
        private string GetAreaRange(double area)
        {
            if (area < 1)
                return GetValueFormat("00", "01");
            if (area < 4)
                return GetValueFormat("01", "04");
            if (area < 25)
                return GetValueFormat("04", "25");
            if (area < 100)
                return GetValueFormat("25", "100");
            if (area < 200)
                return GetValueFormat("100", "200");
            return GetValueFormat("200", "...");
        }

        /// <summary>
        /// The slope is shifted back by π/2, normalized by Angle.NormalRelative, converted by
        /// UnitConverter.RadToGrad and made absolute. Because of the absolute value, deviations in
        /// either direction land in the same bucket, with bounds 10, 30, 45 and 75.
        /// </summary>
        private string GetSlopeRange(double slope)
        {
            var relRadSlope = Angle.NormalRelative(slope - Math.PI / 2.0);
            var deg = Math.Abs(UnitConverter.RadToGrad(relRadSlope));

            if (deg < 10)
                return GetValueFormat("00", "10");
            if (deg < 30)
                return GetValueFormat("10", "30");
            if (deg < 45)
                return GetValueFormat("30", "45");
            if (deg < 75)
                return GetValueFormat("45", "75");
            return GetValueFormat("75", "180");
        }

        /// <summary>
        /// Upper bounds are exclusive at 1, 8, 50, 200 and 400. For example, 60 gives 50_200.
        /// </summary>
        private string GetVolumeRange(double volume)
        {
            if (volume < 1)
                return GetValueFormat("00", "01");
            if (volume < 8)
                return GetValueFormat("01", "08");
            if (volume < 50)
                return GetValueFormat("08", "50");
            if (volume < 200)
                return GetValueFormat("50", "200");
            if (volume < 400)
                return GetValueFormat("200", "400");
            return GetValueFormat("400", "...");
        }

        /// <summary>
        /// Upper bounds are exclusive at 1, 2, 5, 10 and 20. For example, 4.2 gives 02_05, and
        /// negative values fall into 00_01.
        /// </summary>
        protected string GetDistanceRange(double result)
        {
            if (result < 1)
                return GetValueFormat("00", "01");
            if (result < 2)
                return GetValueFormat("01", "02");
            if (result < 5)
                return GetValueFormat("02", "05");
            if (result < 10)
                return GetValueFormat("05", "10");
            if (result < 20)
                return GetValueFormat("10", "20");
            return GetValueFormat("20", "...");
        }

        protected static string GetValueFormat(string p1, string p2)
        {
            return string.Format(ValueFormat, p1, p2);
        }

        /// <summary>
        /// Volume, area and smart horizontal each have their own id. Folding distance and HeightFT
        /// both return the add id, projected height returns the tracking id, and every other type
        /// falls back to the distance id.
        /// </summary>
        protected string GetEventId(ContainerType type)
        {
            switch (type)
            {
                case ContainerType.Volume:
                    return VolumeEventId;
                case ContainerType.Area:
                    return AreaEventId;
                case ContainerType.SmartHorizontal:
                    return SmartHorizontalEventId;
                case ContainerType.FoldingDistance:
                    return AddEventId;
                case ContainerType.HeightFT:
                    return AddEventId;
                case ContainerType.ProjectedHeightFT:
                    return TrackingEventId;
                default:
                    return DistanceEventId;
            }
        }
    }
}

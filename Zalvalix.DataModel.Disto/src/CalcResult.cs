/*
 * Holds one calculated value derived from a container's measurements, with its name, measure type,
 * timestamp, selection flag and optional snapshot with crosshair coordinates.
 */
using Zalvalix.DataModel.Localization;
using System;
using System.Xml.Serialization;

namespace Zalvalix.DataModel.Disto
{
    public class CalcResult
    {
        public CalcResult()
        {
            // NaN means not yet calculated, which IsValid tests, so a new result stays invalid
            // until Value is set.
            Value = double.NaN;
            // Local time at construction; deserializing overwrites it when the attribute is
            // present.
            Timestamp = DateTime.Now;
        }

        public CalcResultType CalcResultType { get; set; }

        public bool IsValid => !double.IsNaN(Value);

        public bool IsSelected { get; set; }

        [XmlAttribute] public string Name { get; set; }

        [XmlAttribute] public double Value { get; set; }

        [XmlAttribute] public MeasureType MeasureType { get; set; }

        [XmlAttribute] public DateTime Timestamp { get; set; }
        public JpgImage Snapshot { get; set; }
        public double CrosshairPositionX { get; set; }
        public double CrosshairPositionY { get; set; }
    }
}

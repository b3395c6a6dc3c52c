/*
 * Builds a container for a length and a width and computes two results from them: a circumference
 * and an area. The constructor that takes only localization adds both items and two placeholder
 * results through Initialize. The constructor that takes an existing container adds nothing, so
 * that container needs two items and two results, circumference first, for CalculateResults to
 * index into.
 */
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.Disto.Builder
{
    public class AreaContainerBuilder : ContainerBuilder
    {
        public AreaContainerBuilder(ITextLocalization localization) : base(localization)
        {
            Initialize();
        }

        public AreaContainerBuilder(ITextLocalization localization, DistoItemContainer container) : base(localization, container)
        {
        }

        protected override void CalculateResults()
        {
            //calc circumference
            var ofs = System.Math.Abs(2 * Container.Items[0].Distance) + System.Math.Abs(2 * Container.Items[1].Distance);

            // Each doubled side is made non-negative before the two are added, so a length of 3
            // and a width of -2 give 6 + 4 = 10.
            Container.Results[0] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.circumference"),
                MeasureType = MeasureType.Length,
                Value = ofs,
                CalcResultType = CalcResultType.Circumference
            };

            //calc area
            var flaeche = System.Math.Abs(Container.Items[0].Distance * Container.Items[1].Distance);

            // The absolute value is taken of the product, so the same 3 and -2 give an area of 6;
            // it goes at index 1, after the circumference.
            Container.Results[1] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.area"),
                MeasureType = MeasureType.Area,
                Value = flaeche,
                CalcResultType = CalcResultType.Area
            };
        }

        protected sealed override void Initialize()
        {
            Container.Type = ContainerType.Area;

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

            // Of the two placeholders, only the area one sets a MeasureType up front;
            // CalculateResults fills in the circumference's.
            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.circumference"),
                CalcResultType = CalcResultType.Circumference
            });
            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.area"),
                CalcResultType = CalcResultType.Area,
                MeasureType = MeasureType.Area
            });
        }
    }
}

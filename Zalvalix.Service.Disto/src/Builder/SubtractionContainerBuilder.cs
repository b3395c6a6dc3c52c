/*
 * Builds a container of two length readings and one result that holds the first reading minus the
 * second.
 */
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.Disto.Builder
{
    public class SubtractionContainerBuilder : ContainerBuilder
    {
        public SubtractionContainerBuilder(ITextLocalization localization) : base(localization)
        {
            Initialize();
        }
        
        public SubtractionContainerBuilder(ITextLocalization localization, DistoItemContainer container) : base(localization, container)
        { }

        /// <summary>
        /// Reached through RecalcResults only when neither item is empty. Base AddMeasurement fills
        /// items in order, so Items[0] is the first reading taken. Example: 5.2 then 3.0 gives 2.2,
        /// while the reverse order gives -2.2, since no absolute value is taken.
        /// </summary>
        protected override void CalculateResults()
        {
            var result = Container.Items[0].Distance - Container.Items[1].Distance;
            // Replaces the result slot by index, so the slot added in Initialize must exist.
            Container.Results[0] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.sum"),
                MeasureType = MeasureType.Length,
                Value = result,
                CalcResultType = CalcResultType.Subtraction
            };
        }

        protected sealed override void Initialize()
        {
            Container.Type = ContainerType.Subtraction;

            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.length"),
                DistoItemType = DistoItemType.Length
            });

            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.length"),
                DistoItemType = DistoItemType.Length
            });

            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.sum"),
                CalcResultType = CalcResultType.Subtraction
            });
        }
    }
}

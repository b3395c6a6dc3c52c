/*
 * Builds a container that holds two length items and a single result giving their sum. The
 * constructor that takes only localization creates both items and a placeholder sum through
 * Initialize. The constructor that takes an existing container adds nothing, so that container
 * must already hold at least two items and one result before CalculateResults indexes into them.
 */
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.Disto.Builder
{
    public class AdditionContainerBuilder : ContainerBuilder
    {
        public AdditionContainerBuilder(ITextLocalization localization) : base(localization)
        {
            Initialize();
        }

        public AdditionContainerBuilder(ITextLocalization localization, DistoItemContainer container) : base(localization, container)
        {
        }

        /// <summary>
        /// Replaces Results[0] with a new result rather than editing the placeholder; for example,
        /// distances 2.5 and 1.5 give a Length value of 4.
        /// </summary>
        protected override void CalculateResults()
        {
            var sum = Container.Items[0].Distance + Container.Items[1].Distance;

            Container.Results[0] = new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.sum"),
                MeasureType = MeasureType.Length,
                Value = sum,
                CalcResultType = CalcResultType.Sum
            };
        }

        /// <summary>
        /// Sealed, so the constructor call cannot reach an override in a subclass.
        /// </summary>
        protected sealed override void Initialize()
        {
            Container.Type = ContainerType.Addition;

            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.length"),
                DistoItemType = default(DistoItemType)
            });

            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.length"),
                DistoItemType = default(DistoItemType)
            });

            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.sum"),
                CalcResultType = CalcResultType.Sum
            });
        }
    }
}

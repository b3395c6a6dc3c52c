/*
 * Builds a distance container holding one length item and no calculated results, so completion
 * depends only on that item being filled.
 */
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.Disto.Builder
{
    public class DistanceContainerBuilder : ContainerBuilder
    {
        public DistanceContainerBuilder(ITextLocalization localization) : base(localization)
        {
            Initialize();
        }

        public DistanceContainerBuilder(ITextLocalization localization, DistoItemContainer container) : base(localization, container)
        { }

        /// <summary>
        /// Left empty because the single reading is itself the result.
        /// </summary>
        protected override void CalculateResults()
        { }

        protected sealed override void Initialize()
        {
            Container.Type = ContainerType.Distance;
            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.length"),
                DistoItemType = DistoItemType.Length
            });
        }
    }
}

/*
 * Base for builders that fill a DistoItemContainer with measurement items and derive calculated
 * results from them. A subclass's one-argument constructor creates a fresh container and calls
 * Initialize to add its item and result slots, while the two-argument form wraps an existing
 * container and skips Initialize. AddMeasurement writes a reading into the next item that is not
 * valid. RecalcResults then runs the subclass's CalculateResults, but only once no item is empty.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;
using System.Linq;

namespace Zalvalix.Service.Disto.Builder
{
    public abstract class ContainerBuilder
    {
        private readonly ITextLocalization _textLocalizationService;
        private readonly DistoItemContainer _container;

        protected ContainerBuilder(ITextLocalization textLocalizationService)
        {
            _textLocalizationService = textLocalizationService;
            _container = new DistoItemContainer();
        }

        protected ContainerBuilder(ITextLocalization textLocalizationService, DistoItemContainer container)
        {
            _textLocalizationService = textLocalizationService;
            _container = container;
        }

        /// <summary>
        /// Both operands are evaluated because &amp; does not short-circuit. With no results, All
        /// yields true, so completion then depends only on there being no empty items.
        /// </summary>
        public virtual bool IsCompleted => !ContainerHasEmptyItems & Container.Results.All(item => item.IsValid);

        public DistoItemContainer Container => _container;
        protected ITextLocalization TextLocalization => _textLocalizationService;
        protected bool ContainerHasEmptyItems => Container.HasEmptyItems;
        public bool ContainerHasValidItems => Container.HasValidItems;

        public virtual void AddMeasurement(DistoCoreEdmMeasurement edmMeasurement, JpgImage snapshot, double crosshairPositionX, double crosshairPositionY)
        {
            // First throws when every item is already valid, so a call beyond the item count
            // fails.
            var item = Container.Items.First(i => !i.IsValid);
            item.Distance = edmMeasurement.Distance;
            item.Snapshot = snapshot;
            item.CrosshairPositionX = crosshairPositionX;
            item.CrosshairPositionY = crosshairPositionY;
            RecalcResults();
        }
        
        public void RecalcResults()
        {
            if (!ContainerHasEmptyItems)
            {
                CalculateResults();
            }
        }

        public void ResetLastMeasurement()
        {
            Container.ResetLastMeasurement();
        }

        protected abstract void CalculateResults();
        protected abstract void Initialize();
    }
}

/*
 * Builds a container that follows a live distance reading and keeps its minimum and maximum. Each
 * AddMeasurement overwrites the single current item and updates both extremes. A reading that
 * arrives with a snapshot stores it and marks the container complete, so completion follows the
 * snapshot rather than item validity.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.Disto.Builder
{
    public class TrackingContainerBuilder : ContainerBuilder
    {
        /// <summary>
        /// Set true only by AddMeasurement, so a builder wrapping an existing container starts out
        /// incomplete.
        /// </summary>
        private bool _isCompleted;

        public TrackingContainerBuilder(ITextLocalization textLocalizationService) : base(textLocalizationService)
        {
            Initialize();
        }

        public TrackingContainerBuilder(ITextLocalization localization, DistoItemContainer container) : base(localization, container)
        { }

        public override bool IsCompleted => _isCompleted;

        public override void AddMeasurement(DistoCoreEdmMeasurement edmMeasurement, JpgImage snapshot, double crosshairPositionX, double crosshairPositionY)
        {
            var item = Container.Items[0];
            item.Distance = edmMeasurement.Distance;
            item.CrosshairPositionX = crosshairPositionX;
            item.CrosshairPositionY = crosshairPositionY;
            // Runs before the snapshot check, so the completing reading also counts toward the
            // minimum and maximum.
            CalculateResults();
            if (snapshot != null)
            {
                item.Snapshot = snapshot;
                _isCompleted = true;
            }
        }

        protected override void CalculateResults()
        {
            var minResult = Container.Results[0];
            var maxResult = Container.Results[1];
            var item = Container.Items[0];

            // Comparisons with NaN are always false, so NaN is treated as "no value yet" and the
            // first reading seeds both extremes. Example: readings 4.0, 3.5 and 4.2 leave a
            // minimum of 3.5 and a maximum of 4.2.
            if (item.Distance < minResult.Value || double.IsNaN(minResult.Value))
            {
                // Updates the existing result objects in place instead of replacing them.
                Container.Results[0].Value = item.Distance;
                Container.Results[0].MeasureType = MeasureType.Length;
            }

            if (item.Distance > maxResult.Value || double.IsNaN(maxResult.Value))
            {
                Container.Results[1].Value = item.Distance;
                Container.Results[1].MeasureType = MeasureType.Length;
            }
        }

        protected sealed override void Initialize()
        {
            _isCompleted = false;

            Container.Type = ContainerType.Tracking;
            Container.Items.Add(new DistoItem
            {
                Name = TextLocalization.GetLocalizedText("disto.label.tracking.current"),
                DistoItemType = DistoItemType.Length
            });

            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.tracking.minimum"),
                CalcResultType = CalcResultType.Extremum
            });

            Container.Results.Add(new CalcResult
            {
                Name = TextLocalization.GetLocalizedText("disto.label.tracking.maximum"),
                CalcResultType = CalcResultType.Extremum
            });
        }
    }
}

/*
 * Supplies the two tab pages and their titles to the purchase screen's ViewPager. Each page
 * fragment is created the first time GetItem asks for its position, given the shared purchase
 * model, and cached in _fragments so later calls return the same instance. Position 0 is the
 * store, and any other position gets the purchases page.
 */
using Android.OS;
using AndroidX.Fragment.App;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store;
using Java.Lang;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.MyPurchases;
using Zalvalix.Service.AppController.Modules.InAppPurchase;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases
{
    internal class InAppPurchasePagerAdapter : FragmentStatePagerAdapter
    {
        public const int StorePage = 0;
        public const int MyPurchasesPage = 1;
        private const int NumberOfPages = 2;
        private readonly PageInAppPurchaseModel _model;

        /// <summary>
        /// Indexed by page position; a null slot means that page has not been created yet.
        /// </summary>
        private Fragment[] _fragments;

        private ITextLocalization _textLocalization;

        public InAppPurchasePagerAdapter(FragmentManager fragmentManager, ITextLocalization textLocalization, PageInAppPurchaseModel model) 
            : base(fragmentManager)
        {
            _fragments = new Fragment[NumberOfPages];
            _textLocalization = textLocalization;
            _model = model;
        }

        public override int Count => NumberOfPages;

        public override Fragment GetItem(int position)
        {
            // The pager asks only for positions 0 and 1 because Count is 2; any other index falls
            // outside the array.
            if (_fragments[position] == null)
            {
                if (position == StorePage)
                {
                    _fragments[position] = StoreFragment.NewInstance();
                }
                else
                {
                    _fragments[position] = MyPurchasesFragment.NewInstance();
                }

                (_fragments[position] as InAppPurchaseInnerAbstractFragment).Model = _model;
            }

            return _fragments[position];
        }

        /// <summary>
        /// Titles come from localization keys: position 0 gets the store title and every other
        /// position the purchases title, wrapped in a Java string for the tab strip.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            string pageTitle;

            if (position == StorePage)
            {
                pageTitle = _textLocalization.GetLocalizedText("in_app_purchases.store");
            }
            else
            {
                pageTitle = _textLocalization.GetLocalizedText("in_app_purchases.my_purchases");
            }

            return new String(pageTitle);
        }

        public override IParcelable SaveState()
        {
            // Avoid remembering  fragment states
            return null;
        }
    }
}

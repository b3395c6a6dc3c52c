/*
 * Turns a toolbar item view model into its Android view by matching the view model's exact runtime
 * type. It inflates the matching layout against root without attaching it, binds the view model
 * and sets the layout sizes. The height is usually the given icon size. The width is either that
 * size or match-parent, and match-parent applies only to full-width items in a bottom toolbar. Any
 * unmatched type throws.
 */
using System;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.TollbarImageItem;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarAccentTextItem;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarModalTextItem;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarTextItem;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarTextTextItem;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;

namespace Zalvalix.Jarvis.App.Droid.Factory
{
    public static class ToolbarItemViewFactory
    {
        /// <summary>
        /// Each layout is inflated against root with attachToRoot false, so the view gets layout
        /// params from root, which the size assignments below rely on, but is not added to it.
        /// </summary>
        public static View CreateView(LayoutInflater inflater, ViewGroup root, int iconSize,
            IToolbarItemViewModelBase vm, EToolbarLocation location)
        {
            // Holds a size rather than a view: with iconSize 96 it stays 96, and a full-width item
            // in a bottom toolbar gets MatchParent (-1).
            var imageView = iconSize;
            if (vm.IsFullWidth && location == EToolbarLocation.Bottom)
            {
                imageView = ViewGroup.LayoutParams.MatchParent;
            }

            // Type equality rather than is, so a subclass of any view model type below matches no
            // branch and ends in the exception.
            if (vm.GetType() == typeof(ToolbarImageTextItemViewModel))
            {
                var view = (ToolbarImageTextItemView) inflater.Inflate(Resource.Layout.ToolbarImageTextItemView, root,
                    false);
                view.SetViewModel((ToolbarImageTextItemViewModel) vm);
                view.LayoutParameters.Height = iconSize;
                view.LayoutParameters.Width = imageView;
                return view;
            }
            // Only the height is set here, so the width comes from the layout resource.
            if (vm.GetType() == typeof(ToolbarImageFullTextItemViewModel))
            {
                var view = (ToolbarImageFullTextItemView) inflater.Inflate(Resource.Layout.ToolbarImageTextFullItemView, root,
                    false);
                view.SetViewModel((ToolbarImageFullTextItemViewModel) vm);
                view.LayoutParameters.Height = iconSize;
                return view;
            }
          
            // As with the full-text item, the width is left to the layout resource.
            if (vm.GetType() == typeof(ToolbarTextItemViewModelBase))
            {
                var view = (ToolbarTextItemView) inflater.Inflate(Resource.Layout.ToolbarTextItemView, root, false);
                view.SetViewModel((ToolbarTextItemViewModelBase) vm);
                view.LayoutParameters.Height = iconSize;
                return view;
            }
            if (vm.GetType() == typeof(ToolbarImageItemViewModel))
            {
                var view = (ToolbarImageItemView) inflater.Inflate(Resource.Layout.ToolbarImageItemView, root, false);
                view.SetViewModel((ToolbarImageItemViewModel) vm);
                view.LayoutParameters.Height = iconSize;
                view.LayoutParameters.Width = imageView;
                return view;
            }
            if (vm.GetType() == typeof(ToolbarTextTextViewModelBase))
            {
                var view = (ToolbarTextTextItemView) inflater.Inflate(Resource.Layout.ToolbarTextTextItemView, root, false);
                view.SetViewModel((ToolbarTextTextViewModelBase) vm);
                // Here the height, not the width, takes the computed value: MatchParent for a
                // full-width item in a bottom toolbar, otherwise iconSize.
                view.LayoutParameters.Height = imageView;
                return view;
            }
            if (vm.GetType() == typeof(ToolbarModalTextItemViewModelBase))
            {
                var view = (ToolbarModalTextItemView) inflater.Inflate(Resource.Layout.ToolbarModalTextItemView, root,
                    false);
                view.SetViewModel((ToolbarModalTextItemViewModelBase) vm);
                view.LayoutParameters.Height = iconSize;
                view.LayoutParameters.Width = imageView;
                return view;
            }
            if (vm.GetType() == typeof(ToolbarAccentTextItemViewModelBase))
            {
                var view = (ToolbarAccentTextItemView) inflater.Inflate(Resource.Layout.ToolbarAccentTextItemView, root,
                    false);
                view.SetViewModel((ToolbarAccentTextItemViewModelBase) vm);
                view.LayoutParameters.Height = iconSize;
                view.LayoutParameters.Width = imageView;
                return view;
            }

            // Reached for any view model type not matched exactly above, and thrown without a
            // parameter name or message.
            throw new ArgumentOutOfRangeException();
        }
    }
}

/*
 * Settable description of one home-screen tile: display text or text id, image resource, the
 * module and page types it leads to, activation args, an optional page-loading action, and
 * purchase and free flags. Nothing here checks that these fields agree with each other.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using System;

namespace Zalvalix.DataModel.ApplicationManagement.Module.Home
{
    public class HomeTile
    {
        private string _text;

        private string _textId;

        private int _imageResource;

        private bool _enablePurchase;

        private Type _moduleType;

        private Type _pageType;

        private ActivationArgs _activationArgs;

        private Action _loadPageAction;

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string TextId
        {
            get { return _textId; }
            set { _textId = value; }
        }

        public bool EnabledPurchase
        {
            get { return _enablePurchase; }
            set { _enablePurchase = value; }
        }

        public Type ModuleType
        {
            get { return _moduleType; }
            set { _moduleType = value; }
        }

        public int ImageResource
        {
            get { return _imageResource; }
            set { _imageResource = value; }
        }

        public Type PageType
        {
            get { return _pageType; }
            set { _pageType = value; }
        }

        public ActivationArgs Args
        {
            // Never returns null: an unset or null value reads as ActivationArgs.Empty, so
            // assigning null brings back that default.
            get { return _activationArgs??ActivationArgs.Empty; }
            set { _activationArgs = value; }
        }

        public Action LoadPageAction
        {
            get { return _loadPageAction; }
            set { _loadPageAction = value; }
        }

        /// <summary>
        /// Starts false and is set independently of EnabledPurchase.
        /// </summary>
        public bool IsFreeItem { get; set; }
    }
}

/*
 * Plain data for side menu entries: a text id, an image id, a purchase flag and the action to run.
 * MenuSubItem and DividerItem add no members of their own, so only their type sets them apart.
 */
using System;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;

namespace Zalvalix.Jarvis.Shared.Controls.SideMenu
{
    public class MenuItem
    {
        private string _textId;
        private int _imageId;
        private bool _enabledPurchase;

        public Action Action { get; set; }

        public string TextId
        {
            get { return _textId; }
            set { _textId = value; }
        }

        public int ImageId
        {
            get { return _imageId; }
            set { _imageId = value; }
        }
        
        public bool EnabledPurchase
        {
            get { return _enabledPurchase; }
            set { _enabledPurchase = value; }
        }
    }

    public class MenuSubItem : MenuItem
    {
    }

    public class DividerItem : MenuItem
    {
    }
}

/*
 * Internal contract for the active toolbar. It can be enabled or disabled, raises events when the
 * active toolbar or its blur changes, and returns separate left, center and right item lists for a
 * given EToolbarLocation.
 */
using System;
using System.Collections.Generic;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar;

internal interface IActiveToolbarViewModelBase
{
    event EventHandler ActiveToolbarChanged;
    event EventHandler BlurChanged;

    Action OpenMenuAction { get; set; }
    bool IsEnabled { get; }
        
    void DisableToolbar();
    void EnableToolbar();
        
    IList<IToolbarItemViewModelBase> GetLeftItems(EToolbarLocation location);
    IList<IToolbarItemViewModelBase> GetCenterItems(EToolbarLocation location);
    IList<IToolbarItemViewModelBase> GetRightItems(EToolbarLocation location);
}

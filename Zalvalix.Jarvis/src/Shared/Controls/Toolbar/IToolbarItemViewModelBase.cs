/*
 * Describes a toolbar item: its position, action, nested sub-items, and selection and width flags.
 */
using System;
using System.Collections.Generic;

namespace Zalvalix.Jarvis.Shared.Controls.Toolbar;

public interface IToolbarItemViewModelBase
{
    int Position { get;set;  }
        
    Action Action { get;set;  }
        
    IList<IToolbarItemViewModelBase> SubItems { get;set;  }
        
    bool IsSelectable { get; set; }
    bool Selected { get; set; }

    bool IsFullWidth { get; set; }
}

/// <summary>
/// Covariant in T, so an IToolbarItem of a derived view model type can be used where
/// IToolbarItem&lt;IToolbarItemViewModelBase&gt; is expected.
/// </summary>
public interface IToolbarItem<out T> where T : IToolbarItemViewModelBase
{
    T ViewModel { get; }
}

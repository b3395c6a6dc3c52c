
/*
 * Places a toolbar can sit; IActiveToolbarViewModelBase takes one to pick its item lists.
 */
namespace Zalvalix.Jarvis.Shared.Base.ViewModels;

public enum EToolbarLocation
{
    Top,
    Left,
    Main,
    Bottom,
}

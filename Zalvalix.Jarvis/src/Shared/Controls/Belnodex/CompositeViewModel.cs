/*
 * Empty view-model base that composite windows receive through SetViewModel; subclasses add
 * content.
 */
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.Shared.Controls.Belnodex
{
    public class CompositeViewModel : ViewModelBase
    {
        
    }
}

/*
 * Lets a custom image view expose a settable, typed image view model.
 */
using Telrenex.Api.AndroidWrapper.Controls;

namespace Zalvalix.Jarvis.Shared.Controls.CustomViews;

public interface ICustomImageView<T> where T : ImageViewViewModelBase
{
    T ViewModel {get;set;  }
}

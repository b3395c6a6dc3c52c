/*
 * Contract for the user-review helper: callers invoke its two methods, and subscribers receive the
 * dialog, feedback, review and Firebase log requests through its events.
 */
using System;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;

namespace Zalvalix.Jarvis.Shared.Base.ViewModels;

public interface IUserReviewViewModelHelper
{
    event EventHandler<AppReviewDialogViewModel> AppReviewDialogRequested;
    event EventHandler FeedbackRequested;
    event EventHandler ApplicationReviewRequested;
    event EventHandler<string> LogFirebaseEvent;

    void CheckAndShowUserReview();
    void NotifyFeedbackRequested();
}

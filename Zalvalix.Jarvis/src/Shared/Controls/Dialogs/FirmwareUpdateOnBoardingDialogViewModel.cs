/*
 * Holds the texts, buttons and image for a firmware-update dialog and pushes progress to the view
 * through events. Title and button labels are localization ids resolved on each read, while the
 * message and more-info texts are shown as given. During an update, callers report progress either
 * as a message or as byte counts. The byte overload turns the counts into a fraction from 0 to 1
 * and stores the latest updates-count text, and UpdateImage asks listeners to switch to another
 * image.
 */
using System;

namespace Zalvalix.Jarvis.Shared.Controls.Dialogs
{
    public class FirmwareUpdateOnBoardingDialogViewModel : DialogViewModel
    {
        #region Private

        string _title;
        string _message;
        string _moreInfo;
        string _rightBtnText;
        string _leftBtnText;
        Action _rightBtnAction;
        Action _leftBtnAction;
        /// <summary>
        /// Image identifier passed straight through to the view; 0 unless the constructor is given
        /// another value.
        /// </summary>
        int _image;
        bool _isForProgress;
        string _updatesCountText;
        #endregion

        #region Public

        public event EventHandler<string> UpdateProgressChange;
        public event EventHandler<float> UpdateProgressChangeF;

        public event EventHandler<int> UpdateImageEvent;

        public string Title => TextLocalization.GetLocalizedText(_title);

        public string Message => _message;

        public string MoreInfo => _moreInfo;

        public string RightBtnText => TextLocalization.GetLocalizedText(_rightBtnText);

        public string LeftBtnText => TextLocalization.GetLocalizedText(_leftBtnText);

        public Action RightBtnAction => _rightBtnAction;

        public Action LeftBtnAction => _leftBtnAction;

        public int Image => _image;

        public bool IsForProgress => _isForProgress;

        public string UpdatesCountText => _updatesCountText;

        /// <summary>
        /// Leaves the left button action null; the other overload gives the left button an action.
        /// </summary>
        public FirmwareUpdateOnBoardingDialogViewModel(string titleId, string messageStr, string moreInfoStr,
            string rightBtnTextId, string leftBtnTextId, Action rightBtnAction, string updatesCountText, int image = 0, bool isForProgress = false)
        {
            _title = titleId;
            _message = messageStr;
            _moreInfo = moreInfoStr;
            _rightBtnText = rightBtnTextId;
            _rightBtnAction = rightBtnAction;
            _leftBtnText = leftBtnTextId;
            _isForProgress = isForProgress;
            _image = image;
            _updatesCountText = updatesCountText;
        }

        public FirmwareUpdateOnBoardingDialogViewModel(string titleId, string messageStr, string moreInfoStr,
            string rightBtnTextId, string leftBtnTextId, Action rightBtnAction, Action leftBtnAction, string updatesCountText, int image = 0, bool isForProgress = false) : 
            this(titleId, messageStr, moreInfoStr, rightBtnTextId, leftBtnTextId, rightBtnAction, updatesCountText,image, isForProgress)
        {
            _leftBtnAction = leftBtnAction;
        }

        public void UpdateProgress(string message)
        {
            UpdateProgressChange?.Invoke(this, message);
        }

        /// <summary>
        /// The count text is stored before the early return, so it is updated even when no progress
        /// is reported; no event announces it, so views see it only by reading UpdatesCountText.
        /// </summary>
        public void UpdateProgress(int bytesSent, int totalBytes, string updatesCountText)
        {
            _updatesCountText = updatesCountText;
            // A zero totalBytes would make the division undefined, and a zero bytesSent shows no
            // progress, so neither case raises an event.
            if (bytesSent == 0 || totalBytes == 0)
                return;

            // Casting to float avoids integer division: 512 of 2048 bytes gives 0.25 instead of 0.
            float current = bytesSent / (float)totalBytes;

            UpdateProgressChangeF?.Invoke(this, current);     
        }

        public void UpdateImage(int imageId)
        {
            UpdateImageEvent?.Invoke(this, imageId);
        }

        #endregion
    }
}

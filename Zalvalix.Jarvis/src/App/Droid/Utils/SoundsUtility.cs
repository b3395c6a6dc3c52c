/*
 * Plays a short button sound for a SoundsType, creating a new MediaPlayer for each call on the
 * active activity's UI thread and releasing it through its own completion callback. Extending
 * Java.Lang.Object lets this instance act as the Java completion listener.
 */
using Android.App;
using Android.Media;
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.Jarvis.Shared.Utility;

namespace Zalvalix.Jarvis.App.Droid.Utils
{
    public class SoundsUtility : Java.Lang.Object, ISoundsUtility, MediaPlayer.IOnCompletionListener
    {
        public void PlaySound(SoundsType type)
        {
            int sounds;
            switch (type)
            {
                case SoundsType.ButtonAbort:
                    sounds = Resource.Raw.button_abort;
                    break;
                case SoundsType.ButtonRepeat:
                    sounds = Resource.Raw.button_repeat;
                    break;
                case SoundsType.ButtonStart:
                    sounds = Resource.Raw.button_start;
                    break;
                case SoundsType.ButtonStop:
                    sounds = Resource.Raw.button_stop;
                    break;
                default:
                    // Any type without its own case plays the repeat sound.
                    sounds = Resource.Raw.button_repeat;
                    break;
            }

            (Application.Context as DistoApplication).ActiveActivity?.RunOnUiThread(() =>
            {
                // This runs only when an activity is active; otherwise the null-conditional call
                // skips it and no sound plays.
                var mediaPlayer = MediaPlayer.Create(Application.Context, sounds);
                mediaPlayer.SetOnCompletionListener(this);
                mediaPlayer.Start();
            });
        }

        public void OnCompletion(MediaPlayer? mp)
        {
            // Frees the player created in PlaySound once its sound has finished.
            mp.Release();
        }
    }
}

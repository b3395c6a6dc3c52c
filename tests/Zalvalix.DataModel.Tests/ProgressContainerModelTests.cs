/*
 * Tests of the progress container's shared state: the progress circle, the screen blur and the
 * progress bar. Each test counts the change events that the calls raise.
 */
using Zalvalix.DataModel.ApplicationManagement.Progress;

public class ProgressContainerModelTests
{
    [Fact]
    public void CircleAndBlurRunUntilHideAllEndsBoth()
    {
        var model = new ProgressContainerModel();
        int progressEvents = 0, blurEvents = 0;
        model.ProgressChanged += (s, e) => progressEvents++;
        model.BlurChanged += (s, e) => blurEvents++;

        // The substitution values must reach the circle model unchanged, in order.
        model.ShowProgressCircle("work_manager.export.export_progress", new[] { "1", "3" });
        model.BlurScreen();
        Assert.True(model.IsInProgress);
        Assert.True(model.IsBlured);
        Assert.Equal(new[] { "1", "3" }, model.ProgressCircleModel.Substitution);

        // HideAll is called twice to show that a second call is harmless and ends nothing new.
        model.HideAll();
        model.HideAll();
        Assert.False(model.IsInProgress);
        Assert.False(model.IsBlured);
        // Three progress events across one show and two hides, with the blur counted separately.
        Assert.Equal(3, progressEvents);
        Assert.Equal(2, blurEvents); // the second HideAll finds nothing blurred
    }

    [Fact]
    public void ProgressBarKeepsTheContainerInProgressAndReportsEachStep()
    {
        var model = new ProgressContainerModel();
        int barEvents = 0;
        model.ProgressBarModel.ProgressChanged += (s, e) => barEvents++;

        model.StartProgressBar();
        model.SetProgressBarProgress(66);

        Assert.True(model.IsInProgress);
        // A running bar keeps the container in progress even though the circle is off.
        Assert.False(model.ProgressCircleModel.InProgress);
        Assert.True(model.ProgressBarModel.Validity);
        Assert.Equal(66, model.ProgressBarModel.Progress);
        // StartProgressBar and SetProgressBarProgress together raise exactly two bar events.
        Assert.Equal(2, barEvents);
    }
}

/*
 * Tests that pin down rules of the data model: work-manager list items, the map from user settings
 * to metadata keys, reading the export header, splitting angles into minutes and seconds, printing
 * locations, undo history, resetting a measurement and default file names. Collaborator interfaces
 * are DispatchProxy instances of DefaultProxy, so each test builds only the real objects it
 * checks. The tests share no state, and each one builds its own objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.ApplicationManagement.Settings;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvatia.Framework.Common.Wrappers;

/// <summary>Answers every call with the default value; GetName hands back its argument.</summary>
public class DefaultProxy : DispatchProxy
{
    /// <summary>
    /// Out parameters are filled with a new instance of their element type. Strings come back empty
    /// rather than null, and any other value type comes back as its default; for example, an int
    /// member answers 0.
    /// </summary>
    protected override object Invoke(MethodInfo method, object[] args)
    {
        // GetName echoes its first argument, so a name passed through the proxy comes back
        // unchanged.
        if (method.Name == "GetName") return args[0];
        var parameters = method.GetParameters();
        for (var i = 0; i < parameters.Length; i++)
            if (parameters[i].IsOut) args[i] = Activator.CreateInstance(parameters[i].ParameterType.GetElementType());
        var type = method.ReturnType;
        if (type == typeof(string)) return string.Empty;
        // void is excluded because System.Void counts as a value type but cannot be instantiated;
        // void and reference returns give null.
        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}

public class DataModelRulesTests
{
    /// <summary>
    /// Builds a file holding one document. A null thumbnail leaves the thumbnail key out of the
    /// metadata, which gives the test its case with no thumbnail.
    /// </summary>
    private static DistoFile FileWithDocument(string path, string thumbnailBase64)
    {
        var document = new Document();
        if (thumbnailBase64 != null) document.MetaData.SetValue(MetaDataCollection.ThumbnailKey, thumbnailBase64);
        var file = new DistoFile { LocalPath = path, Name = "plan" };
        file.Documents.Add(document);
        return file;
    }

    [Fact]
    public void WorkManagerItemsTakeIdAndThumbnailFromTheFileAndMatchProjectsByPath()
    {
        // Only the item constructors use the I/O interface, and they get defaults from the proxy.
        var io = DispatchProxy.Create<ISystemIo, DefaultProxy>();
        var withThumb = new WorkManagerDocumentListItem(FileWithDocument("a", Convert.ToBase64String(new byte[] { 1, 2 })), io, WorkManagerListType.Document);
        var without = new WorkManagerDocumentListItem(FileWithDocument("a", null), io, WorkManagerListType.Document);

        // The item's id must be the id of the file's document, and the stored base64 thumbnail
        // must decode back to the bytes 1, 2.
        Assert.Equal(withThumb.File.Document.Id, withThumb.Id);
        Assert.Equal(new byte[] { 1, 2 }, withThumb.Thumbnail);
        // With no thumbnail key, the item gives an empty array, not null.
        Assert.Empty(without.Thumbnail);

        var project = new WorkManagerProjectListItem(new DistoFile { LocalPath = "p/1" }, io, WorkManagerListType.Project);
        Assert.True(project.IsSameProject(new DistoFile { LocalPath = "p/1" }));
        Assert.False(project.IsSameProject(new DistoFile { LocalPath = "p/2" }));
        // A document item matches no project, not even one built from its own file.
        Assert.False(withThumb.IsSameProject(withThumb.File));
    }

    [Fact]
    public void EveryUserSettingCopiedIntoAFileHasAMetadataKey()
    {
        // Each listed user setting must map to a non-empty metadata key.
        var copied = new[] { "user.user_name", "user.user_email", "user.company_name", "user.company_address", "user.user_position", "user.company_logo" };
        Assert.All(copied, key => Assert.False(string.IsNullOrEmpty(SettingsConstants.UserToMeta[key])));
        // Both sides are sorted before comparing, so the map's values and UserMetaDataNecessary
        // must hold the same keys with the same counts, in any order.
        Assert.Equal(SettingsConstants.UserToMeta.Values.OrderBy(v => v), SettingsConstants.UserMetaDataNecessary.OrderBy(v => v));
    }

    [Fact]
    public void ExportHeaderReadsNameAndCreationFromTheFileMetadata()
    {
        var settings = DispatchProxy.Create<IExportSettings, DefaultProxy>();
        var bitmaps = DispatchProxy.Create<IExportBitmapUtility, DefaultProxy>();
        var meta = new MetaDataCollection();
        meta.SetValue(MetaDataCollection.NameKey, "Kitchen");
        // The creation time is stored as a round-trip ("O") string, and the header must parse it
        // back to the exact DateTime.
        meta.SetValue(MetaDataCollection.TimeStampKey, new DateTime(2021, 3, 4, 5, 6, 7).ToString("O"));

        // The second argument and the list of extra entries are left null and empty, so the name
        // and date can come only from the metadata.
        var header = ExportHeaderInfoHelper.GetExportHeaderInfo(settings, null, bitmaps, meta, new List<string>());

        Assert.Equal("Kitchen", header.FileData.Name);
        Assert.Equal(new DateTime(2021, 3, 4, 5, 6, 7), header.FileData.CreatedOn);
    }

    [Fact]
    public void UnitDividerSplitsDegreesIntoMinutesAndSecondsAndNeverGivesZero()
    {
        // Traced: the sign is negative; 12.5125 gives 12 whole degrees; 0.5125 × 60 = 30.75 gives
        // 30 minutes; 0.75 × 60 = 45 seconds.
        var angle = new UnitDivider(-12.5125, 60);
        Assert.False(angle.Sign);
        Assert.Equal(12, angle.Unit);
        Assert.Equal(30, angle.Sub);
        Assert.Equal(45.0, angle.SubSub, 1);

        var zero = new UnitDivider(0, 60);
        Assert.Equal(0, zero.Sub);
        // For a zero angle the seconds are expected to be 1, not 0.
        Assert.Equal(1.0, zero.SubSub, 1);
    }

    [Fact]
    public void LocationJustBelowAWholeMinuteCarriesIntoTheMinutes()
    {
        // 10.1 is stored a little below 10.1 in binary, so 0.1 × 60 comes out just under 6
        // minutes; the printer must show 6', not 5'.
        Assert.Equal("N 10° 6'", new LocationPrinter(10.1, "N", "S").Print());
    }

    [Fact]
    public void UndoAfterReturningToAnEarlierStateGoesBackStepByStep()
    {
        // The third state repeats the first, so the history holds A, B, A as three separate
        // entries.
        var history = new MementoHistory<string>();
        foreach (var state in new[] { "A", "B", "A" })
            history.StoreMemento(state);

        // The expected undos run A, B, A in turn; the repeated A does not jump straight back to
        // the first one.
        Assert.Equal("A", history.UndoMemento());
        Assert.Equal("B", history.UndoMemento());
        Assert.Equal("A", history.UndoMemento());
    }

    [Fact]
    public void ResetLastMeasurementClearsTheLastValidItemAndTheResults()
    {
        var container = new DistoItemContainer();
        container.Items.Add(new DistoItem { Name = "a", Distance = 1.0 });
        container.Items.Add(new DistoItem { Name = "b", Distance = 2.0 });
        // Item c has no distance, so b is the last valid item and is the one to reset.
        container.Items.Add(new DistoItem { Name = "c" });
        container.Results.Add(new CalcResult { Name = "sum", MeasureType = MeasureType.Length, CalcResultType = CalcResultType.Sum, Value = 3.0 });

        container.ResetLastMeasurement();

        // a stays valid; b loses its validity but keeps its name, so only its measurement is
        // cleared.
        Assert.True(container.Items[0].IsValid);
        Assert.False(container.Items[1].IsValid);
        Assert.Equal("b", container.Items[1].Name);
        Assert.Equal(MeasureType.Length, container.Results[0].MeasureType);
        // The result keeps its measure type, while its result type is expected to read Area after
        // the reset.
        Assert.Equal(CalcResultType.Area, container.Results[0].CalcResultType);
    }

    [Fact]
    public void DefaultNamesCarryNoColonSoTheyServeAsFileNames()
    {
        // 14:05:09 becomes "140509"; with no colons, the name can be used directly as a file name.
        Assert.Equal("2021-03-04 140509", DefaultNameHelper.GetDateTimeString(new DateTime(2021, 3, 4, 14, 5, 9)));
    }
}

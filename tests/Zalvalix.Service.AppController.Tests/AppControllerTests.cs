/*
 * Exercises the app controller's registry start and back navigation, the name validators, sort
 * inversion, the export operators made by ExportOperatorFactory, the enhance builder's corner
 * visibility, the scene point calculator's overlapping runs, and the capture review's failure
 * message. Services are replaced by Fake, a DispatchProxy that adds each method name to a shared
 * list and answers file-system calls against a temporary folder. It also writes into any stream or
 * CAD path it receives, so a test can check both which calls ran and that the export file exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Export;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.Export.ActionFactory;
using Zalvalix.Service.AppController.Modules.Export.Items;
using Zalvalix.Service.AppController.Modules.RealityCapture;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.Service.Persistence;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Tests
{
    public class AppControllerTests
    {
        /// <summary>
        /// The three pages are empty types because modules key their pages by runtime type.
        /// </summary>
        class PageA : PageModel { }
        class PageB : PageModel { }
        class PageC : PageModel { }

        /// <summary>
        /// The module is named "m" plus the index and gets a fresh progress container. Each page is
        /// registered under its own runtime type.
        /// </summary>
        class TestModule : ModuleModel
        {
            public TestModule(int index, params PageModel[] pages) : base("m" + index, index, false, new ProgressContainerModel())
            {
                foreach (var page in pages)
                    Pages.Add(page.GetType(), page);
            }
        }

        /// <summary>
        /// OtherModule exists only to give the registry a second module type, since modules are
        /// added under GetType.
        /// </summary>
        class OtherModule : TestModule
        {
            public OtherModule(int index, params PageModel[] pages) : base(index, pages) { }
        }

        [Fact]
        public void StartsOnLowestIndexModule_AndNavigatesBackThroughTheStack()
        {
            var controller = new AppController();
            var second = new OtherModule(2, new PageC());
            var first = new TestModule(1, new PageA(), new PageB());
            // The module with index 2 is registered first, so Start picking the module with index
            // 1 shows that it goes by index and not by registration order.
            controller.Registry.AddModule(second.GetType(), second);
            controller.Registry.AddModule(first.GetType(), first);

            controller.Start();
            Assert.Same(first, controller.ActiveModule);

            controller.ActivatePageInTheSameModule(typeof(PageB), new ActivationArgs());
            controller.ActivateModulePage(typeof(OtherModule), typeof(PageC), new ActivationArgs());
            Assert.IsType<PageC>(controller.ActiveModule.ActivePage);

            // One step back returns both the module and that module's page: from C in OtherModule
            // to B in the first module, not to its starting page A.
            controller.NavigateBack();
            Assert.Same(first, controller.ActiveModule);
            Assert.IsType<PageB>(controller.ActiveModule.ActivePage);
        }

        [Fact]
        public void Validators_RefuseEmptyAndForbiddenNames()
        {
            Assert.False(new NonEmptyValidator().IsValidInput(""));
            Assert.True(new NonEmptyValidator().IsValidInput("Kitchen"));
            // NameValidator refuses a name containing a slash.
            Assert.False(new NameValidator("Room").IsValidInput("Kitchen/1"));
        }

        [Fact]
        public void SortInversion_FlipsDirection_AndNoneStaysNone()
        {
            Assert.Equal(EWorkManagerSortType.AlphabeticallyDesc, EWorkManagerSortType.AlphabeticallyAsc.GetInverted());
            Assert.Equal(EWorkManagerSortType.LastUpdatedAsc, EWorkManagerSortType.LastUpdatedDesc.GetInverted());
            // None has no direction and maps to itself.
            Assert.Equal(EWorkManagerSortType.None, EWorkManagerSortType.None.GetInverted());
        }

        /// <summary>
        /// Each row gives the export type, the exporter call that Fake must record, the expected
        /// file name under the temp root, and the call that OpenAction must make last.
        /// </summary>
        [Theory]
        [InlineData(ExportType.Jpg, "ExportSketchPlan", "Kitchen_export.jpg", "OpenJpg")]
        [InlineData(ExportType.PdfBasic, "ExportSketchBasic", "Kitchen_export.pdf", "OpenPdf")]
        [InlineData(ExportType.Dxf2D, "ExportSketchTo2DDxf", "Kitchen_export_2D.dxf", "OpenDwg")]
        [InlineData(ExportType.Dxf3D, "ExportSketchToRawDxf", "Kitchen_export_3D.dxf", "OpenDwg")]
        public void ExportOperator_RunsTheExportOfItsType(ExportType type, string exportCall, string fileName, string openCall)
        {
            // A fresh directory per run means File.Exists can only find the file this run wrote.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var calls = new List<string>();
            // The arguments passed as null are dependencies these four export types do not touch.
            // Every fake shares one call list and one root.
            var factory = new ExportOperatorFactory(null, new ExportPersistence(Fake.Create<ISystemIo>(calls, root)),
                Fake.Create<IPdfExportService>(calls, root), Fake.Create<ICadExportService>(calls, root), Fake.Create<IJpgExportService>(calls, root),
                null, null, Fake.Create<IDeviceTools>(calls, root), null, Fake.Create<ISettingsService>(calls, root));

            var file = new DistoFile { Content = DistoFileContents.Document };
            // The document name Kitchen is what the expected file names start with.
            file.Documents.Add(new Document("Kitchen") { Sketch = new Sketch() });
            var exportOperator = factory.GetActionOperator(type, false);
            var path = exportOperator.ExportAction(new ExportItem(file));
            exportOperator.OpenAction(path);

            Assert.Equal(Path.Combine(root, fileName), path);
            // The file exists only because Fake wrote a byte into the created stream, or wrote
            // "cad" to the path for the CAD exporters.
            Assert.True(File.Exists(path));
            Assert.Contains(exportCall, calls);
            Assert.Equal(openCall, calls.Last());
        }

        [Fact]
        public void EnhanceBuilder_NextShowsTheLeftCornerAgainAndHidesTheNewOne()
        {
            var builder = new SceneEnhanceBuilder(new World2DPoint(0, 0), new World2DPoint(400, 0), new World2DPoint(400, 400), new World2DPoint(0, 400));
            // Each state change is committed with four no-op callbacks, and a commit follows the
            // start, the tap and Next.
            void Commit() => builder.StateManager.CommitNextState(() => { }, () => { }, () => { }, () => { });
            Commit();
            builder.SingleTap(new[] { "TEMP_p1" }, null, null, SnappingType.No);
            Commit();
            builder.Next();
            Commit();
            // The four corners are expected as visible, hidden, visible, visible: only the second
            // one is hidden.
            Assert.Equal(new[] { true, false, true, true }, builder.Area.NestedElements.GetElements<DrawingScenePoint>().Select(p => p.IsVisible));
        }

        /// <summary>The first run takes 100 ms, the second 400 ms.</summary>
        class SlowPointService : IScenePointCalulationService
        {
            /// <summary>
            /// The count is raised with Interlocked because the calculator's runs can overlap on
            /// different threads.
            /// </summary>
            int _calls;
            public readonly ScenePoint[] Results = { new ScenePoint(), new ScenePoint() };
            public ScenePoint CalculatePoint(PicturePoint point)
            {
                var call = Interlocked.Increment(ref _calls);
                // The first call sleeps 100 ms and returns Results[0]; the second sleeps 400 ms
                // and returns Results[1]. A third call would index past the array.
                Thread.Sleep(call == 1 ? 100 : 400);
                return Results[call - 1];
            }
            public SceneLine TryCalculateSceneLine(DrawingSceneLine line) => null;
            public bool TryCalculateAreaLine(DrawingAreaLine line, DataModel.Common.DistoFileModel.ComputationResults.LineComputationResult computationResult) => false;
            public SceneArea TryComputeSceneArea(DrawingSceneArea area) => null;
            public Pose BasePose => null;
            public bool IsComputationReady => true;
        }

        [Fact]
        public void ScenePointCalculator_AWaiterGetsTheResultOfTheLatestRun()
        {
            var service = new SlowPointService();
            var calculator = new ScenePointCalculator(service, false);
            var point = new DrawingScenePoint();
            calculator.Calculate(point);
            // The second run starts before the first finishes and ends later, so a calculator that
            // kept the first finished result would leave Results[0] on the point.
            calculator.Calculate(point);
            calculator.WaitForCompletion();
            Assert.Same(service.Results[1], point.ScenePoint);
        }

        [Fact]
        public void CaptureReview_StoreAndStartNewTellsTheUserWhenStoringFails()
        {
            // The review is built almost entirely from nulls, so storing cannot succeed and the
            // failure path is taken.
            var review = new PageCaptureReviewModel(null, null, null, new ProgressContainerModel(), null, null);
            UserInfoEventArgs told = null;
            review.UserInfoOccured += (sender, e) => told = e;
            review.StoreAndStartNew(new byte[0], null);
            // If no event is raised, told stays null and the key compares as null, so the
            // assertion fails instead of throwing.
            Assert.Equal("reality_capture.failed_to_start_new", told?.Key);
        }
    }

    /// <summary>
    /// Records each call; the file system calls go to a temp folder, the exporters write a byte.
    /// </summary>
    public class Fake : DispatchProxy
    {
        List<string> _calls;
        string _root;

        /// <summary>
        /// DispatchProxy.Create returns the interface type, so the cast goes through object to
        /// reach the Fake fields. Every proxy made with the same list records into it.
        /// </summary>
        public static T Create<T>(List<string> calls, string root)
        {
            var fake = Create<T, Fake>();
            ((Fake)(object)fake)._calls = calls;
            ((Fake)(object)fake)._root = root;
            return fake;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // The name is recorded before anything else, so property reads show up too, with their
            // get_ prefix.
            _calls.Add(method.Name);
            // One byte goes into every stream argument, so a file created through CreateFile is
            // never empty.
            foreach (var stream in args.OfType<Stream>())
                stream.WriteByte(1);
            switch (method.Name)
            {
                case "get_AlrinorExportDirectory": return _root;
                // Every argument must be a string here, or Cast throws.
                case "CombinePath": return Path.Combine(args.Cast<string>().ToArray());
                case "GetDirectory": return Path.GetDirectoryName((string)args[0]);
                case "DirectoryExists": return Directory.Exists((string)args[0]);
                case "CreateFile": return File.Create((string)args[0]);
            }
            // CAD exporters receive the target path as their last argument, and writing to it
            // makes the export file exist.
            if (method.Name.StartsWith("ExportSketchTo") && args.Last() is string path)
                File.WriteAllText(path, "cad");
            return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
        }
    }
}

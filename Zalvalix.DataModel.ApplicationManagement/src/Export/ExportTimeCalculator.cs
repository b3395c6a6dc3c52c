/*
 * Estimates how long a PDF export takes: a fixed cost for each PDF plus a cost for each scene.
 * Documents are split into PDFs of at most 50 scenes each.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.ApplicationManagement.Export
{
    public static class ExportTimeCalculator
    {
        public const int MaxNumberOfScenesPerPdf = 50;

        private const int InitialExportDurationMs = 12000; // 12s
        private const int ExportTimePerSceneMs = 5000; // 5s

        /// <summary>
        /// Fewer than one scene still counts as one PDF. For 120 scenes, 120/50 = 2.4 rounds up to
        /// 3 PDFs.
        /// </summary>
        public static int CalcNumberOfPdfs(int numberOfScenes)
        {
            if (numberOfScenes < 1)
            {
                return 1;
            }
            return (int)Math.Ceiling(numberOfScenes/(double)MaxNumberOfScenesPerPdf);
        }

        public static int CalcExportDuration(int numberOfScenes, int numberOfPdfs)
        {
            //init time is set to 12s for one PDF
            return numberOfPdfs*InitialExportDurationMs + numberOfScenes*ExportTimePerSceneMs;
        }

        /// <summary>
        /// A plan counts as one scene and a tiled picture as none, each in one PDF. Any other
        /// content type throws ArgumentOutOfRangeException. For example, a 120-scene document takes
        /// 3*12000 + 120*5000 = 636000 ms.
        /// </summary>
        public static int CalcPdfExportTimeMs(DistoFile file)
        {
            int numberOfScenes = 0;
            int numberOfPdfs = 1;
            switch (file.Content)
            {
                case DistoFileContents.Plan:
                    numberOfScenes = 1;
                    break;
                case DistoFileContents.TiledPicture:
                    numberOfScenes = 0;
                    break;
                case DistoFileContents.Document:
                    // A document with no scenes still gets one PDF, so its estimate is 12000 ms.
                    numberOfScenes = file.Document.NumberOfScenes;
                    numberOfPdfs = CalcNumberOfPdfs(numberOfScenes);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return CalcExportDuration(numberOfScenes, numberOfPdfs);
        }
    }
}

using Cad.CyAEC;
using Cad.CyCore.Export;
using Cad.CyUtil;

namespace Cad.PlugIns.TimberConstruction.Export
{
    /// <summary>
    /// Document data writer that export the document to different file formats.
    /// </summary>
    public class TimberConstructionReportWriter : AECReportWriter
    {
        #region Constructor / Destructor

        /// <summary>
        /// Instantiates a new 'TimberConstructionReportWriter' object.
        /// </summary>
        /// <param name="data">Report data.</param>
        public TimberConstructionReportWriter(TimberConstructionReportData data) : base(data, false)
        {
            // Can be null here because data is gathered only in Write, which replaces this list.
            this.genericExportList = data.Chosenbuildings;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Collects the timber data and calls the export method in the base Class.
        /// </summary>
        /// <returns>The export result.</returns>
        public override ExportError Write(ExportMode exportMode)
        {
            TimberConstructionReportData data = this.Props as TimberConstructionReportData;
            if (data == null) { return ExportError.InvalidArguments; }

            // Data is gathered again on every write, so the export reflects the model at that
            // moment.
            data.GetTimberConstructionData();
            this.genericExportList = data.Chosenbuildings;

            // A file is asked for only when printing a document in Db mode. If none is given, the
            // write stops and PrintDoc stays set.
            if ((data.PrintDoc == true) && (exportMode == ExportMode.Db) && (!GetExportFile()))
            {
                return ExportError.MissingExportFile;
            }

            // Cleared so that the next write doesn't ask for a file again unless PrintDoc is set
            // anew.
            data.PrintDoc = false;

            return base.Write(exportMode);
        }
        #endregion

    }
}

using Brivelin.CyAEC;
using Brivelin.CyCore;
using Brivelin.CyCore.Export;
namespace Brivelin.PlugIns.TimberConstruction.Export
{
    /// <summary>
    /// Writes report files of timberframe walls.
    /// </summary>
    public class TimberConstructionReportWriter : AECReportWriter
    {
        #region construction
        
        /// <summary>
        /// Construction
        /// </summary>
        public TimberConstructionReportWriter(TimberConstructionReportData data)
            : base(data, false)
        {
            // The list is bound at construction, but Write rebuilds it and binds it again.
            base.genericExportList = data.Chosenbuildings;
        }

        #endregion

        #region overrides

        /// <summary>
        /// Writes the export file depending on the export mode.
        /// </summary>
        /// <param name="exportMode">See <see cref="ExportMode"/>.</param>
        public override ExportError Write(ExportMode exportMode)
        {
            TimberConstructionReportData data = Props as TimberConstructionReportData;
            if (data == null) return ExportError.NullReference;

            //fill the datalist of chosen beams depending on the search options
            data.GetTimberConstructionData();
            // Rebinding is needed because collecting the data replaced the list object.
            base.genericExportList = data.Chosenbuildings;

            // print document
            if (data.PrintDoc && exportMode == ExportMode.Write)
            {
                // Asks for a target file only when printing in write mode; cancelling ends the
                // export with NoFile.
                if (!GetExportFile())
                    return ExportError.NoFile;
            }
            // The print flag is cleared after each write so the next export does not print unless
            // asked again.
            data.PrintDoc = false;

            return base.Write(exportMode);
        }
        
        #endregion
    }
}

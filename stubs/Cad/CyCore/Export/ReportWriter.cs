// Stands in for the host's report export: report data edited in a dialog, and a writer putting the gathered data as plain text into the file the user chooses.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cad.CyGUI.Base;

namespace Cad.CyCore.Export
{
    public enum ExportMode { Db }

    public enum ExportError { None, InvalidArguments, MissingExportFile, WriteFailed }

    public enum UnitType { Length, Area, Volume }

    [Serializable]
    public class ReportData : CyDialogData
    {
        public ReportData() { }

        public ReportData(ReportData source) : base(source)
        {
            TemplateFile = source.TemplateFile;
            ExportFile = source.ExportFile;
        }

        public string TemplateFile { get; private set; }

        public string ExportFile { get; set; }

        protected void InitializeTemplateFile(string templateFile) { TemplateFile = templateFile; }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is ReportData report)
            {
                report.TemplateFile = TemplateFile;
                report.ExportFile = ExportFile;
            }
        }

        public override object Clone() => new ReportData(this);
    }

    // Shows the settings of a report on a report page.
    public class ReportDataControl : UserControl
    {
        private readonly Label label = new Label { Dock = DockStyle.Fill };
        private ReportData reportSettings;

        public ReportDataControl() { Controls.Add(label); }

        public ReportData ReportSettings
        {
            get { return reportSettings; }
            set
            {
                reportSettings = value;
                label.Text = value == null ? "" : "Template: " + value.TemplateFile + Environment.NewLine + "Export file: " + value.ExportFile;
            }
        }
    }

    public class AECReportWriter
    {
        // The objects to write; their public properties are written, lists indented below their owner.
        protected IEnumerable genericExportList;
        private readonly bool append;

        public AECReportWriter(ReportData data, bool append)
        {
            Props = data;
            this.append = append;
        }

        public ReportData Props { get; }

        // Shows the file dialog; a caller without a user (a test) answers it here in place of the user.
        public static Func<SaveFileDialog, DialogResult> ShowFileDialog = dialog => dialog.ShowDialog(Application.MDIWindow);

        // Asks for the file to write; false when the user gives none.
        protected bool GetExportFile()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Text (*.txt)|*.txt|All files (*.*)|*.*", FileName = Props.ExportFile })
            {
                if (ShowFileDialog(dialog) != DialogResult.OK || string.IsNullOrEmpty(dialog.FileName))
                    return false;
                Props.ExportFile = dialog.FileName;
                return true;
            }
        }

        public ExportError Write() => Write(ExportMode.Db);

        public virtual ExportError Write(ExportMode exportMode)
        {
            if (Props == null)
                return ExportError.InvalidArguments;
            if (string.IsNullOrEmpty(Props.ExportFile) && !GetExportFile())
                return ExportError.MissingExportFile;
            try
            {
                using (StreamWriter writer = new StreamWriter(Props.ExportFile, append))
                    WriteItems(writer, genericExportList, 0);
                return ExportError.None;
            }
            catch (IOException)
            {
                return ExportError.WriteFailed;
            }
            catch (UnauthorizedAccessException)
            {
                return ExportError.WriteFailed;
            }
        }

        private static void WriteItems(TextWriter writer, IEnumerable items, int level)
        {
            if (items == null)
                return;
            foreach (object item in items)
            {
                PropertyInfo[] properties = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
                string values = string.Join("\t", properties.Where(p => IsValue(p.PropertyType)).Select(p => p.Name + ": " + p.GetValue(item)));
                writer.WriteLine(new string(' ', 2 * level) + (values.Length > 0 ? values : item.ToString()));
                foreach (PropertyInfo property in properties.Where(p => !IsValue(p.PropertyType) && typeof(IEnumerable).IsAssignableFrom(p.PropertyType)))
                    WriteItems(writer, (IEnumerable)property.GetValue(item), level + 1);
            }
        }

        private static bool IsValue(Type type) => type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
    }
}

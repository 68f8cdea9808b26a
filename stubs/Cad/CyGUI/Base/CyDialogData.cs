// Stands in for the host's dialog data model: data objects, lists, page providers and update results.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cad.CyGUI.Base
{
    [Serializable]
    public class CyDialogData : ICloneable, ICyDialogPageProvider
    {
        [NonSerialized] private CyDialogDataList dialogDataList;

        public CyDialogData() { }

        public CyDialogData(CyDialogData source) { }

        // The list of the dialog that shows this data; set by the dialogs before their pages are made.
        public CyDialogDataList DialogDataList
        {
            get { return dialogDataList; }
            set { dialogDataList = value; }
        }

        public virtual void CopyValuesTo(CyDialogData destination) { }

        public virtual object Clone() { return MemberwiseClone(); }

        public virtual bool AddDialogPages(CyDialogPageArgs args) { return false; }

        public CyDialogData GetDialogDataByType(Type type)
        {
            return dialogDataList?.FirstOrDefault(type.IsInstanceOfType);
        }

        // Shows this data's pages in a properties dialog.
        public DialogResult ShowDialog(IWin32Window owner = null)
        {
            using (var dialog = new CyDialogPageContainer())
                return dialog.ShowDialog(owner, new CyDialogDataList { this });
        }
    }

    [Serializable]
    public class CyDialogDataList : List<CyDialogData> { }

    public interface ICyDialogPageProvider
    {
        bool AddDialogPages(CyDialogPageArgs args);
    }

    public interface ICyWizardPageProvider
    {
        bool AddWizardPages(CyWizardPageArgs args);
    }

    public interface ICyDialogDefaultsProvider
    {
        bool ReadDefaults(CyDialogDefaultsEventArgs eventArgs);
        bool WriteDefaults(CyDialogDefaultsEventArgs eventArgs);
    }

    // Pages name the three outcomes in several ways: nothing done, failure, data taken from the page, page filled from the data.
    public enum UpdateDialogDataResult
    {
        None, NoAction = None,
        Error, Failed = Error, Fail = Error, CanceledInvalidData = Error,
        RetrievedDataSucceeded, ApplyValue = RetrievedDataSucceeded, OK = RetrievedDataSucceeded, CalculateAndDisplay = RetrievedDataSucceeded,
        Init = RetrievedDataSucceeded, Updated = RetrievedDataSucceeded,
        UpdateDialogDataSucceeded, TransferValue = UpdateDialogDataSucceeded, Update = UpdateDialogDataSucceeded,
        GatheringDataDone = UpdateDialogDataSucceeded, Update3D = UpdateDialogDataSucceeded, Refreshed = UpdateDialogDataSucceeded
    }
}

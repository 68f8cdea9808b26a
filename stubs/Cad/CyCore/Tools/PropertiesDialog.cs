// Stands in for the host's properties command: shows an object's properties in the properties dialog and applies them.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cad.CyGUI.Base;

namespace Cad.CyCore.Tools
{
    public static class PropertiesDialog
    {
        // The dialog edits copies that know the object; on OK they go back into the object and the document rebuilds it.
        public static DialogResult Show(BaseObject obj)
        {
            if (obj == null || obj.Properties.Count == 0)
                return DialogResult.None;
            List<BaseProperties> copies = obj.Properties.Select(p => (BaseProperties)p.Clone()).ToList();
            foreach (BaseProperties copy in copies)
                copy.Parent = obj;
            CyDialogDataList dataList = new CyDialogDataList();
            dataList.AddRange(copies);
            DialogResult result;
            using (CyDialogPageContainer dialog = new CyDialogPageContainer())
                result = dialog.ShowDialog(Application.MDIWindow, dataList);
            if (result != DialogResult.OK)
                return result;
            for (int i = 0; i < copies.Count; i++)
                copies[i].CopyValuesTo(obj.Properties[i]);
            obj.Document?.Modify(obj, BaseObjectEventDescription.PropertiesEdited);
            // The edit changed the object as well: it is rebuilt and its children hear ObjectModified, as after any change.
            obj.Document?.Modify(obj);
            return result;
        }
    }
}

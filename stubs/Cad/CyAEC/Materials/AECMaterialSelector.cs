// Stands in for the host's material chooser: names the material at one place of a material list; a new name puts that material there (owner: gui).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cad.CyAEC.Materials
{
    public class AECMaterialSelector : UserControl, ISupportInitialize
    {
        private readonly ComboBox nameBox = new ComboBox { Dock = DockStyle.Fill };
        private AECMaterialList materials;
        private int index;

        public AECMaterialSelector()
        {
            Controls.Add(nameBox);
            Height = nameBox.PreferredHeight;
            nameBox.SelectedIndexChanged += (sender, e) => TakeName();
            nameBox.Validated += (sender, e) => TakeName();
        }

        public event EventHandler MaterialChanged;

        public bool DynamicList { get; set; }

        public bool UseVisualStyleBackColor { get; set; }

        public AECMaterial Material => materials != null && index < materials.Count ? materials[index] : null;

        public void InitializeSelection(AECMaterialList materials, int index = 0)
        {
            this.materials = materials;
            this.index = index;
            nameBox.Items.Clear();
            foreach (AECMaterial material in materials)
                nameBox.Items.Add(material.Name);
            nameBox.Text = Material?.Name ?? string.Empty;
        }

        private void TakeName()
        {
            string name = nameBox.Text.Trim();
            if (materials == null || name.Length == 0 || name == Material?.Name)
                return;
            AECMaterial material = AECManager.MaterialDatabase.CreateMaterial(name, false, true);
            if (index < materials.Count)
                materials[index] = material;
            else
                materials.Add(material);
            MaterialChanged?.Invoke(this, EventArgs.Empty);
        }

        void ISupportInitialize.BeginInit() { }

        void ISupportInitialize.EndInit() { }
    }
}

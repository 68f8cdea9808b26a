// Stands in for the option-set item and border style of the third-party WinForms control suite.
namespace Infragistics.Win
{
    public class ValueListItem
    {
        public object DataValue { get; set; }

        public string DisplayText { get; set; }

        // Designer marker only.
        public string ForceApplyResources { get; set; }

        public override string ToString() { return DisplayText ?? DataValue?.ToString() ?? string.Empty; }
    }

    public enum UIElementBorderStyle { None, Solid }
}

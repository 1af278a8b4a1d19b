using Inventor;

namespace UtilitiesPartModeler.Common
{
    /// <summary>
    /// The add-in's browser as the user input events see it.
    /// </summary>
    public interface ICaBrowser
    {
        void OnContextMenu(SelectionDeviceEnum selectionDevice, NameValueMap additionalInfo, CommandBar commandBar);
    }

    /// <summary>
    /// Selection devices, with the host's values.
    /// </summary>
    public enum EnumCaSelectionDevice
    {
        kCABrowserPaneSelection = SelectionDeviceEnum.kBrowserPaneSelection
    }
}

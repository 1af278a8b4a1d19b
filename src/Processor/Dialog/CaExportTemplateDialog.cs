using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Processor.Command;

namespace UtilitiesPartModeler.Processor.Dialog
{
    /// <summary>
    /// Exports the open model as a template .zip with its preview images.
    /// </summary>
    public partial class CaExportTemplateDialog : CaForm
    {
        public IClosableDialogEventsHandler Handler { get; set; }

        public void InitDialog()
        {
        }

        public void BackupStatus()
        {
        }

        public void ShowPresentationMode()
        {
        }

        public void Deinitialize()
        {
        }
    }
}

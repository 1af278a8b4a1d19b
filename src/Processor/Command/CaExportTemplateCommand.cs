/*
 * Shows the template export dialog modally for as long as the command runs. Starting the command
 * disables its button, then creates and initializes the dialog and registers itself as the close
 * handler before ShowDialog blocks. The dialog's OnClose calls StopCommand, which enables the
 * button again and deinitializes and drops the dialog.
 */
using System.Windows.Forms;
using Inventor;
using UtilitiesPartModeler.Common.Error;
using UtilitiesPartModeler.Common.Log;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Processor.Dialog;
using UtilitiesPartModeler.Properties;
using UtilitiesPartModeler.Common;

namespace UtilitiesPartModeler.Processor.Command
{
    internal class CaExportTemplateCommand : CaCommand, IClosableDialogEventsHandler
    {
        private CaExportTemplateDialog exportTemplateDlg;

        public CaExportTemplateCommand(Inventor.Application application) :
            base(application, CaModelerConstants.ExportTemplateCommand)
        {
        }

        protected override void StartCommand()
        {
            base.StartCommand();
            // The button stays disabled while the dialog is open, so the command cannot be started
            // a second time from it.
            this.ButtonDefinition.Enabled = false;

            exportTemplateDlg = new CaExportTemplateDialog();
            exportTemplateDlg.InitDialog();
            // The handler is set before ShowDialog, because ShowDialog blocks until the dialog
            // closes.
            exportTemplateDlg.Handler = this;
            exportTemplateDlg.ShowDialog();
        }

        public override void StopCommand()
        {
            base.StopCommand();
            this.ButtonDefinition.Enabled = true;
            // The null check makes a repeated StopCommand skip deinitializing a dialog that is
            // already gone.
            if (exportTemplateDlg != null)
            {
                exportTemplateDlg.Deinitialize();
                exportTemplateDlg = null;
            }
        }

        #region IClosableDialogEventsHandler Members

        public void OnClose()
        {
            this.StopCommand();
        }

        #endregion
    }
}

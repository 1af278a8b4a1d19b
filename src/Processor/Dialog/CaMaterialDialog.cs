/*
 * A Windows Forms base dialog that holds the material being edited and passes geometry changes to
 * an optional connector-dialog handler so it can refresh its preview. Subclasses override the
 * virtual hooks to load the material and react to updates.
 */
using System.Windows.Forms;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Processor.Command;

namespace UtilitiesPartModeler.Processor.Dialog
{
    public class CaMaterialDialog : Common.CaForm
    {
        protected IConnectorDialogEventsHandler handler;
        protected bool isEditingConnector;
        protected CaMaterial material;

        public CaMaterial Material
        {
            get { return material; }
            set { material = value; }
        }

        public CaMaterialDialog()
        {
        }

        public CaMaterialDialog(IConnectorDialogEventsHandler handler)
        {
            this.handler = handler;
        }

        public virtual void SetEditContext(CaMaterial material, bool isEditing)
        {
            this.material = material;
        }

        public virtual void OnMaterialUpdate()
        {
        }

        public void OnMaterialGeometryUpdate()
        {
            // The handler stays null when the parameterless constructor is used, so geometry
            // updates then do nothing.
            if (handler != null)
            {
                handler.OnUpdatePreview();
            }
        }

        public void OnMaterialPropertyUpdate()
        {
        }
    }
}

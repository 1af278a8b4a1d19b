/*
 * Drives a cover/grate assignment dialog on top of CaMaterialDialog: it asks the connector handler
 * to start a selection, then fills the controls from the material it gets back. Every
 * (re)selection disables OK and Apply, and OnMaterialUpdate enables them only once a material with
 * a dependent entity exists. OK and Apply copy rotation and type back into that material before
 * passing it to the handler, and Apply starts a fresh selection. OK, Cancel and closing all detach
 * the irregular-face warning from the handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Processor.Command;
using UtilitiesPartModeler.Properties;

namespace UtilitiesPartModeler.Processor.Dialog
{
    public partial class CaCoverGrateToolDialog : CaMaterialDialog
    {
        /// <summary>
        /// Decides which selection filters BeginSelection sends to the handler.
        /// </summary>
        private FaceShapeType selectedFaceShapeType = FaceShapeType.Edge;

        public CaCoverGrateToolDialog()
            : this(null)
        {
        }

        public CaCoverGrateToolDialog(IConnectorDialogEventsHandler handler)
            : base(handler)
        {
            InitializeComponent();

            // The list holds one entry, so the shape handler's index-to-enum cast only ever sees
            // index 0.
            cbSelect.Items.Add(FaceShapeType.Face.ToString());
            // Because the change event is already wired, this runs shape_SelectedIndexChanged,
            // which starts a selection; the next line then sets Face no matter what that cast
            // produced.
            cbSelect.SelectedIndex = 0;
            selectedFaceShapeType = FaceShapeType.Face;

            OnMaterialUpdate();
            BeginSelection();

            if (this.handler != null)
                this.handler.OnIrregularFaceSelected += this.OnIrregularFaceSelected;
        }

        public override void OnMaterialUpdate()
        {
            // With no material or no dependent entity there is nothing to commit, so both buttons
            // stay off.
            if (material != null && material.DependentEntity != null)
            {
                SetOKButton(true);
                switch (material.Type)
                {
                    case CoverGrateType.Cover:
                        rbCover.Checked = true;
                        break;
                    case CoverGrateType.Grate:
                        rbGrate.Checked = true;
                        break;
                    // Any type other than Cover or Grate is shown as Remove, matching how
                    // getDataFromDialog maps Remove back to None.
                    default:
                        rbRemove.Checked = true;
                        break;
                }

                // Two decimals match the preset list, for example 90 becomes "90.00".
                cbRotation.Text = material.Rotation.ToString("0.00");

                switch (material.Form)
                {
                    case CoverGrateForm.Rectangular:
                        imCover.Image = Resources.Cover_Default_R_Image;
                        imGrate.Image = Resources.Grate_Default_R_Image;
                        break;
                    case CoverGrateForm.Square:
                        imCover.Image = Resources.Cover_Default_S_Image;
                        imGrate.Image = Resources.Grate_Default_S_Image;
                        break;
                    // Any form that is neither rectangular nor square falls back to the O preview
                    // images.
                    default:
                        imCover.Image = Resources.Cover_Default_O_Image;
                        imGrate.Image = Resources.Grate_Default_O_Image;
                        break;
                }
            }
            else
                SetOKButton(false);
        }

        private void OnIrregularFaceSelected()
        {
            MessageBox.Show(this, Resources.IDS_CGTool_Irregular_Shape_Selected_Message, Resources.IDS_CGTool_Irregular_Shape_Selected_Title,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #region Events
        private void BeginSelection()
        {
            // Buttons stay off until the handler answers with a material through OnMaterialUpdate.
            SetOKButton(false);

            IList<SelectionFilterEnum> filter = new List<SelectionFilterEnum>();

            // Only Surface and Point add filters; any other shape type, Face included, sends an
            // empty list.
            switch (selectedFaceShapeType)
            {
                case FaceShapeType.Surface:
                    filter.Add(SelectionFilterEnum.kPartFaceFilter);
                    break;
                case FaceShapeType.Point:
                    filter.Add(SelectionFilterEnum.kWorkPointFilter);
                    filter.Add(SelectionFilterEnum.kSketchPointFilter);
                    break;
            }

            if (handler != null)
                handler.OnBeginSelection(filter, selectedFaceShapeType, false);
        }

        public override void SetEditContext(CaMaterial material, bool isEditing)
        {
            base.SetEditContext(material, isEditing);
            // In edit mode Apply is turned off and OK on, so the material already being edited can
            // be committed at once.
            if (isEditingConnector)
            {
                if  (material.DependentEntity != null)
                    cbSelect.SelectedIndex = (material.DependentEntity is Vector || material.DependentEntity is WorkPoint) ? 0 : 1;
                btApply.Enabled = false;
                btOk.Enabled = true;
            }
        }

        /// <summary>
        /// Enables or disables the OK and Apply buttons.
        /// </summary>
        /// <param name="isEnabled">are the buttons enabled?</param>
        private void SetOKButton(bool isEnabled)
        {
            btApply.Enabled = isEnabled;
            btOk.Enabled = isEnabled;
        }

        private void shape_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo position is shifted by 3 to reach the matching FaceShapeType value.
            selectedFaceShapeType = ((FaceShapeType)(cbSelect.SelectedIndex + 3));
            BeginSelection();
        }

        private bool getDataFromDialog()
        {
            // Rotation is parsed first, so text that is not a number in the current culture
            // changes nothing and is reported as false.
            double rotation;
            if (!double.TryParse(cbRotation.Text, out rotation))
                return false;
            material.Rotation = rotation;
            // Grate is the fallback when neither Cover nor Remove is checked.
            if (rbCover.Checked)
                material.Type = CoverGrateType.Cover;
            else if (rbRemove.Checked)
                material.Type = CoverGrateType.None;
            else
                material.Type = CoverGrateType.Grate;
            return true;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // Get Data from Dialog; a rotation that is no number commits nothing.
            if (!getDataFromDialog())
                return;
            // Feedback
            if (handler != null)
            {
                // Detaching before OnOK stops further irregular-face warnings from reaching this
                // dialog.
                handler.OnIrregularFaceSelected -= this.OnIrregularFaceSelected;
                handler.OnOK(material);
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Feedback
            if (handler != null)
            {
                handler.OnIrregularFaceSelected -= this.OnIrregularFaceSelected;
                handler.OnCancel();
            }
        }

        private void btApply_Click(object sender, EventArgs e)
        {
            // Get Data from Dialog; a rotation that is no number commits nothing.
            if (!getDataFromDialog())
                return;

            // Feedback
            if (handler != null)
                handler.OnApply(material);

            // Restarting selection after Apply keeps the dialog open for the next entity and turns
            // the buttons off until a new material arrives.
            BeginSelection();
        }

        private void btSelect_Click(object sender, EventArgs e)
        {
            BeginSelection();
        }
        #endregion Events

        protected override void OnClosed(EventArgs e)
        {
            if (handler != null)
            {
                // Closing is reported as a cancel; removing a handler that OK or Cancel already
                // removed changes nothing.
                handler.OnIrregularFaceSelected -= this.OnIrregularFaceSelected;
                handler.OnCancel();
            }
            base.OnClosed(e);
        }
    }
}

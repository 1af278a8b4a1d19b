/*
 * Drives a WinForms dialog that places a reference-point connector. The user picks a position
 * through the handler, chooses a point number, and gives a description from a preset list, as free
 * text, or not at all. The number forms the connector key (prefix plus number). The description is
 * made unique against the descriptions of the document's reference connectors, adding a numeric
 * suffix where needed. Text, radio and selection events feed m_description and m_DescriptionMode
 * into OnConnectorUpdate, which gates OK and Apply and writes the name and description onto the
 * base-class connector.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using AdiCtInventorCommon.Data;
using AdiCtInventorCommon.Globals;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Properties;
using UtilitiesPartModeler.Data;

namespace UtilitiesPartModeler.Processor.Dialog
{
    /// <summary>
    /// Adds reference-point numbering and description handling to the shared connector dialog; the
    /// connector being built or edited, the handler and the editing flag all come from
    /// CaConnectorDialog.
    /// </summary>
    public class CaReferencePointDialog : CaConnectorDialog
    {

        // Keep track of selected shape filter type.  Default to any point type.
        FaceShapeType selectedFaceShapeType = FaceShapeType.PtVertexSketchMidPoint;

        /// <summary>
        /// Chooses where the description comes from: None uses the connector key, Preset uses
        /// PointDescriptionList, and Custom uses PointDescriptionTextBox.
        /// </summary>
        enum DescriptionMode
        {
            None,
            Preset,
            Custom,
        }
        /// <summary>
        /// The description currently requested. It is kept up to date by PortName_TextChanged and
        /// DescriptionOption_CheckedChanged and read by OnConnectorUpdate and SetConnectorName.
        /// </summary>
        string m_description;
        /// <summary>
        /// These three flags mirror the option check boxes and reach the connector only in
        /// ConnectorRefStatusUpdate, which runs on OK or Apply.
        /// </summary>
        bool bMoveAttr = false;
        bool bRotateAttr = false;
        bool bConnectAttr = false;
        /// <summary>
        /// When true, OnConnectorUpdate also writes the point number into its text box; the
        /// constructor sets it only around its first OnConnectorUpdate call.
        /// </summary>
        bool bIsInit = false;
        DescriptionMode m_DescriptionMode = DescriptionMode.Preset;
        /// <summary>
        /// The order here must match the order of ShapeCmboBox items, because the selected combo
        /// index is used to index this list.
        /// </summary>
        List<FaceShapeType> m_FaceShapeTypes = new List<FaceShapeType>
            {
                FaceShapeType.PtVertexSketchMidPoint,
                FaceShapeType.PtIntersectiom3Planes,
                FaceShapeType.PtIntersection2Lines,
                FaceShapeType.PtIntersectionPlaneLine,
                FaceShapeType.Center,
                FaceShapeType.PtTorusCenter,
                FaceShapeType.PtCenterSphere,
            };
        AutoCompleteStringCollection m_AutoCompleteSource;
        /// <summary>
        /// Sorted, positive point numbers already used by reference connectors; it is rebuilt by
        /// RefreshReferencePointNumberIndexArray before every numbering decision.
        /// </summary>
        ArrayList m_RefPtIndexArray;
        /// <summary>
        /// Backing field for refPtIndex; a value of zero or less makes the getter compute the next
        /// free number.
        /// </summary>
        int m_refPtIndex;
        /// <summary>
        /// Prefix placed before the number to form a connector key, so point 3 gets the key "P3";
        /// GetReferencePointIndexFrom strips it again when parsing.
        /// </summary>
        string m_KeyPrefix = "P";
        /// <summary>
        /// Captured once in the constructor; isConnectorNameValid checks descriptions against this
        /// manager.
        /// </summary>
        CaConnectorManager m_connMgr;
        /// <summary>
        /// The text box's original colour, restored by AlertPortName once a duplicate description
        /// is cleared.
        /// </summary>
        System.Drawing.Color m_oldTextBoxColor;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel panelMain;
        private System.Windows.Forms.TableLayoutPanel panelButtons;
        private System.Windows.Forms.Label ReferencePointDescription;
        private System.Windows.Forms.ComboBox PointDescriptionList;
        private System.Windows.Forms.TextBox PointDescriptionTextBox;
        private System.Windows.Forms.RadioButton radioButtonNone;
        private System.Windows.Forms.RadioButton radioButtonPreset;
        private System.Windows.Forms.RadioButton radioButtonCustom;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button ApplyBtn;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button ReferencePointNumberPlus;
        private System.Windows.Forms.TextBox ReferencePointNumber;
        private System.Windows.Forms.Button ReferencePointNumberMinus;
        private System.Windows.Forms.Button PickBtn;
        private System.Windows.Forms.ComboBox ShapeCmboBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPick;
        private System.Windows.Forms.Label ShapeSelectedLabel;
        private System.Windows.Forms.Label labelPositionNeeded;
        private System.Windows.Forms.CheckBox refMove;
        private System.Windows.Forms.CheckBox refRotate;
        private System.Windows.Forms.CheckBox refConnect;
        private System.Windows.Forms.Label Options;

        #region Feather 2012

        /// <summary>
        /// Chains to the handler constructor with a null handler.
        /// </summary>
        public CaReferencePointDialog()
            : this(null)
        {
            // This runs after the chained constructor has finished, so it clears any description
            // stored during that constructor's initial event handling.
            m_description = "";
        }
        #endregion

        public CaReferencePointDialog(UtilitiesPartModeler.Processor.Command.IConnectorDialogEventsHandler handler)
            : base(handler)
        {
            // Captured once here. RefreshReferencePointNumberIndexArray reads the active document
            // again on each call, through a local of its own.
            m_connMgr = global::UtilitiesPartModeler.Data.CaDocumentManager.Instance[CaAddInGlobals.Application.ActiveDocument].ConnectorManager
;
            // Any failure during setup is shown in a message box and swallowed, so the dialog can
            // still be created with parts of its setup left undone.
            try
            {
                // Init
                InitializeComponent();

                // This must run before DefaultDescriptionSelection, because that method selects an
                // index in the preset list filled here.
                SetAutoComplete();

                // Combo items are added in m_FaceShapeTypes order, which keeps combo indices and
                // list indices the same.
                for (int i = 0; i < m_FaceShapeTypes.Count; i++)
                {
                    this.ShapeCmboBox.Items.Add(m_FaceShapeTypes[i].AsText());
                }

                m_oldTextBoxColor = this.PointDescriptionTextBox.ForeColor;

                // Initialize ShapeCmboBox already here because other functionalities will fail otherwise.
                this.ShapeCmboBox.SelectedIndex = 0;
                // Setting SelectedIndex above raises SelectedIndexChanged, which may already start
                // a selection; this line sets the filter type directly from the list either way.
                this.selectedFaceShapeType = m_FaceShapeTypes[this.ShapeCmboBox.SelectedIndex];

                // Checking the Preset radio button and setting the list index both raise events
                // that route into OnConnectorUpdate before bIsInit is set.
                DefaultDescriptionSelection();

                bIsInit = true;
                // With bIsInit true, this call also fills in the point number and the connector
                // name for the first time.
                OnConnectorUpdate();
                bIsInit = false;

                //start in pick mode
                BeginSelection();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Merges the built-in descriptions into the autocomplete collection for reference
        /// connectors, skipping entries already present, and fills the preset list with the
        /// built-in entries.
        /// </summary>
        private void SetAutoComplete()
        {
            string[] autoCompleteList = new string[]
                {
                   // inlet
                        "Inlet Bottom",
                        "Inlet Left",
                        "Inlet Right",
                        "Inlet Top",
                        "Inlet Back Center Edge of Grate (or Inlet Bottom Center of Curb Opening)",
                        "Inlet Back Left Corner (at Curb Edge - where appropriate)",
                        "Inlet Back Right Corner (at Curb Edge - where appropriate)",
                        "Inlet Front Left Corner",
                        "Inlet Front Right Corner",
                        "Inlet Road Plane Center",
                        "Inlet Road Plane Left",
                        "Inlet Road Plane Right",
                   
                   //manhole
                        "Underground Structure Back Left Corner",
                        "Underground Structure Back Right Corner",
                        "Underground Structure Front Left Corner",
                        "Underground Structure Front Right Corner",
                        "Underground Structure Inside Bottom Center (useful in pipe placement)",
                   
                   // Culvert End
                        "Headwall Left Lower",
                        "Headwall Left Upper",
                        "Headwall Right Lower",
                        "Headwall Right Upper",
                        "Wingwall Left Lower",
                        "Wingwall Left Upper",
                        "Wingwall Right Lower",
                        "Wingwall Right Upper"
                };

            // The collection is fetched from a manager keyed by the connector type's name;
            // ExpandAutoComplete later adds custom descriptions to the same collection.
            m_AutoCompleteSource = CaAddInModelerGlobals.CaEnvironment.AutoCompleteMngr[ConnectorType.CA_CONNECTOR_REFERENCE.ToString()];

            foreach (string item in autoCompleteList)
            {
                if (!m_AutoCompleteSource.Contains(item))
                {
                    m_AutoCompleteSource.Add(item);
                }
            }

            UpdateCustomSource();

            // The preset list receives only the built-in entries, not the custom descriptions
            // added to the autocomplete collection.
            InitDescriptionList(autoCompleteList);
        }

        /// <summary>
        /// Resets the description to the first unused preset and clears the custom text; it is used
        /// at start-up and after Apply.
        /// </summary>
        private void DefaultDescriptionSelection()
        {
            this.radioButtonPreset.Checked = true;
            this.PointDescriptionList.SelectedIndex = NextAvailablePresetItemIndex();
            this.PointDescriptionTextBox.Text = string.Empty;
        }

        private void UpdateCustomSource()
        {
            this.PointDescriptionTextBox.AutoCompleteCustomSource = m_AutoCompleteSource;
        }

        private void InitDescriptionList(string[] inList)
        {
            this.PointDescriptionList.Items.Clear();
            for (int i = 0; i < inList.Length; i++)
            {
                this.PointDescriptionList.Items.Add(inList[i]);
            }
        }

        /// <summary>
        /// Returns the index of the first preset whose text no reference connector uses as its
        /// description. If every preset is taken it returns 0, so the first item is selected even
        /// though it is a duplicate.
        /// </summary>
        private int NextAvailablePresetItemIndex()
        {
            for (int i = 0; i < this.PointDescriptionList.Items.Count; i++)
            {
                string item = this.PointDescriptionList.Items[i].ToString();
                if (isConnectorNameValid(item))
                {
                    return i;
                }
            }

            return 0;
        }


        /// <summary>
        /// The list is owner-drawn so that presets already used as a description appear in red and
        /// unused ones in black.
        /// </summary>
        private void DescriptionList_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            string text = (sender as ComboBox).Items[e.Index].ToString();
            Brush brush = isConnectorNameValid(text) ? Brushes.Black : Brushes.Red;
            e.Graphics.DrawString(text, (sender as ComboBox).Font, brush, e.Bounds.X, e.Bounds.Y);
        }


        /// <summary>
        /// With mustFind left true, or with a number of zero or less, the given number is ignored
        /// and the next free number is computed, which also updates the minus button. The number is
        /// then shown and used to rename the connector.
        /// </summary>
        private void SetReferencePointNumberText(int refPtNumb = -1, bool mustFind = true)
        {
            if (mustFind || (refPtNumb <= 0))
            {
                refPtNumb = this.GetNexFreeReferencePointNumberIndex();
                this.SwitchPortMinus(refPtNumb);
            }

            this.ReferencePointNumber.Text = refPtNumb.ToString();
            SetConnectorName(this.connector);
        }

        /// <summary>
        /// Enables the minus button only if some number from 1 up to refPtIndex - 1 is unused. For
        /// example, with used numbers {1, 2, 5} and index 6, the numbers 3 and 4 are free, so it is
        /// enabled; with {1, 2} and index 3 it stays disabled.
        /// </summary>
        private void SwitchPortMinus(int refPtIndex)
        {
            this.ReferencePointNumberMinus.Enabled = false;
            for (int i = 1; i < refPtIndex; i++)
            {
                if (!this.m_RefPtIndexArray.Contains(i))
                {
                    this.ReferencePointNumberMinus.Enabled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Returns one more than the highest used number, not the lowest gap: used {1, 2, 5} gives
        /// 6, and no used numbers gives 1. It also stores the result in m_refPtIndex.
        /// </summary>
        private int GetNexFreeReferencePointNumberIndex()
        {
            RefreshReferencePointNumberIndexArray();
            if (this.m_RefPtIndexArray.Count > 0)
            {
                this.m_refPtIndex = Convert.ToInt32(this.m_RefPtIndexArray[this.m_RefPtIndexArray.Count - 1]) + 1;
            }
            else
            {
                this.m_refPtIndex = 1;
            }

            return this.m_refPtIndex;
        }

        /// <summary>
        /// Reads the reference connectors of the currently active document each time and collects
        /// the positive numbers parsed from their names, sorted ascending.
        /// </summary>
        private ArrayList RefreshReferencePointNumberIndexArray()
        {
            CaConnectorManager connMgr;
            connMgr = global::UtilitiesPartModeler.Data.CaDocumentManager.Instance[CaAddInGlobals.Application.ActiveDocument].ConnectorManager
;
            List<CaConnector> connectorList = connMgr.GetConnectors(ConnectorType.CA_CONNECTOR_REFERENCE);
            this.m_RefPtIndexArray = new ArrayList();
            foreach (CaConnector conn in connectorList)
            {
                // A name with no numeric part yields the current m_refPtIndex from
                // GetReferencePointIndexFrom, which is then collected here when positive.
                int refPtValue = this.GetReferencePointIndexFrom(conn.ConnectorName);
                if (refPtValue > 0)
                {
                    this.m_RefPtIndexArray.Add(refPtValue);
                }
            }

            if (this.m_RefPtIndexArray.Count > 0)
            {
                this.m_RefPtIndexArray.Sort();
            }

            return this.m_RefPtIndexArray;
        }

        /// <summary>
        /// The getter computes the next free number whenever the stored value is zero or less, so
        /// reading it can rebuild m_RefPtIndexArray as a side effect.
        /// </summary>
        private int refPtIndex
        {
            get
            {
                if (this.m_refPtIndex <= 0)
                {
                    this.m_refPtIndex = this.GetNexFreeReferencePointNumberIndex();
                }

                return this.m_refPtIndex;
            }

            set
            {
                this.m_refPtIndex = value;
            }
        }

        /// <summary>
        /// Splits the key on ':', '_' and space and scans the pieces from last to first. It removes
        /// the prefix from each piece and returns the first value that parses above zero. "P12"
        /// gives 12. If no piece parses, the result is the current m_refPtIndex; a piece that
        /// parses to zero or less is kept only if no later piece parses.
        /// </summary>
        private int GetReferencePointIndexFrom(string refPtKey)
        {
            int value = this.m_refPtIndex;
            try
            {
                string[] parts = refPtKey.Split(@":_ ".ToCharArray());
                Array.Reverse(parts);
                foreach (string part in parts)
                {
                    try
                    {
                        // Pieces that are not digits once the prefix is removed throw here and are
                        // skipped by the inner catch.
                        value = Int32.Parse(part.Replace(this.m_KeyPrefix, string.Empty), CultureInfo.InvariantCulture);
                        if (value > 0)
                        {
                            break;
                        }
                    }
                    catch (System.Exception)
                    {
                        // do nothing
                    }
                }
            }
            catch (ArgumentException)
            {
                // do nothing, value already m_refPtIndex
            }

            return value;
        }

        /// <summary>
        /// Returns the description the connector had before the call. When not editing, it renames
        /// the connector from the displayed number, sets OrderNumber from that key, and stores a
        /// resolved description; when editing, it changes nothing.
        /// </summary>
        public override string SetConnectorName(CaConnector connector, bool isEditing = false, Document document = null)
        {
            string retval = null;

            if (connector != null)
            {
                retval = connector.ConnectorDescription;

                if (!isEditing)
                {

                    connector.ConnectorName = this.generateConnectorKey();
                    connector.OrderNumber = this.GetReferencePointIndexFrom(connector.ConnectorName);

                    string text = this.m_description;
                    if (!string.IsNullOrEmpty(text))
                    {
                        // None mode, or a description equal to the key, takes the key as it is,
                        // without a suffix.
                        if (m_DescriptionMode == DescriptionMode.None || this.isReferencePointNameEqualDescription(text))
                        {
                            text = connector.ConnectorName;
                        }
                        else
                        {
                            // Appends _1, _2 and so on to the requested text until no reference
                            // connector has that description. For example, if "Inlet Top" and
                            // "Inlet Top_1" are both taken, the result is "Inlet Top_2".
                            string baseName = text;
                            int index = 1;
                            while (!this.isConnectorNameValid(text))
                            {
                                text = string.Format("{0}_{1}", baseName, index);
                                index++;
                            }
                        }

                        if (m_DescriptionMode == DescriptionMode.Custom)
                        {
                            // Writing the suffixed text back into the box raises TextChanged when
                            // the text differs, which runs OnConnectorUpdate again with the
                            // suffixed description.
                            this.PointDescriptionTextBox.Text = text;
                        }

                        connector.ConnectorDescription = text;
                    }
                    else
                    {
                        text = connector.ConnectorName;
                        connector.ConnectorDescription = text;
                    }
                     
                }
            }

            return retval;
        }

        /// <summary>
        /// Compares case-insensitively with the current culture against the name of the base-class
        /// connector.
        /// </summary>
        bool isReferencePointNameEqualDescription(string refPtName)
        {
            return string.Equals(refPtName, connector.ConnectorName, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Builds the key from the number text box, so the box must already show the intended
        /// number before SetConnectorName uses this.
        /// </summary>
        string generateConnectorKey()
        {
            return this.m_KeyPrefix + this.ReferencePointNumber.Text;
        }

        /// <summary>
        /// While editing, every name counts as valid. Otherwise a name is invalid if any reference
        /// connector in m_connMgr has it as its description, compared case-insensitively with the
        /// current culture.
        /// </summary>
        bool isConnectorNameValid(string connName)
        {
            if (this.isEditingConnector == false)
            {
                List<CaConnector> connectorList = this.m_connMgr.GetConnectors(ConnectorType.CA_CONNECTOR_REFERENCE);
                foreach (CaConnector conn in connectorList)
                {
                    if (string.Equals(connName, conn.ConnectorDescription, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        // disables much of the dialog controls
        public override void SetEditContext(CaConnector connector, bool isEditing)
        {
            // The base call runs first so that isEditingConnector and connector reflect the new
            // context before the controls are locked.
            base.SetEditContext(connector, isEditing);

            if (this.isEditingConnector)
            {
                this.ApplyBtn.Visible = false;
                this.OKBtn.Enabled = true;
                // Checking Custom raises DescriptionOption_CheckedChanged, which puts the key into
                // the text box; the next lines then replace it with the stored description.
                this.radioButtonCustom.Checked = true;
                this.radioButtonNone.Enabled = false;
                this.radioButtonPreset.Enabled = false;
                this.radioButtonCustom.Enabled = false;

                this.refMove.Checked = this.connector.IsMovePoint;
                this.refMove.Enabled = false;

                this.refRotate.Checked = this.connector.IsRotatePoint;
                this.refRotate.Enabled = false;

                this.refConnect.Checked = this.connector.IsConnectPoint;
                this.refConnect.Enabled = false;

                this.ShowPositionNeededLabel(false);

                this.PointDescriptionTextBox.Text = this.connector.ConnectorDescription;
                this.PointDescriptionTextBox.Enabled = false;

                if (this.connector.ConnectorDescription != null)
                {
                    // The number comes from the stored connector name, and mustFind is false so
                    // that it is shown as is rather than replaced by the next free number.
                    this.refPtIndex = this.GetReferencePointIndexFrom(this.connector.ConnectorName);
                    this.SetReferencePointNumberText(this.refPtIndex, false);
                    this.ReferencePointNumberMinus.Enabled = false;
                    this.ReferencePointNumberPlus.Enabled = false;
                }
            }
        }

        private void SetOKButton(bool isEnabled)
        {
            this.OKBtn.Enabled = isEnabled;
            this.ApplyBtn.Enabled = isEnabled;
        }

        /// <summary>
        /// Position is ready only when the connector, its DependentPositionEntity and its direction
        /// are all non-null. The name is acceptable in None mode, or when the description is
        /// non-empty and not already used. Editing skips the name check for the buttons.
        /// </summary>
        public override void OnConnectorUpdate()
        {
            bool fNameOK = this.m_DescriptionMode == DescriptionMode.None
                                || (!string.IsNullOrEmpty(m_description) && isConnectorNameValid(m_description));
            bool fPositionOK = (connector != null) && (connector.DependentPositionEntity != null) && (connector.GetDirection() != null);

            if (fPositionOK && (isEditingConnector || fNameOK))
            {
                SetOKButton(true);

                this.ShowPositionNeededLabel(false);
            }
            else
            {
                SetOKButton(false);

                if (!fPositionOK)
                {
                    this.ShowPositionNeededLabel(true);
                }
            }

            // Only the constructor's call enters this branch; later number changes go through the
            // plus and minus handlers.
            if (bIsInit)
            {
                this.SetReferencePointNumberText(this.refPtIndex, false);
            }

            bool bNameExists = false;
            // The connector is renamed only for an acceptable name. A non-empty but duplicate
            // description instead raises the alert, while an empty one clears it.
            if (fNameOK)
            {
                SetConnectorName(this.connector, this.isEditingConnector);
            }
            else if(!string.IsNullOrEmpty(this.m_description))
            {
                bNameExists = true;
            }

            AlertPortName(bNameExists);
        }

        /// <summary>
        /// Switches the tooltip of the active description control between the duplicate warning and
        /// the normal hint. Only the custom text box also turns red; None mode leaves everything
        /// unchanged.
        /// </summary>
        private void AlertPortName(bool enable = false)
        {
            Control uiControl;
            switch (m_DescriptionMode)
            {
                case DescriptionMode.Preset:
                    uiControl = this.PointDescriptionList;
                    break;
                case DescriptionMode.Custom:
                    uiControl = this.PointDescriptionTextBox;
                    break;
                case DescriptionMode.None:
                default:
                    return;
            }

            if (enable)
            {
                this.toolTip1.SetToolTip(
                  uiControl,
                 String.Format(UtilitiesPartModeler.Properties.Resources.Type_ReferencePoint_NameUsedTwice,
                  UtilitiesPartModeler.Properties.Resources.Type_ReferencePoint));

                if (DescriptionMode.Custom == m_DescriptionMode)
                {
                    uiControl.ForeColor = System.Drawing.Color.Red;
                }
            }
            else
            {
                this.toolTip1.SetToolTip(
                    uiControl,
                    String.Format(UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_NamedReferencePoint,
                    UtilitiesPartModeler.Properties.Resources.Type_ReferencePoint));

                if (DescriptionMode.Custom == m_DescriptionMode)
                {
                    uiControl.ForeColor = this.m_oldTextBoxColor;
                }
            }
        }

        private void BeginSelection()
        {
            // Asks the handler to start picking geometry with the filter of the selected point
            // type.
            this.handler.OnBeginSelection(this.selectedFaceShapeType.GetFilter(), this.selectedFaceShapeType, false);
        }

        #region MouseEventHandlers
        private void PickBtn_Click(object sender, System.EventArgs e)
        {
            BeginSelection();
        }

        private void ShapeCmboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is checked against the enum's defined values; the line after the cast then
            // takes the type from m_FaceShapeTypes at the same index.
            if (Enum.IsDefined(typeof(FaceShapeType), this.ShapeCmboBox.SelectedIndex))
            {
                this.selectedFaceShapeType = (FaceShapeType)this.ShapeCmboBox.SelectedIndex;
                this.selectedFaceShapeType = m_FaceShapeTypes[this.ShapeCmboBox.SelectedIndex];

                BeginSelection();
            }
        }

        /// <summary>
        /// The order matters: the custom description is stored for autocomplete and the option
        /// flags are copied onto the connector before the handler receives it.
        /// </summary>
        private void OKBtn_Click(object sender, System.EventArgs e)
        {
            this.ExpandAutoComplete();
            this.ConnectorRefStatusUpdate();
            this.handler.OnOK(this.connector);

        }

        private void CancelBtn_Click(object sender, System.EventArgs e)
        {
            this.handler.OnCancel();
        }


        /// <summary>
        /// After handing the connector over, it moves to the next free number and resets the
        /// description, leaving the dialog ready for another point without closing.
        /// </summary>
        private void ApplyBtn_Click(object sender, System.EventArgs e)
        {
            this.ExpandAutoComplete();
            this.ConnectorRefStatusUpdate();
            this.handler.OnApply(this.connector);

            this.ExpandReferencePointNumberIndex();

            this.DefaultDescriptionSelection();

            //start in pick mode
            BeginSelection();

        }

        /// <summary>
        /// Only a custom description that differs from the connector key, compared
        /// case-insensitively, and is not already present is added, and the text box is then given
        /// the updated source.
        /// </summary>
        private void ExpandAutoComplete()
        {
            //Request added to autocomplete list only if custom name is used.
            if (m_DescriptionMode != DescriptionMode.Custom)
            {
                return;
            }

            string descriptionText = this.PointDescriptionTextBox.Text;
            if (!this.isReferencePointNameEqualDescription(descriptionText)
                && !this.m_AutoCompleteSource.Contains(descriptionText))
            {
                this.m_AutoCompleteSource.Add(descriptionText);
                UpdateCustomSource();
            }
        }

        /// <summary>
        /// Every close of the form, including one that follows OK, reports OnCancel to the handler
        /// before the base handling runs.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            this.handler.OnCancel();
            base.OnClosed(e);
        }

        /// <summary>
        /// Shared by the preset list's SelectedIndexChanged and the text box's TextChanged. The
        /// handler reads from whichever control the current mode uses, so events from the hidden
        /// control still re-run OnConnectorUpdate.
        /// </summary>
        private void PortName_TextChanged(object sender, System.EventArgs e)
        {
            switch (m_DescriptionMode)
            {
                case DescriptionMode.Preset:
                    m_description = this.PointDescriptionList.Text;
                    break;
                case DescriptionMode.Custom:
                    m_description = this.PointDescriptionTextBox.Text;
                    break;
                case DescriptionMode.None:
                    break;
                default:
                    return;
            }
            OnConnectorUpdate();
        }

        private void ReferencePointNumberMinus_Click(object sender, EventArgs e)
        {
            this.ReduceReferencePointNumberIndex();
        }

        /// <summary>
        /// Steps down to the nearest unused number below the current one. For example, from 6 with
        /// {1, 2, 5} used, 5 is taken, so it lands on 4. From 3 with {1, 2} used, it reaches 0 and
        /// stays at 3.
        /// </summary>
        private void ReduceReferencePointNumberIndex()
        {
            this.RefreshReferencePointNumberIndexArray();

            int proposedRefPtIndex = this.refPtIndex;
            proposedRefPtIndex--;

            while (this.m_RefPtIndexArray.Contains(proposedRefPtIndex))
            {
                proposedRefPtIndex--;
                if (proposedRefPtIndex <= 0)
                {
                    proposedRefPtIndex = this.refPtIndex;
                    break;
                }
            }

            this.refPtIndex = proposedRefPtIndex;

            this.SetReferencePointNumberText(refPtIndex, false);
            this.SwitchPortMinus(refPtIndex);
        }

        private void ReferencePointNumberPlus_Click(object sender, EventArgs e)
        {
            this.ExpandReferencePointNumberIndex();
        }


        /// <summary>
        /// Steps up past used numbers: from 2 with {1, 3, 4} used, it tries 3 and 4 and settles on
        /// 5.
        /// </summary>
        private void ExpandReferencePointNumberIndex()
        {
            this.RefreshReferencePointNumberIndexArray();

            this.refPtIndex++;

            while (this.m_RefPtIndexArray.Contains(this.refPtIndex))
            {
                this.refPtIndex++;
            }

            this.SetReferencePointNumberText(refPtIndex, false);
            this.SwitchPortMinus(refPtIndex);
        }


        private void ShowPositionNeededLabel(bool shown)
        {
            this.labelPositionNeeded.Visible = shown;
        }

        /// <summary>
        /// Radio buttons raise CheckedChanged both when checked and when unchecked; only the newly
        /// checked one is handled. The mode is chosen by control Name, so the designer names must
        /// keep matching these strings.
        /// </summary>
        private void DescriptionOption_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton button = sender as RadioButton;
            if (button.Checked)
            {
                this.panelMain.SuspendLayout();

                if (button.Name == "radioButtonNone")
                {
                    this.ShowDescriptionPreset(false);
                    this.ShowDescriptionCustom(false);

                    this.m_description = this.generateConnectorKey();
                    this.m_DescriptionMode = DescriptionMode.None;
                }
                else if (button.Name == "radioButtonPreset")
                {
                    this.ShowDescriptionCustom(false);
                    this.ShowDescriptionPreset(true);

                    this.m_description = this.PointDescriptionList.Text;
                    this.m_DescriptionMode = DescriptionMode.Preset;
                }
                else if (button.Name == "radioButtonCustom")
                {
                    this.ShowDescriptionCustom(true);
                    this.ShowDescriptionPreset(false);

                    // Setting the text raises TextChanged while the old mode is still active, so
                    // m_description is read again from the box on the next line.
                    this.PointDescriptionTextBox.Text = this.generateConnectorKey();
                    this.m_description = this.PointDescriptionTextBox.Text;
                    this.m_DescriptionMode = DescriptionMode.Custom;
                }

                this.panelMain.ResumeLayout(false);
                this.panelMain.PerformLayout();
                OnConnectorUpdate();
            }
        }

        private void ShowDescriptionPreset(bool shown)
        {
            this.PointDescriptionList.Visible = shown;
        }

        private void ShowDescriptionCustom(bool shown)
        {
            this.PointDescriptionTextBox.Visible = shown;
        }

        private void RefConnect_CheckedChanged(object sender, EventArgs e)
        {
            var connectCheckBox = sender as CheckBox;
            this.bConnectAttr = connectCheckBox.Checked;
        }

        private void RefRotate_CheckedChanged(object sender, EventArgs e)
        {
            var refRotateCheckBox = sender as CheckBox;
            this.bRotateAttr = refRotateCheckBox.Checked;
        }

        private void RefMove_CheckedChanged(object sender, EventArgs e)
        {
            var refMoveBox = sender as CheckBox;
            this.bMoveAttr = refMoveBox.Checked;
        }

        /// <summary>
        /// Copies the option flags onto the connector; it requires a non-null connector and is only
        /// called from OK and Apply.
        /// </summary>
        private void ConnectorRefStatusUpdate()
        {
            this.connector.IsMovePoint = bMoveAttr;
            this.connector.IsRotatePoint = bRotateAttr;
            this.connector.IsConnectPoint = bConnectAttr;
        }
        #endregion

        /// <summary>
        /// Dispose the window
        /// </summary>
        /// <param name="disposing">Indicates if the object is disposing</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip, so disposing it releases the tooltip as
            // well.
            if (disposing)
            {
                if (null != this.components)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The preset list is owner-drawn and its SelectedIndexChanged is wired
        /// to PortName_TextChanged. The radio buttons' Name values are the strings
        /// DescriptionOption_CheckedChanged compares against, and the number box is read-only, so
        /// it changes only through the plus and minus buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaReferencePointDialog));
            this.panelMain = new System.Windows.Forms.TableLayoutPanel();
            this.ShapeSelectedLabel = new System.Windows.Forms.Label();
            this.ShapeCmboBox = new System.Windows.Forms.ComboBox();
            this.PickBtn = new System.Windows.Forms.Button();
            this.tableLayoutPick = new System.Windows.Forms.TableLayoutPanel();
            this.labelPositionNeeded = new System.Windows.Forms.Label();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.ReferencePointNumberPlus = new System.Windows.Forms.Button();
            this.ReferencePointNumber = new System.Windows.Forms.TextBox();
            this.ReferencePointNumberMinus = new System.Windows.Forms.Button();
            this.ReferencePointDescription = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PointDescriptionList = new System.Windows.Forms.ComboBox();
            this.PointDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.radioButtonNone = new System.Windows.Forms.RadioButton();
            this.radioButtonPreset = new System.Windows.Forms.RadioButton();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.Options = new System.Windows.Forms.Label();
            this.refMove = new System.Windows.Forms.CheckBox();
            this.refRotate = new System.Windows.Forms.CheckBox();
            this.refConnect = new System.Windows.Forms.CheckBox();
            this.panelMain.SuspendLayout();
            this.tableLayoutPick.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.AutoSize = true;
            this.panelMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelMain.ColumnCount = 5;
            this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.Controls.Add(this.ShapeSelectedLabel, 1, 1);
            this.panelMain.Controls.Add(this.tableLayoutPick, 1, 2);
            this.panelMain.Controls.Add(this.labelPositionNeeded, 1, 3);
            this.panelMain.Controls.Add(this.label1, 1, 5);
            this.panelMain.Controls.Add(this.tableLayoutPanel5, 1, 6);
            this.panelMain.Controls.Add(this.ReferencePointDescription, 1, 8);
            this.panelMain.Controls.Add(this.radioButtonNone, 1, 9);
            this.panelMain.Controls.Add(this.radioButtonPreset, 1, 10);
            this.panelMain.Controls.Add(this.PointDescriptionList, 1, 11);
            this.panelMain.Controls.Add(this.radioButtonCustom, 1, 12);
            this.panelMain.Controls.Add(this.PointDescriptionTextBox, 1, 13);
            this.panelMain.Controls.Add(this.Options, 1, 15);
            this.panelMain.Controls.Add(this.refMove, 1, 16);
            this.panelMain.Controls.Add(this.refRotate, 1, 17);
            this.panelMain.Controls.Add(this.refConnect, 1, 18);
            this.panelMain.Controls.Add(this.panelButtons, 1, 20);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Margin = new System.Windows.Forms.Padding(10);
            this.panelMain.Name = "panelMain";
            this.panelMain.RowCount = 22;
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.panelMain.Size = new System.Drawing.Size(304, 211);
            this.panelMain.TabIndex = 0;
            // 
            // ShapeSelectedLabel
            // 
            this.ShapeSelectedLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ShapeSelectedLabel.AutoSize = true;
            this.ShapeSelectedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain.SetColumnSpan(this.ShapeSelectedLabel, 3);
            this.ShapeSelectedLabel.Location = new System.Drawing.Point(10, 101);
            this.ShapeSelectedLabel.Margin = new System.Windows.Forms.Padding(0);
            this.ShapeSelectedLabel.Name = "ShapeSelectedLabel";
            this.ShapeSelectedLabel.Size = new System.Drawing.Size(284, 13);
            this.ShapeSelectedLabel.TabIndex = 35;
            this.ShapeSelectedLabel.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_SetPosition;
            // 
            // tableLayoutPick
            // 
            this.tableLayoutPick.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPick.AutoSize = true;
            this.tableLayoutPick.ColumnCount = 3;
            this.panelMain.SetColumnSpan(this.tableLayoutPick, 3);
            this.tableLayoutPick.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPick.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tableLayoutPick.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPick.Controls.Add(this.PickBtn, 0, 0);
            this.tableLayoutPick.Controls.Add(this.ShapeCmboBox, 2, 0);
            this.tableLayoutPick.Location = new System.Drawing.Point(10, 66);
            this.tableLayoutPick.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPick.Name = "tableLayoutPick";
            this.tableLayoutPick.RowCount = 1;
            this.tableLayoutPick.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPick.Size = new System.Drawing.Size(284, 25);
            this.tableLayoutPick.TabIndex = 30;
            // 
            // ShapeCmboBox
            // 
            this.ShapeCmboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.ShapeCmboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ShapeCmboBox.FormattingEnabled = true;
            this.ShapeCmboBox.Location = new System.Drawing.Point(47, 114);
            this.ShapeCmboBox.Margin = new System.Windows.Forms.Padding(3, 2, 0, 0);
            this.ShapeCmboBox.Name = "ShapeCmboBox";
            this.ShapeCmboBox.Size = new System.Drawing.Size(230, 21);
            this.ShapeCmboBox.TabIndex = 34;
            this.toolTip1.SetToolTip(this.ShapeCmboBox, global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_SetPositionBy);
            this.ShapeCmboBox.SelectedIndexChanged += new System.EventHandler(this.ShapeCmboBox_SelectedIndexChanged);
            // 
            // PickBtn
            // 
            this.PickBtn.Image = ((System.Drawing.Image)(resources.GetObject("PickBtn.Image")));
            this.PickBtn.Dock = System.Windows.Forms.DockStyle.Top;
            this.PickBtn.Location = new System.Drawing.Point(10, 114);
            this.PickBtn.Margin = new System.Windows.Forms.Padding(3, 1, 0, 0);
            this.PickBtn.MinimumSize = new System.Drawing.Size(27, 23);
            this.PickBtn.Name = "PickBtn";
            this.PickBtn.Size = new System.Drawing.Size(27, 23);
            this.PickBtn.TabIndex = 19;
            this.PickBtn.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_CenterpointLoopEdges;
            this.toolTip1.SetToolTip(this.PickBtn, "Select ");
            this.PickBtn.UseVisualStyleBackColor = true;
            this.PickBtn.Click += new System.EventHandler(this.PickBtn_Click);
            // 
            // labelPositionNeeded
            // 
            this.labelPositionNeeded.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPositionNeeded.AutoSize = true;
            this.labelPositionNeeded.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain.SetColumnSpan(this.labelPositionNeeded, 3);
            this.labelPositionNeeded.Location = new System.Drawing.Point(10, 101);
            this.labelPositionNeeded.Margin = new System.Windows.Forms.Padding(3);
            this.labelPositionNeeded.Name = "labelPositionNeeded";
            this.labelPositionNeeded.Size = new System.Drawing.Size(284, 13);
            this.labelPositionNeeded.ForeColor = SystemColors.ControlDark;
            this.labelPositionNeeded.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_PositionNeeded;
            // 
            // radioButtonNone
            // 
            this.radioButtonNone.AutoSize = true;
            this.radioButtonNone.Location = new System.Drawing.Point(28, 44);
            this.radioButtonNone.Name = "radioButtonNone";
            this.radioButtonNone.Size = new System.Drawing.Size(85, 17);
            this.radioButtonNone.TabIndex = 7;
            this.radioButtonNone.TabStop = true;
            this.radioButtonNone.Text = "None";
            this.radioButtonNone.UseVisualStyleBackColor = true;
            this.radioButtonNone.CheckedChanged += new System.EventHandler(this.DescriptionOption_CheckedChanged);
            // 
            // radioButtonPreset
            // 
            this.radioButtonPreset.AutoSize = true;
            this.radioButtonPreset.Location = new System.Drawing.Point(28, 94);
            this.radioButtonPreset.Name = "radioButtonPreset";
            this.radioButtonPreset.Size = new System.Drawing.Size(85, 17);
            this.radioButtonPreset.TabIndex = 8;
            this.radioButtonPreset.TabStop = true;
            this.radioButtonPreset.Text = "Preset";
            this.radioButtonPreset.UseVisualStyleBackColor = true;
            this.radioButtonPreset.CheckedChanged += new System.EventHandler(this.DescriptionOption_CheckedChanged);
            // 
            // PointDescriptionList
            // 
            this.PointDescriptionList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PointDescriptionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PointDescriptionList.FormattingEnabled = true;
            this.panelMain.SetColumnSpan(this.PointDescriptionList, 4);
            this.PointDescriptionList.Location = new System.Drawing.Point(10, 10);
            this.PointDescriptionList.Margin = new System.Windows.Forms.Padding(20, 0, 10, 0);
            this.PointDescriptionList.Name = "PointDescription";
            this.PointDescriptionList.Size = new System.Drawing.Size(180, 21);
            this.toolTip1.SetToolTip(this.PointDescriptionList, global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_NamedReferencePoint);
            this.PointDescriptionList.DrawMode = DrawMode.OwnerDrawFixed;
            this.PointDescriptionList.DrawItem += new DrawItemEventHandler(DescriptionList_DrawItem);
            this.PointDescriptionList.SelectedIndexChanged += new System.EventHandler(this.PortName_TextChanged);
            // 
            // radioButtonCustom
            // 
            this.radioButtonCustom.AutoSize = true;
            this.radioButtonCustom.Location = new System.Drawing.Point(28, 118);
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.Size = new System.Drawing.Size(85, 17);
            this.radioButtonCustom.TabIndex = 9;
            this.radioButtonCustom.TabStop = true;
            this.radioButtonCustom.Text = "Custom";
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            this.radioButtonCustom.CheckedChanged += new System.EventHandler(this.DescriptionOption_CheckedChanged);
            // 
            // PointDescriptionTextBox
            // 
            this.PointDescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PointDescriptionTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.PointDescriptionTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.panelMain.SetColumnSpan(this.PointDescriptionTextBox, 4);
            this.PointDescriptionTextBox.Location = new System.Drawing.Point(10, 10);
            this.PointDescriptionTextBox.Margin = new System.Windows.Forms.Padding(20, 0, 10, 0);
            this.PointDescriptionTextBox.Name = "PortName";
            this.PointDescriptionTextBox.Size = new System.Drawing.Size(180, 21);
            this.toolTip1.SetToolTip(this.PointDescriptionTextBox, global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_NamedReferencePoint);
            this.PointDescriptionTextBox.TextChanged += new System.EventHandler(this.PortName_TextChanged);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.ColumnCount = 3;
            this.panelMain.SetColumnSpan(this.tableLayoutPanel5, 3);
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.Controls.Add(this.ReferencePointNumberPlus, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.ReferencePointNumber, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.ReferencePointNumberMinus, 0, 0);
            this.tableLayoutPanel5.Location = new System.Drawing.Point(10, 66);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.Size = new System.Drawing.Size(284, 25);
            this.tableLayoutPanel5.TabIndex = 33;
            // 
            // ReferencePointNumberPlus
            // 
            this.ReferencePointNumberPlus.Location = new System.Drawing.Point(66, 3);
            this.ReferencePointNumberPlus.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ReferencePointNumberPlus.MinimumSize = new System.Drawing.Size(22, 22);
            this.ReferencePointNumberPlus.Name = "ReferencePointNumberPlus";
            this.ReferencePointNumberPlus.Size = new System.Drawing.Size(22, 22);
            this.ReferencePointNumberPlus.TabIndex = 2;
            this.ReferencePointNumberPlus.Text = "+";
            this.toolTip1.SetToolTip(this.ReferencePointNumberPlus, global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_GetNextHigherPort);
            this.ReferencePointNumberPlus.UseVisualStyleBackColor = true;
            this.ReferencePointNumberPlus.Click += new System.EventHandler(this.ReferencePointNumberPlus_Click);
            // 
            // ReferencePointNumber
            // 
            this.ReferencePointNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ReferencePointNumber.Location = new System.Drawing.Point(31, 4);
            this.ReferencePointNumber.Margin = new System.Windows.Forms.Padding(3, 4, 3, 0);
            this.ReferencePointNumber.Name = "ReferencePointNumber";
            this.ReferencePointNumber.ReadOnly = true;
            this.ReferencePointNumber.Size = new System.Drawing.Size(29, 20);
            this.ReferencePointNumber.TabIndex = 29;
            this.ReferencePointNumber.TabStop = false;
            this.ReferencePointNumber.Text = "1";
            this.ReferencePointNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.ReferencePointNumber, global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_PortNumberConnection);
            // 
            // ReferencePointNumberMinus
            // 
            this.ReferencePointNumberMinus.Location = new System.Drawing.Point(3, 3);
            this.ReferencePointNumberMinus.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ReferencePointNumberMinus.MinimumSize = new System.Drawing.Size(22, 22);
            this.ReferencePointNumberMinus.Name = "ReferencePointNumberMinus";
            this.ReferencePointNumberMinus.Size = new System.Drawing.Size(22, 22);
            this.ReferencePointNumberMinus.TabIndex = 3;
            this.ReferencePointNumberMinus.Text = "-";
            this.toolTip1.SetToolTip(this.ReferencePointNumberMinus, global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_GetPreviousUnusedPort);
            this.ReferencePointNumberMinus.UseVisualStyleBackColor = true;
            this.ReferencePointNumberMinus.Click += new System.EventHandler(this.ReferencePointNumberMinus_Click);
            // 
            // ReferencePointDescription
            // 
            this.ReferencePointDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ReferencePointDescription.AutoSize = true;
            this.ReferencePointDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain.SetColumnSpan(this.ReferencePointDescription, 3);
            this.ReferencePointDescription.Location = new System.Drawing.Point(10, 10);
            this.ReferencePointDescription.Margin = new System.Windows.Forms.Padding(0);
            this.ReferencePointDescription.Name = "ReferencePointDescription";
            this.ReferencePointDescription.Size = new System.Drawing.Size(284, 13);
            this.ReferencePointDescription.TabIndex = 29;
            this.ReferencePointDescription.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_ReferencePointDesc;
            this.ReferencePointDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelMain.SetColumnSpan(this.label1, 3);
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(10, 53);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(284, 13);
            this.label1.TabIndex = 33;
            this.label1.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_ReferencePointNumber;
            // 
            // panelButtons
            // 
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelButtons.AutoSize = true;
            this.panelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelButtons.ColumnCount = 5;
            this.panelMain.SetColumnSpan(this.panelButtons, 3);
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelButtons.Controls.Add(this.OKBtn, 3, 0);
            this.panelButtons.Controls.Add(this.CancelBtn, 4, 0);
            this.panelButtons.Controls.Add(this.ApplyBtn, 2, 0);
            this.panelButtons.Controls.Add(this.buttonHelp, 0, 0);
            this.panelButtons.Location = new System.Drawing.Point(10, 147);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.RowCount = 1;
            this.panelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelButtons.Size = new System.Drawing.Size(284, 31);
            this.panelButtons.TabIndex = 0;
            // 
            // OKBtn
            // 
            this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OKBtn.Location = new System.Drawing.Point(47, 3);
            this.OKBtn.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.OKBtn.Size = new System.Drawing.Size(75, 25);
            this.OKBtn.TabIndex = 27;
            this.OKBtn.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_Done;
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.Location = new System.Drawing.Point(125, 3);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.RightToLeft = RightToLeft.Yes;
            this.CancelBtn.Size = new System.Drawing.Size(75, 25);
            this.CancelBtn.TabIndex = 26;
            this.CancelBtn.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_Cancel;
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // ApplyBtn
            // 
            this.ApplyBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ApplyBtn.Location = new System.Drawing.Point(206, 3);
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.RightToLeft = RightToLeft.No;
            this.ApplyBtn.Size = new System.Drawing.Size(75, 25);
            this.ApplyBtn.TabIndex = 25;
            this.ApplyBtn.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_Add;
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp.Image")));
            this.buttonHelp.Location = new System.Drawing.Point(3, 3);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(29, 25);
            this.buttonHelp.TabIndex = 24;
            this.buttonHelp.Visible = false;
            // 
            // Options
            // 
            this.Options.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Options.AutoSize = true;
            this.Options.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Options.Location = new System.Drawing.Point(10, 10);
            this.Options.Margin = new System.Windows.Forms.Padding(0);
            this.Options.Name = "Options";
            this.Options.Size = new System.Drawing.Size(284, 13);
            this.Options.TabIndex = 23;
            this.Options.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_Option;
            this.Options.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // refMove
            // 
            this.refMove.AutoSize = true;
            this.refMove.Location = new System.Drawing.Point(10, 0);
            this.refMove.Name = "refMove";
            this.refMove.Size = new System.Drawing.Size(80, 17);
            this.refMove.TabIndex = 22;
            this.refMove.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_Move;
            this.refMove.UseVisualStyleBackColor = true;
            this.refMove.CheckedChanged += new System.EventHandler(this.RefMove_CheckedChanged);
            // 
            // refRotate
            // 
            this.refRotate.AutoSize = true;
            this.refRotate.Location = new System.Drawing.Point(10, 0);
            this.refRotate.Name = "refRotate";
            this.refRotate.Size = new System.Drawing.Size(80, 17);
            this.refRotate.TabIndex = 21;
            this.refRotate.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_Rotate;
            this.refRotate.UseVisualStyleBackColor = true;
            this.refRotate.CheckedChanged += new System.EventHandler(this.RefRotate_CheckedChanged);
            // 
            // refConnect
            // 
            this.refConnect.AutoSize = true;
            this.refConnect.Location = new System.Drawing.Point(10, 0);
            this.refConnect.Name = "refConnect";
            this.refConnect.Size = new System.Drawing.Size(80, 17);
            this.refConnect.TabIndex = 20;
            this.refConnect.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_Connect;
            this.refConnect.UseVisualStyleBackColor = true;
            this.refConnect.CheckedChanged += new System.EventHandler(this.RefConnect_CheckedChanged);
            // 
            // CaReferencePointDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(304, 191);
            this.Controls.Add(this.panelMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 191);
            this.MaximumSize = new System.Drawing.Size(320, 500);
            this.Name = "CaReferencePointDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = global::UtilitiesPartModeler.Properties.Resources.CaReferencePointDialog_ReferencePoint;
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPick.ResumeLayout(false);
            this.tableLayoutPick.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

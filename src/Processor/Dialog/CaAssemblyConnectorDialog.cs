/*
 * A Windows Forms dialog for creating or editing an assembly connector: the user picks a position
 * entity by face shape (center or point), picks or flips a direction, and names the port. Button
 * clicks are forwarded to the inherited handler (selection, preview, OK, apply, cancel), and the
 * connector being edited comes from the base class. Each name change runs OnConnectorUpdate. It
 * enables OK and Apply only when the connector has a position entity and a direction, and either
 * the name is unique or an existing connector is being edited. It also normalizes the name through
 * SetConnectorName or flags a duplicate in red. The constructor has to build the controls before
 * it fills the combo box and the auto-complete list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Configuration;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Properties;
using UtilitiesPartModeler.Processor.Command;
using AdiCtInventorCommon.Globals;
using AdiCtInventorCommon.Data;
using AdiCtInventorCommon.Common;
using System.Text.RegularExpressions;

namespace UtilitiesPartModeler.Processor.Dialog
{
    public class CaAssemblyConnectorDialog : CaConnectorDialog
    {
        /// <summary>
        /// Holds the shape type of the current position selection, taken from m_FaceShapeTypes by
        /// combo index; BeginSelection reads it for the selection filter.
        /// </summary>
        private FaceShapeType selectedFaceShapeType;
        /// <summary>
        /// The order matters: combo item i is the text of element i, so the selected index maps
        /// straight back into this list.
        /// </summary>
        private List<FaceShapeType> m_FaceShapeTypes;
        /// <summary>
        /// The collection the environment's manager returned for the assembly connector type; names
        /// added here are also what PortName suggests.
        /// </summary>
        private AutoCompleteStringCollection m_AutoCompleteSource;
        private CaConnectorManager m_connMgr;
        private string m_oldToolTip;
        /// <summary>
        /// Captured after InitializeComponent so it is the text box's normal color, which
        /// AlertPortName(false) puts back.
        /// </summary>
        private System.Drawing.Color m_oldColor;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel panelMain;
        private System.Windows.Forms.TableLayoutPanel panelButtons;
        private System.Windows.Forms.TableLayoutPanel panelPositioning;
        private System.Windows.Forms.TableLayoutPanel panelPosButtons;
        private System.Windows.Forms.TableLayoutPanel panelPortName;
        private System.Windows.Forms.Button PickBtn;
        private System.Windows.Forms.Button DirectionBtn;
        private System.Windows.Forms.Button DirectionFlipBtn;
        private System.Windows.Forms.Label ShapeSelectedLabel;
        private System.Windows.Forms.ComboBox ShapeCmboBox;
        private System.Windows.Forms.Label PortLabel;
        private System.Windows.Forms.TextBox PortName;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button OKBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Button ApplyBtn;
        private System.Windows.Forms.ToolTip toolTip1;

        public CaAssemblyConnectorDialog() : this((IConnectorDialogEventsHandler)null) { }

        public CaAssemblyConnectorDialog(IConnectorDialogEventsHandler handler) : base(handler)
        {
            this.m_FaceShapeTypes = new List<FaceShapeType>()
            {
                FaceShapeType.Center,
                FaceShapeType.Point
            };
            // Uniqueness checks later use this manager, so names are compared only with connectors
            // of the document active when the dialog was built.
            m_connMgr = CaDocumentManager.Instance[CaAddInGlobals.Application.ActiveDocument].ConnectorManager;
            
            InitializeComponent();

            // Needs PortName to exist, so it must follow InitializeComponent.
            SetAutoComplete();
            for (int i = 0; i < this.m_FaceShapeTypes.Count; ++i)
            {
                ShapeCmboBox.Items.Add(FaceShapeTypeTextExtender.AsText(m_FaceShapeTypes[i]));
            }
            this.m_oldColor = PortName.ForeColor;
            ShapeCmboBox.SelectedIndex = 0;
            // With the name box still empty the name counts as invalid, so OK and Apply start
            // enabled only for an editing connector that already has a position entity and a
            // direction.
            OnConnectorUpdate();
            BeginSelection();
        }

        private void SetAutoComplete()
        {
            // Built-in suggestions; the Contains check keeps repeated dialogs from adding them
            // twice.
            string[] autoCompleteList = {"Connector",
                                         "GrateOrCoverPort",
                                         "PipeOrCulvertPort",
                                         "UndergroundStructurePort"};
            m_AutoCompleteSource = CaAddInModelerGlobals.CaEnvironment.AutoCompleteMngr[ConnectorType.AssemblyConnector.ToString()];
            foreach (string autoCompleteItem in autoCompleteList)
            {
                if (!m_AutoCompleteSource.Contains(autoCompleteItem))
                    m_AutoCompleteSource.Add(autoCompleteItem);
            }
            PortName.AutoCompleteCustomSource = m_AutoCompleteSource;

        }

        /// <summary>
        /// Does nothing for a null connector or while editing. Otherwise it gives a name whose
        /// start matches an auto-complete entry (ignoring case) that entry's spelling, e.g.
        /// "pipeorculvertport2" becomes "PipeOrCulvertPort2". It then appends a counter until the
        /// name is unique. It returns the previous name even when it renames.
        /// </summary>
        public override string SetConnectorName(CaConnector connector, bool isEditing = false, Document document = null)
        {
            if (connector == null)
                return null;
            string oldName = connector.ConnectorName; // Keep the old name to return if nothing happens.
            if (isEditing)  // Not going to change name when editing.
                return oldName;

            string newName = PortName.Text; // Check auto-complete list for an exact match at start of string.
            foreach (string autoCompleteItem in PortName.AutoCompleteCustomSource)
            {
                // Escaping makes entries match literally, and the ^ anchor limits the match to a
                // prefix; the first matching entry in collection order wins.
                Regex autoCompleteMatch = new Regex(string.Format("^{0}", Regex.Escape(autoCompleteItem)),
                    RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                try
                {
                    if (autoCompleteMatch.IsMatch(newName))
                    {
                        // "$" is doubled because Regex.Replace treats it as a substitution marker
                        // in the replacement.
                        newName = autoCompleteMatch.Replace(newName, autoCompleteItem.Replace("$", "$$"));
                        // Assigning the text box raises TextChanged, so OnConnectorUpdate can run
                        // again from inside this method.
                        PortName.Text = newName;
                        break;
                    }
                }
                catch (ArgumentException)
                {
                    /* Do nothing */
                }
            }

            // Check existing objects for name collisions.
            if (!String.IsNullOrEmpty(newName))
            {
                // The suffix always goes on the unnumbered base: if "Connector" and "Connector_1"
                // are taken, the result is "Connector_2", not "Connector_1_1".
                string newNameBase = newName;
                int appendNum = 1;
                while (!isConnectorNameValid(newName))
                {
                    newName = String.Format("{0}_{1}", newNameBase, appendNum);
                    ++appendNum;
                }
                PortName.Text = newName;
                connector.ConnectorName = newName;
            }
            // With empty text the connector keeps its name.
            return oldName;
        }

        private bool isConnectorNameValid(string connName)
        {
            foreach (CaConnector connector in m_connMgr.GetConnectors(ConnectorType.AssemblyConnector))
            {
                // Uniqueness ignores case, so "Port" and "PORT" collide; the connector in the dialog
                // does not collide with itself.
                if (connector != this.connector && connName.Equals(connector.ConnectorName, StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// In edit mode Apply is hidden and the name is read-only. Setting PortName.Text raises
        /// TextChanged, so OnConnectorUpdate runs and can disable OK again if the connector lacks a
        /// position entity or a direction.
        /// </summary>
        public override void SetEditContext(CaConnector connector, bool isEditing)
        {
            base.SetEditContext(connector, isEditing);

            if (isEditingConnector)
            {
                ApplyBtn.Visible = false;
                OKBtn.Enabled = true;
                PortName.Text = this.connector.ConnectorName;
                PortName.Enabled = false;
            }
        }

        /// <summary>
        /// OK and Apply always share one enabled state.
        /// </summary>
        private void SetOKButton(bool isEnabled)
        {
            OKBtn.Enabled = isEnabled;
            ApplyBtn.Enabled = isEnabled;
        }

        public override void OnConnectorUpdate()
        {
            // Empty text counts as invalid without asking the connector manager.
            bool isValidConnName = !string.IsNullOrEmpty(PortName.Text) && isConnectorNameValid(PortName.Text);

            // Make sure we have a valid dependent plane, normal, and either
            // a name or an edit connector.
            if (this.connector != null
                && this.connector.DependentPositionEntity != null
                && this.connector.GetDirection() != null
                && (isEditingConnector || isValidConnName))
                SetOKButton(true);
            else
                SetOKButton(false);

            // If name is valid, check for special changes not handled
            // by the text added event
            bool shouldAlertName = false;
            if (isValidConnName)
            {
                // This updates the name and auto complete list for
                // non text-added related changes, such as direction flip
                SetConnectorName(this.connector, isEditingConnector);
            }
            else if ( // Don't alert if we've got an empty string.
                !String.IsNullOrEmpty(PortName.Text)) 
            {
                shouldAlertName = true; // Name is duplicate, show warning.
            }
            // Runs on every update, so a name that becomes unique or empty clears any earlier
            // alert.
            AlertPortName(shouldAlertName);
        }

        private void AlertPortName(bool enable = false)
        {
            if (enable)
            {
                // The original tooltip is saved here, and AlertPortName(false) restores it. A
                // non-empty m_oldToolTip is what marks an alert as active, and keeps an active
                // alert from overwriting it with its own.
                if (String.IsNullOrEmpty(m_oldToolTip))
                    m_oldToolTip = toolTip1.GetToolTip(PortName);
                // The duplicate message is a format string, filled with the display name of the
                // assembly connector type.
                toolTip1.SetToolTip(PortName, String.Format(Properties.Resources.IDS_Assembly_Connector_Duplicate_Message, Properties.Resources.Type_AssemblyConnector));
                PortName.ForeColor = System.Drawing.Color.Red;
            }
            else if (!String.IsNullOrEmpty(this.m_oldToolTip))
            {
                toolTip1.SetToolTip(PortName, this.m_oldToolTip);
                this.m_oldToolTip = null;
                PortName.ForeColor = this.m_oldColor;
            }
        }

        private void BeginSelection()
        {
            // Uses the filter of the current shape type, so after a combo change the new selection
            // looks for that shape.
            handler.OnBeginSelection(selectedFaceShapeType.GetFilter(), selectedFaceShapeType);
        }

        private void PickBtn_Click(object sender, EventArgs e)
        {
            BeginSelection();
        }

        private void DirectionBtn_Click(object sender, EventArgs e)
        {
            // Selects with the Direction type but leaves selectedFaceShapeType unchanged, so Pick
            // later returns to the chosen position shape.
            FaceShapeType selection = FaceShapeType.Direction;
            handler.OnBeginSelection(selection.GetFilter(), selection, true);
        }

        private void DirectionFlipBtn_Click(object sender, EventArgs e)
        {
            // Without a direction the flip does nothing. Negating every component and toggling
            // ReverseNormal together keeps the two in step, and two flips restore both.
            if (connector.GetDirection() != null)
            {
                Vector3d tmp = connector.Direction;
                tmp.X = -tmp.X;
                tmp.Y = -tmp.Y;
                tmp.Z = -tmp.Z;
                connector.Direction = tmp;
                connector.ReverseNormal = !connector.ReverseNormal;
                handler.OnUpdatePreview();
            }
        }

        private void ShapeCmboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index must also be a defined FaceShapeType value for the change to take effect.
            if (Enum.IsDefined(typeof(FaceShapeType), ShapeCmboBox.SelectedIndex))
            {
                selectedFaceShapeType = (FaceShapeType)ShapeCmboBox.SelectedIndex;
                // The value actually kept comes from the list, e.g. index 1 gives
                // FaceShapeType.Point.
                selectedFaceShapeType = m_FaceShapeTypes[ShapeCmboBox.SelectedIndex];
                BeginSelection();
            }
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            // Stores the typed name as a suggestion before the handler takes the connector.
            ExpandAutoComplete();
            handler.OnOK(connector);
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            handler.OnCancel();
        }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            ExpandAutoComplete();
            handler.OnApply(connector);
            // Clearing the name raises TextChanged, which disables OK and Apply until a new name
            // and position are given; the fresh selection readies the next connector.
            PortName.Text = string.Empty;
            BeginSelection();
        }

        /// <summary>
        /// The Contains check stops the same name from being stored twice.
        /// </summary>
        private void ExpandAutoComplete()
        {
            string name = PortName.Text;
            if (!m_AutoCompleteSource.Contains(name))
                m_AutoCompleteSource.Add(name);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Each close notifies the handler through OnCancel before the base class finishes
            // closing.
            handler.OnCancel();
            base.OnClosed(e);
        }

        private void PortName_TextChanged(object sender, EventArgs e)
        {
            OnConnectorUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it also releases the tooltips.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panelMain stacks the port name (row 0), the positioning controls (row 2) and the dialog
        /// buttons (row 4). Rows 1 and 3 share the extra height at 50% each, keeping those groups
        /// apart when the form grows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaAssemblyConnectorDialog));
            this.panelMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelPositioning = new System.Windows.Forms.TableLayoutPanel();
            this.ShapeCmboBox = new System.Windows.Forms.ComboBox();
            this.ShapeSelectedLabel = new System.Windows.Forms.Label();
            this.panelPosButtons = new System.Windows.Forms.TableLayoutPanel();
            this.DirectionFlipBtn = new System.Windows.Forms.Button();
            this.DirectionBtn = new System.Windows.Forms.Button();
            this.PickBtn = new System.Windows.Forms.Button();
            this.panelPortName = new System.Windows.Forms.TableLayoutPanel();
            this.PortLabel = new System.Windows.Forms.Label();
            this.PortName = new System.Windows.Forms.TextBox();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelMain.SuspendLayout();
            this.panelPositioning.SuspendLayout();
            this.panelPosButtons.SuspendLayout();
            this.panelPortName.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.AutoSize = true;
            this.panelMain.ColumnCount = 1;
            this.panelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelMain.Controls.Add(this.panelPositioning, 0, 2);
            this.panelMain.Controls.Add(this.panelPortName, 0, 0);
            this.panelMain.Controls.Add(this.panelButtons, 0, 4);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Margin = new System.Windows.Forms.Padding(0);
            this.panelMain.Name = "panelMain";
            this.panelMain.RowCount = 5;
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.panelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelMain.Size = new System.Drawing.Size(304, 167);
            this.panelMain.TabIndex = 0;
            // 
            // panelPositioning
            // 
            this.panelPositioning.AutoSize = true;
            this.panelPositioning.ColumnCount = 2;
            this.panelPositioning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelPositioning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelPositioning.Controls.Add(this.ShapeCmboBox, 1, 1);
            this.panelPositioning.Controls.Add(this.ShapeSelectedLabel, 1, 0);
            this.panelPositioning.Controls.Add(this.panelPosButtons, 0, 1);
            this.panelPositioning.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPositioning.Location = new System.Drawing.Point(10, 10);
            this.panelPositioning.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.panelPortName.Margin = new System.Windows.Forms.Padding(10);
            this.panelPositioning.Name = "panelPositioning";
            this.panelPositioning.RowCount = 3;
            this.panelPositioning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelPositioning.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.panelPositioning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelPositioning.Size = new System.Drawing.Size(284, 55);
            this.panelPositioning.TabIndex = 1;
            // 
            // ShapeCmboBox
            // 
            this.ShapeCmboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.ShapeCmboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ShapeCmboBox.FormattingEnabled = true;
            this.ShapeCmboBox.Location = new System.Drawing.Point(112, 20);
            this.ShapeCmboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 10);
            this.ShapeCmboBox.Name = "ShapeCmboBox";
            this.ShapeCmboBox.Size = new System.Drawing.Size(169, 21);
            this.ShapeCmboBox.TabIndex = 30;
            this.toolTip1.SetToolTip(this.ShapeCmboBox, "Set Position by");
            this.ShapeCmboBox.SelectedIndexChanged += new System.EventHandler(this.ShapeCmboBox_SelectedIndexChanged);
            // 
            // ShapeSelectedLabel
            // 
            this.ShapeSelectedLabel.AutoSize = true;
            this.ShapeSelectedLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ShapeSelectedLabel.Location = new System.Drawing.Point(112, 3);
            this.ShapeSelectedLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.ShapeSelectedLabel.Name = "ShapeSelectedLabel";
            this.ShapeSelectedLabel.Size = new System.Drawing.Size(169, 13);
            this.ShapeSelectedLabel.TabIndex = 21;
            this.ShapeSelectedLabel.Text = Properties.Resources.ConnectorDialog_SetPosition;
            // 
            // panelPosButtons
            // 
            this.panelPosButtons.AutoSize = true;
            this.panelPosButtons.ColumnCount = 3;
            this.panelPosButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelPosButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelPosButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelPosButtons.Controls.Add(this.DirectionFlipBtn, 0, 0);
            this.panelPosButtons.Controls.Add(this.DirectionBtn, 0, 0);
            this.panelPosButtons.Controls.Add(this.PickBtn, 0, 0);
            this.panelPosButtons.Location = new System.Drawing.Point(0, 16);
            this.panelPosButtons.Margin = new System.Windows.Forms.Padding(0, 0, 10, 10);
            this.panelPosButtons.Name = "panelPosButtons";
            this.panelPosButtons.RowCount = 1;
            this.panelPosButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelPosButtons.Size = new System.Drawing.Size(99, 29);
            this.panelPosButtons.TabIndex = 31;
            // 
            // DirectionFlipBtn
            // 
            this.DirectionFlipBtn.Image = ((System.Drawing.Image)(resources.GetObject("DirectionFlipBtn.Image")));
            this.DirectionFlipBtn.Location = new System.Drawing.Point(69, 3);
            this.DirectionFlipBtn.MinimumSize = new System.Drawing.Size(27, 23);
            this.DirectionFlipBtn.Name = "DirectionFlipBtn";
            this.DirectionFlipBtn.Size = new System.Drawing.Size(27, 23);
            this.DirectionFlipBtn.TabIndex = 26;
            this.toolTip1.SetToolTip(this.DirectionFlipBtn, Properties.Resources.ConnectorDialog_FlipDirection);
            this.DirectionFlipBtn.UseVisualStyleBackColor = true;
            this.DirectionFlipBtn.Click += new System.EventHandler(this.DirectionFlipBtn_Click);
            // 
            // DirectionBtn
            // 
            this.DirectionBtn.Image = ((System.Drawing.Image)(resources.GetObject("DirectionBtn.Image")));
            this.DirectionBtn.Location = new System.Drawing.Point(36, 3);
            this.DirectionBtn.MinimumSize = new System.Drawing.Size(27, 23);
            this.DirectionBtn.Name = "DirectionBtn";
            this.DirectionBtn.Size = new System.Drawing.Size(27, 23);
            this.DirectionBtn.TabIndex = 25;
            this.toolTip1.SetToolTip(this.DirectionBtn, Properties.Resources.ConnectorDialog_ChangeDirection);
            this.DirectionBtn.UseVisualStyleBackColor = true;
            this.DirectionBtn.Click += new System.EventHandler(this.DirectionBtn_Click);
            // 
            // PickBtn
            // 
            this.PickBtn.Image = ((System.Drawing.Image)(resources.GetObject("PickBtn.Image")));
            this.PickBtn.Location = new System.Drawing.Point(3, 3);
            this.PickBtn.MinimumSize = new System.Drawing.Size(27, 23);
            this.PickBtn.Name = "PickBtn";
            this.PickBtn.Size = new System.Drawing.Size(27, 23);
            this.PickBtn.TabIndex = 19;
            this.PickBtn.Text = Properties.Resources.ConnectorDialog_CenterpointLoopEdges;
            this.toolTip1.SetToolTip(this.PickBtn, Properties.Resources.ConnectorDialog_SelectTooltip);
            this.PickBtn.UseVisualStyleBackColor = true;
            this.PickBtn.Click += new System.EventHandler(this.PickBtn_Click);
            // 
            // panelPortName
            // 
            this.panelPortName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPortName.AutoSize = true;
            this.panelPortName.ColumnCount = 1;
            this.panelPortName.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelPortName.Controls.Add(this.PortLabel, 0, 0);
            this.panelPortName.Controls.Add(this.PortName, 0, 1);
            this.panelPortName.Location = new System.Drawing.Point(10, 76);
            this.panelPortName.Name = "panelPortName";
            this.panelPortName.RowCount = 2;
            this.panelPortName.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelPortName.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelPortName.Size = new System.Drawing.Size(284, 36);
            this.panelPortName.TabIndex = 2;
            // 
            // PortLabel
            // 
            this.PortLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PortLabel.AutoSize = true;
            this.PortLabel.Location = new System.Drawing.Point(0, 0);
            this.PortLabel.Margin = new System.Windows.Forms.Padding(0);
            this.PortLabel.Name = "PortLabel";
            this.PortLabel.Size = new System.Drawing.Size(284, 13);
            this.PortLabel.TabIndex = 29;
            this.PortLabel.Text = Properties.Resources.ConnectorDialog_PortName;
            this.PortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PortName
            // 
            this.PortName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PortName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.PortName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.PortName.Location = new System.Drawing.Point(0, 16);
            this.PortName.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.PortName.Name = "PortName";
            this.PortName.Size = new System.Drawing.Size(284, 20);
            this.PortName.TabIndex = 29;
            this.toolTip1.SetToolTip(this.PortName, Properties.Resources.ConnectorDialog_PortNameConnection);
            this.PortName.TextChanged += new System.EventHandler(this.PortName_TextChanged);
            // 
            // panelButtons
            // 
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelButtons.AutoSize = true;
            this.panelButtons.ColumnCount = 5;
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelButtons.Controls.Add(this.OKBtn, 2, 0);
            this.panelButtons.Controls.Add(this.CancelBtn, 3, 0);
            this.panelButtons.Controls.Add(this.ApplyBtn, 4, 0);
            this.panelButtons.Controls.Add(this.buttonHelp, 0, 0);
            this.panelButtons.Location = new System.Drawing.Point(10, 123);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(10);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.RowCount = 1;
            this.panelButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelButtons.Size = new System.Drawing.Size(284, 34);
            this.panelButtons.TabIndex = 0;
            // 
            // OKBtn
            // 
            this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OKBtn.Location = new System.Drawing.Point(47, 3);
            this.OKBtn.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.OKBtn.Name = "OKBtn";
            this.OKBtn.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.OKBtn.Size = new System.Drawing.Size(75, 28);
            this.OKBtn.TabIndex = 27;
            this.OKBtn.Text = Properties.Resources.ConnectorDialog_OK;
            this.OKBtn.UseVisualStyleBackColor = true;
            this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelBtn.Location = new System.Drawing.Point(125, 3);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CancelBtn.Size = new System.Drawing.Size(75, 28);
            this.CancelBtn.TabIndex = 26;
            this.CancelBtn.Text = Properties.Resources.ConnectorDialog_Cancel;
            this.CancelBtn.UseVisualStyleBackColor = true;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // ApplyBtn
            // 
            this.ApplyBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ApplyBtn.Location = new System.Drawing.Point(206, 3);
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.ApplyBtn.Size = new System.Drawing.Size(75, 28);
            this.ApplyBtn.TabIndex = 25;
            this.ApplyBtn.Text = Properties.Resources.ConnectorDialog_Apply;
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp.Image")));
            this.buttonHelp.Location = new System.Drawing.Point(3, 3);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(29, 28);
            this.buttonHelp.TabIndex = 24;
            // 
            // CaAssemblyConnectorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(304, 167);
            this.Controls.Add(this.panelMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 205);
            this.Name = "CaAssemblyConnectorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = Properties.Resources.ConnectorDialog_AssemblyConnector;
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelPositioning.ResumeLayout(false);
            this.panelPositioning.PerformLayout();
            this.panelPosButtons.ResumeLayout(false);
            this.panelPortName.ResumeLayout(false);
            this.panelPortName.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

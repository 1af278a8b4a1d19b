/*
 * Drives an interactive tool that lets the user pick a part face and override its render style
 * with a cover or grate texture. OnExecute opens a modeless dialog with this command as its
 * handler. The dialog calls OnBeginSelection to enable face picking, and OnSelect validates the
 * pick and writes it into the dialog's material. OnApply and OnOK run ProcessConnection, which
 * builds or reuses a named render style and fills its base and bump images through SetStyleImage.
 * The _material, _isEditing and dialog fields carry state between these calls, and StopCommand
 * clears them, shows any hidden connector graphics again and disposes the dialog.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AdiCtInventorCommon.Data;
using AdiCtInventorCommon.Globals;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Common.Error;
using UtilitiesPartModeler.Common.Log;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Graphics;
using UtilitiesPartModeler.Properties;
using UtilitiesPartModeler.Processor.Dialog;
using Autodesk.ICPSharedContent.Constants;

namespace UtilitiesPartModeler.Processor.Command
{
    public class CaCoverGrateToolCommand : CaInteractiveCommand, IConnectorDialogEventsHandler
    {
        private Document _document;

        /// <summary>
        /// Raised by OnSelectValidate when no center point can be found for the picked face, just
        /// before the pick is rejected.
        /// </summary>
        public event ConnectorCommand_OnIrregularFaceSelected OnIrregularFaceSelected;

        private CaGraphicsConnector _graphicsConnector = null;
        /// <summary>
        /// Connector graphics hidden by LoadEditGraphics while editing; StopCommand makes them
        /// visible again and clears this field.
        /// </summary>
        private GraphicsNode _connectorGraphicsToEdit = null;
        /// <summary>
        /// Most recent pick; OnSelect takes it from the first entry of the selection and later
        /// casts it to a Face.
        /// </summary>
        protected object _selectedEntity;
        /// <summary>
        /// Shape type requested by the dialog; OnSelectValidate accepts picks only while this is
        /// Face.
        /// </summary>
        private FaceShapeType _selectedFaceShapeType = FaceShapeType.Face;
        protected CaGraphicsContext _graphicsContext = null;

        protected CaCoverGrateToolDialog _coverGrateToolDialog = null;
        protected CaMaterial _material = null;
        /// <summary>
        /// When false, each Apply swaps in a fresh default material, so later picks do not change
        /// the face already processed.
        /// </summary>
        protected Boolean _isEditing = false;

        public CaCoverGrateToolCommand(Inventor.Application application) : base(application, CaModelerConstants.CoverGrateToolCommand)
        {

        }

        protected override void StartCommand()
        {
            // The document is captured once here, while CreateDefaultMaterial reads the active
            // document again on each call.
            _document = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument;
            _graphicsConnector = null;
            _isEditing = (_material != null);
            // A material left from a previous run is kept; otherwise a new one bound to the active
            // document is made.
            if (_material == null)
                _material = this.CreateDefaultMaterial();

            _isEditing = false;

            base.StartCommand();

            _graphicsContext = new CaGraphicsContext(_document, interactionEvents);

            // Only the editing path hides the existing connector graphics and rebuilds the
            // graphics context.
            if (_isEditing == true)
            {
                this.LoadEditGraphics();
            }
        }

        public override void StopCommand()
        {
            // Reverses the hiding done by LoadEditGraphics inside its own committed transaction,
            // whether the tool ends through OK or Cancel.
            if (_isEditing == true)
            {
                if (_connectorGraphicsToEdit != null)
                {
                    CaTransactionManager transactionManager =
                        CaAddInModelerGlobals.CaTransactionManager;

                    transactionManager.BeginTransaction(null, null,
                        CaTransactionType.CaTransactionNormal);

                    _connectorGraphicsToEdit.Visible = true;

                    transactionManager.EndTransaction(true);
                    _connectorGraphicsToEdit = null;
                }
            }
            // Preview graphics are removed before the graphics context is refreshed, so the view
            // no longer shows them.
            if (_graphicsConnector != null)
            {
                _graphicsConnector.DestroyGraphics();
                _graphicsConnector = null;
            }
            _graphicsContext.Update();
            base.StopCommand();
            _document = null;
            // Clearing the material makes the next StartCommand begin with a new default material.
            _material = null;
            if (_coverGrateToolDialog != null)
            {
                _coverGrateToolDialog.Dispose();
                _coverGrateToolDialog = null;
            }
        }

        public override void OnPreSelect(object preSelectEntity, out bool doHighlight,
            ObjectCollection morePreSelectEntities, SelectionDeviceEnum selectionDevice, 
            Point modelPosition, Point2d viewPosition, View view)
        {
            // Every entity under the cursor is highlighted; filtering is left to the selection
            // filters and to OnSelectValidate.
            doHighlight = true;
        }

        public override void OnSelect(ObjectsEnumerator justSelectedEntities,
         SelectionDeviceEnum selectionDevice, Point modelPosition,
         Point2d viewPosition, View view)
        {
            // Inventor collections are 1-based, so index 1 is the first picked entity; an empty
            // set is ignored.
            if (justSelectedEntities.Count > 0)
            {
                _selectedEntity = justSelectedEntities[1];

                // A rejected pick leaves the dialog material unchanged, although the entity is
                // still kept in _selectedEntity.
                if(!OnSelectValidate())
                    return;

                CaMaterial material = this._coverGrateToolDialog.Material;
                // The cast relies on the selection filters letting only faces through; any other
                // entity type throws here.
                material.FaceObject = (Inventor.Face)this._selectedEntity;

                material.RefreshGeometry(this._selectedEntity);

                if (this._selectedEntity != null)
                    this.selectEvents.AddToSelectedEntities(this._selectedEntity);

                // After a valid pick, interaction is turned off and the dialog is told to read the
                // updated material.
                DisableInteraction();
                this._coverGrateToolDialog.OnMaterialUpdate();
            }
        }

        public override void OnUnSelect(ObjectsEnumerator unSelectedEntities, SelectionDeviceEnum selectionDevice, Point modelPosition, Point2d viewPosition, View view)
        {
            // An unselect is handled like a selection: the first unselected entity becomes the new
            // pick and goes through the same validation.
            this.OnSelect(unSelectedEntities, selectionDevice, modelPosition, viewPosition, view);
        }

        private void LoadEditGraphics()
        {
            CaEnvironment environment = CaAddInModelerGlobals.CaEnvironment;
            // The connector graphics are looked up by the material's ConnectorId in the active
            // document; if none is found, nothing is hidden.
            _connectorGraphicsToEdit =
               environment.GetGraphicsNode(AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument, _material.ConnectorId);

            if (_connectorGraphicsToEdit != null)
            {
                CaTransactionManager transactionManager =
                    CaAddInModelerGlobals.CaTransactionManager;

                transactionManager.BeginTransaction(null, null,
                    CaTransactionType.CaTransactionNormal);

                // The hiding is committed in a transaction, and StopCommand sets Visible back to
                // true the same way.
                _connectorGraphicsToEdit.Visible = false;
                transactionManager.EndTransaction(true);

                this._graphicsContext = new CaGraphicsContext(this._document, this.interactionEvents);
            }
        }

        public void OnBeginSelection(IList<SelectionFilterEnum> filters, FaceShapeType fType = FaceShapeType.Undefined, bool isDirection = false)
        {
            // Each new selection starts from a fresh default material bound to the active
            // document.
            _material = this.CreateDefaultMaterial();
            // Subscribes to selection events on first use; the second check covers the case where
            // they are still null after subscribing.
            if (this.selectEvents == null)
            {
                SubscribeToEvent(CaInventorInteraction.CaInteractionTypeEnum.kSelection);
            }

            if (this.selectEvents != null)
            {
                this.selectEvents.Enabled = true;
                // Old filters are cleared so that only the filters passed in by the dialog apply
                // to this pick.
                this.selectEvents.ClearSelectionFilter();
                foreach (SelectionFilterEnum filter in filters)
                {
                    this.selectEvents.AddSelectionFilter(filter);
                }
                // When an assembly has an active occurrence, picks are limited to that occurrence.
                if (this._document is AssemblyDocument && (_document as AssemblyDocument).ComponentDefinition != null)
                {
                    ComponentOccurrence occurrence = (_document as AssemblyDocument).ComponentDefinition.ActiveOccurrence;
                    if (occurrence != null)
                    {
                        // select occurrence
                        this.selectEvents.RestrictSelectionToOccurrence = occurrence;
                    }
                }
                // Earlier picks are dropped so that the next OnSelect sees only the new one.
                this.selectEvents.ResetSelections();
            }

            EnableInteraction();
            this.interactionEvents.StatusBarText =
                            Resources.IDS_Interaction_Events_CGTool_StatusBar_Text;

            // The pick is validated against the shape type the dialog asked for.
            _selectedFaceShapeType = fType;
        }

        public virtual void OnEndSelection()
        {
            if (this.selectEvents != null)
            {
                // Disabling and resetting before unsubscribing leaves no old picks behind for the
                // next OnBeginSelection.
                this.selectEvents.Enabled = false;
                this.selectEvents.ResetSelections();
            }

            UnsubscribeFromEvents();
        }

        public void OnApply(CaMaterial material)
        {
            // The style is applied to the material's face right away, whether or not the command
            // is editing.
            ProcessConnection(material);
           
             if (_isEditing == false)
             {
                 // Outside edit mode the dialog gets a fresh material, so the next pick and Apply
                 // start over without touching the face just processed.
                 _material = CreateDefaultMaterial();
                 _coverGrateToolDialog.SetEditContext(_material, _isEditing);

                _graphicsConnector = null;
                 _coverGrateToolDialog.OnMaterialUpdate();
             }
        }

        /// <summary>
        /// The connector overloads of the dialog handler do nothing in this command; only the
        /// material overloads act.
        /// </summary>
        public void OnApply(CaConnector connector)
        {
        }

        public void OnOK(CaMaterial material)
        {
            // OK applies the material and then ends the command, while Cancel ends it without
            // applying.
            ProcessConnection(material);
            StopCommand();
        }

        public void OnOK(CaConnector connector)
        {
        }

        public void OnCancel()
        {
            StopCommand();
        }

        public void OnUpdatePreview()
        {
            UpdateConnectorGraphics();
        }

        /// <summary>
        /// Compares two files byte by byte and returns true when their contents match; identical
        /// path strings return true without either file being opened.
        /// </summary>
        private static bool FileCompare(string file1, string file2)
        {
            if (file1 == file2) return true;
            System.IO.FileStream fs1 = new System.IO.FileStream(file1, FileMode.Open, FileAccess.Read);
            System.IO.FileStream fs2 = new System.IO.FileStream(file2, FileMode.Open, FileAccess.Read);

            // Check the file sizes. If they are not the same, the files
            // are not the same.
            if (fs1.Length != fs2.Length)
            {
                // Close the file
                fs1.Close();
                fs2.Close();

                // Return false to indicate files are different
                return false;
            }

            // Read and compare a byte from each file until either a non-matching set of bytes is found or until the end of file1 is reached.
            int current1;
            int current2;
            // Because the lengths are equal, both reads reach -1 together, so the loop stops at
            // the first differing byte or at end of file. Example: two identical 3-byte files give
            // three matching bytes, then -1 and -1, a difference of 0, and true.
            do
            {
                // Read one byte from each file.
                current1 = fs1.ReadByte();
                current2 = fs2.ReadByte();
            } while ((current1 == current2) && (current1 != -1));

            // Close the files.
            fs1.Close();
            fs2.Close();

            // Return the success of the comparison. "file is -1" is
            // ultimately the deciding factor.
            return (current1 - current2 == 0);
        }

        /// <summary>
        /// Fills one image of a render style from the image library: imgType "base" sets the
        /// texture and "bump" sets the bump map. Nothing happens unless a style, a type name and a
        /// form mnemonic are all given and the source image exists.
        /// </summary>
        private void SetStyleImage(CaMaterial material, RenderStyle useStyle = null, string imgType = "base",
            String typeName = null, String formMnemonics = null)
        {
            string imgTypeSuffix = ".jpg";
            if (useStyle != null && !string.IsNullOrEmpty(typeName) && !string.IsNullOrEmpty(formMnemonics))
            {
                // Example: typeName "Cover", formMnemonics "S" and imgType "base" look for
                // Cover.Default.S.base.jpg in the Cover, Default, S folder under the image path.
                string path = System.IO.Path.Combine(ProductConstants.KameleonImagePath,
                                            typeName, "Default", formMnemonics);

                // Material.Default.<ut selection>.R.xxx = fullname
                string fileMiddleName = string.Format("{0}.Default.{1}.",
                                        typeName, formMnemonics);
                string fileName = string.Format("{0}{1}{2}", fileMiddleName,
                                                   imgType, imgTypeSuffix);
                string filePath = System.IO.Path.Combine(path, fileName);
                String ddsFilePath = filePath;
                if (System.IO.File.Exists(filePath))    //image
                {
                    String destPath = ddsFilePath = System.IO.Path.Combine(ProductConstants.InventorTextureSurfacePath, fileName);
                    // The image is copied into the texture folder only when it is missing there or
                    // its bytes differ, so repeated applies reuse the existing copy.
                    if (!System.IO.File.Exists(destPath) || !FileCompare(filePath, destPath))
                    {
                        System.IO.File.Copy(filePath, destPath, true);
                    }

                    if (imgType.Equals("base"))
                    {
                        useStyle.TextureFilename = destPath;
                    }
                    else if (imgType.Equals("bump"))
                    {
                        useStyle.BumpMapImageFilename = destPath;
                    }

                    // At this point ddsFilePath equals destPath, so the image size is read from
                    // the copied file.
                    System.Drawing.Image img =  System.Drawing.Image.FromFile(ddsFilePath);
                    // Pixels divided by pixels per inch give inches, and times 2.54 give
                    // centimeters; example: 300 pixels at 96 dpi is 3.125 inches, about 7.94 cm.
                    double imgWidth = (double)img.Width / img.HorizontalResolution * 2.54;
                    double imgHeigth = (double)img.Height / img.VerticalResolution * 2.54;
                    img.Dispose();

                    // A zero width would divide by zero below, so it falls back to 1.
                    if (imgWidth == 0)
                        imgWidth = 1;

                    // The scale is the number of image widths that fit the material length;
                    // example: a length of 15.875 with a 7.9375-wide image gives 2. Results that
                    // are not positive fall back to 1.
                    double utWidth = material.Length / imgWidth ;

                    double rotation = CaUtils.DegreeToRadian(material.Rotation);

                    if (utWidth <= 0)
                        utWidth = 1;

                    if (imgType.Equals("base"))
                    {
                        useStyle.TextureScale = utWidth;
                        useStyle.TextureRotation = rotation;
                    }
                    else if (imgType.Equals("bump"))
                    {
                        // A bump scale above 10 removes the bump map instead of applying it, and
                        // the base texture is left as it is.
                        if(utWidth > 10)
                        {
                            useStyle.BumpMapImageFilename = string.Empty;
                            return;
                        }

                        useStyle.BumpMapScale = utWidth;
                        useStyle.BumpMapRotation = rotation;
                    }                
                }
            }
        }

        private void ProcessConnection(CaMaterial material)
        {
            // For type None, the face's render style is set from the numeric style source with no
            // style object, and no style is built.
            if (material.Type == CoverGrateType.None)
            {
                material.FaceObject.SetRenderStyle((StyleSourceTypeEnum)37125,
                                                    System.Type.Missing);
                return;
            }

            String formName = "Grate";
            if (material.Type == CoverGrateType.Cover)
            {
                formName = "Cover";
            }

            // Style names are made per type and per face, for example Cover.Default. followed by
            // the face's internal name.
            String materialName = string.Format("{0}.Default.{1}",
                                                       formName, material.FaceObject.InternalName);
            RenderStyles sytles = material.Document.RenderStyles;
            RenderStyle style = null;
            try
            {
                // If Add throws, the existing style with the same name is searched for and reused;
                // when none matches, style stays null and SetStyleImage does nothing.
                style = sytles.Add(materialName);
            }
            catch (Exception)
            {
                foreach (RenderStyle existStyle in sytles)
                {
                    if (existStyle.Name.Equals(materialName))
                    {
                        style = existStyle;
                        break;
                    }
                }
            }
            String typeFormMne = null;
            // Round maps to O, Square to S and every other form to R; the letter selects both the
            // image folder and the file name.
            switch (material.Form)
            {
                case CoverGrateForm.Round:
                    typeFormMne = "O";
                    break;
                case CoverGrateForm.Square:
                    typeFormMne = "S";
                    break;
                default:
                    typeFormMne = "R";
                    break;

            }
            // The base texture is set first, then the bump map, both with the same type, form and
            // scaling.
            SetStyleImage(material, style, "base", formName, typeFormMne);
            SetStyleImage(material, style, "bump", formName, typeFormMne);

            // attach render style
            material.FaceObject.SetRenderStyle(StyleSourceTypeEnum.kOverrideRenderStyle, style);
        }

        private void UpdateConnectorGraphics()
        {
            _graphicsContext.Update();
        }

        /// <summary>
        /// Create default material bound to the active document.
        /// </summary>
        /// <returns>Material</returns>
        public CaMaterial CreateDefaultMaterial()
        {
            CaMaterial material = new CaMaterial();

            material.Document = AdiCtInventorCommon.Globals.CaAddInGlobals.Application.ActiveDocument;

            return material;
        }

        #region Inventor Command

        protected override void OnExecute(NameValueMap context)
        {
            // Executing again while the command runs only brings the existing dialog back to the
            // front.
            if (this.commandIsRunning == true && this._coverGrateToolDialog != null)
            {
                this._coverGrateToolDialog.Show();
                this._coverGrateToolDialog.Focus();
                return;
            }

            base.OnExecute(context);
            // The dialog reports back to this command and receives the current material and
            // editing flag before it is shown modeless on top, with no taskbar entry.
            _coverGrateToolDialog = new CaCoverGrateToolDialog(this);
            _coverGrateToolDialog.SetEditContext(_material, _isEditing);
            _coverGrateToolDialog.Activate();
            _coverGrateToolDialog.TopMost = true;
            _coverGrateToolDialog.ShowInTaskbar = false;
            _coverGrateToolDialog.Show();
        }
        #endregion
        #region private
        protected bool OnSelectValidate()
        {
            // Only the Face shape type passes; OnBeginSelection stores Undefined when fType is
            // omitted, and then every pick is rejected.
            if(_selectedFaceShapeType != FaceShapeType.Face)
                return false;

            try
            {
                // A face with no computable center point counts as irregular: a null result or any
                // exception raises OnIrregularFaceSelected and rejects the pick.
                if (AdiCtInventorCommon.Common.MathUtilities.GetCenterPoint(_selectedEntity) == null)
                    throw new Exception(); 
            }
            catch(Exception)
            {
                if(OnIrregularFaceSelected != null)
                    OnIrregularFaceSelected();
                return false;
            }

            return true;
        }
        #endregion
    }
}

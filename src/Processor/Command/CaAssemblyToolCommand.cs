/*
 * Builds an Inventor assembly from a JSON definition file that the user picks. The file is parsed
 * into nested dictionaries, and the active assembly document is saved under a GUID name in an
 * output folder. The definition's properties, shapes and constraints then become user parameters,
 * part occurrences with iLogic rules, mate and angle constraints, and extra cut-out occurrences,
 * in that order. StartCommand runs InitAssemblyAutoGenerate, GenerateNow and Save in sequence;
 * each step reads fields the earlier ones set, such as the parsed data, output folder, base name,
 * template GUID and length unit. AddiPartOccurrence serves both the shape pass and the cut-out
 * pass: it advances a diagonal placement offset, collects script rules and records prefixed copies
 * that Save copies again from their sources. Save exports preview images and an XML parameter
 * file, renames the definition file with an IamDef_Done extension and writes the updated JSON into
 * it, then saves the assembly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Inventor;
using Matrix = Inventor.Matrix;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Processor.Dialog;
using AdiCtInventorCommon.Globals;
using Autodesk.iLogic.Interfaces;
using System.Globalization;
using Autodesk.Infrastructure.ContentTools.Storage;
using Newtonsoft.Json;

namespace UtilitiesPartModeler.Processor.Command
{
    /// <summary>
    /// Auto generater for Inventor Assemblies
    /// </summary>
    class CaAssemblyToolCommand : CaCommand, IClosableDialogEventsHandler
    {
        /// <summary>
        /// When true, each shape file is copied into the output folder and the copy is placed; when
        /// false, the source file is placed directly.
        /// </summary>
        private bool m_copyOc = true;
        /// <summary>
        /// Maps the copy path of each prefixed occurrence to its source path. AddiPartOccurrence
        /// fills it, GenerateNow resets it to null, and Save copies each source over its copy again
        /// after the assembly is saved.
        /// </summary>
        private Dictionary<string, string> dblCopy;

        /// <summary>
        /// Parsed definition file, with nested objects as dictionaries. It stays null when reading
        /// or parsing fails, and then GenerateNow does nothing.
        /// </summary>
        private Dictionary<string, object> m_jsonData;
        private string m_defFileName;
        /// <summary>
        /// Output folder. It starts as the system temp path, and GenerateNewAssemblyFile replaces
        /// it with a per-definition subfolder only while it still equals that path.
        /// </summary>
        private string m_fileNamePath;
        /// <summary>
        /// Parameter rules gathered from shape properties during placement; written into the
        /// exported XML only when the list is not empty.
        /// </summary>
        private List<ArrayOfScript.Script.Rule> m_scriptRules;
        /// <summary>
        /// Base name for the exported images and XML; after the assembly is saved it is the
        /// template GUID text.
        /// </summary>
        private string m_fileNameNoExt;
        /// <summary>
        /// GUID that names the assembly file and its folder; ShapeId exposes it as text, and Save
        /// writes it back as "Id".
        /// </summary>
        private Guid m_templateGuid;
        private string m_ScriptDescription;
        private string m_fileName;
        /// <summary>
        /// Running placement offset, in the host's internal length unit, applied to x, y and z of
        /// each new occurrence; it is reset to zero for a grounded one.
        /// </summary>
        private double m_oStep;
        /// <summary>
        /// Step added to m_oStep after each placement. It is set only while not above zero, from
        /// the first numeric length property, as 1.5 times its value in centimetres.
        /// </summary>
        private double m_oMove;
        private IiLogicAutomation m_iLogicAuto;

        private UnitsTypeEnum m_LengthUnits = UnitsTypeEnum.kMillimeterLengthUnits;
        private UnitsTypeEnum m_MassUnits = UnitsTypeEnum.kKilogramMassUnits;
        /// <summary>
        /// Unit text used for length properties and pattern distances; any value other than "in" is
        /// scaled as millimetres.
        /// </summary>
        private string m_UnitDefString = "mm";

        public CaAssemblyToolCommand(Inventor.Application application)
            : base(application, CaModelerConstants.AssemblyToolCommand)
        {
        }

        /// <summary>
        /// Disables the command button while it runs. Generation and saving happen only after the
        /// user confirms a file; StopCommand at the end enables the button again on every path.
        /// </summary>
        protected override void StartCommand()
        {
            base.StartCommand();
            ButtonDefinition.Enabled = false;

            // Defaults only: the random base name survives only if GenerateNewAssemblyFile fails
            // before it saves the document.
            this.m_fileNamePath = System.IO.Path.GetTempPath();
            this.m_fileNameNoExt = System.Guid.NewGuid().ToString();

            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                InitialDirectory = System.IO.Path.GetTempPath(),
                Title = Properties.Resources.ID_selectIamDefFileDialogTitle,
                DefaultExt = "IamDef",
                Filter = CaModelerConstants.selectIamDefFileDialogFilter,
                FilterIndex = 1,
                RestoreDirectory = true,
                CheckPathExists = true,
                Multiselect = false
            };

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_defFileName = openFileDialog.FileName;
                try
                {
                    // No output file is passed, so the folder stays the temp path and
                    // GenerateNewAssemblyFile creates the per-definition subfolder.
                    InitAssemblyAutoGenerate(m_defFileName, null, m_copyOc);
                    // A null m_jsonData means reading failed and InitAssemblyAutoGenerate has
                    // already shown its message. Save runs only when every generation step
                    // returned true.
                    if (m_jsonData != null && GenerateNow())
                    {
                        Save();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by a generation step end up here (for example a definition
                    // without a "Properties" key), so the flag that GenerateNow raised is cleared
                    // here.
                    CaAddInGlobals.IsAssemblyGeneration = false;
                    MessageBox.Show("Error: Could not read file from disk. \n\nOriginal error: \n" + ex.Message);
                }
            }

            // Runs after a cancelled dialog, a failed generation or a success alike.
            StopCommand();
        }

        /// <summary>
        /// Nested JSON objects become dictionaries, as the generation code reads them.
        /// </summary>
        private static Dictionary<string, object> ToDictionary(Newtonsoft.Json.Linq.JObject json)
        {
            // Recursion turns each JObject value into a dictionary and each JValue into its raw
            // value, such as a string, long, double, bool or null; arrays stay as JToken objects.
            // Example: {"A":{"B":1}} gives A mapped to a dictionary whose B is the long 1.
            return System.Linq.Enumerable.ToDictionary(json.Properties(), p => p.Name, p => p.Value is Newtonsoft.Json.Linq.JObject o ? ToDictionary(o) : p.Value is Newtonsoft.Json.Linq.JValue v ? v.Value : (object)p.Value);
        }

        /// <summary>
        /// Clears and reloads the definition. On a read or parse error the message is shown and
        /// m_jsonData stays null. The script rule list is replaced in every case, so rules from an
        /// earlier run never reach the next XML.
        /// </summary>
        private void InitAssemblyAutoGenerate(string defFileName, string outFile = null, bool copyOc = true)
        {
            this.m_defFileName = defFileName;
            this.m_jsonData = null;

            try
            {
                using (StreamReader reader = new StreamReader(defFileName))
                {
                    string alljson = reader.ReadToEnd();
                    this.m_jsonData = ToDictionary(Newtonsoft.Json.Linq.JObject.Parse(alljson));
                }

                this.m_fileNamePath = System.IO.Path.GetTempPath();
                // Example: outFile "D:\out\Frame.iam" gives folder "D:\out" and base name "Frame".
                // The base name is later replaced by the GUID when GenerateNewAssemblyFile saves;
                // the folder, no longer the temp path, skips subfolder creation.
                if (!string.IsNullOrEmpty(outFile))
                {
                    m_fileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(outFile);
                    m_fileNamePath = System.IO.Path.GetFullPath(System.IO.Path.GetDirectoryName(outFile));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: Could not read file from disk. \n\nOriginal error: \n" + ex.Message);
            }

            m_scriptRules = new List<ArrayOfScript.Script.Rule>();
        }

        /// <summary>
        /// Public entry that builds the content of the active assembly from m_jsonData; returns
        /// true only when every step succeeded.
        /// </summary>
        public bool GenerateNow()
        {
            // Cleared so that Save copies again only files recorded in this run.
            dblCopy = null;
            if (this.m_jsonData != null)
            {
                Dictionary<string, ComponentOccurrence> oaddedOC = null;
                if (GenerateNewAssemblyFile())
                {
                    CaAddInGlobals.IsAssemblyGeneration = true;
                    // GenerateNewAssemblyFile has already saved the active document under its new
                    // name; it returns false when that document is not an assembly.
                    AssemblyDocument oDoc = CaAddInGlobals.Application.ActiveDocument as AssemblyDocument;
                    UserParameters uparameters = oDoc.ComponentDefinition.Parameters.UserParameters;
                    AssemblyComponentDefinition oAsmCompDef = oDoc.ComponentDefinition;

                    // Order matters: user parameters come first because property expressions and
                    // the calc lookups in AddiPartOccurrence refer to them. Occurrences must be in
                    // oaddedOC before SetConstrains and AddCutOutParts look them up by shape key.
                    // The first step that returns false stops the chain.
                    if (GenerateProperties(this.m_jsonData["Properties"] as Dictionary<string, object>, uparameters, m_UnitDefString))
                        if (AddiParts(this.m_jsonData, oDoc, m_fileNameNoExt, uparameters, out oaddedOC))
                            if (SetConstrains(oaddedOC, this.m_jsonData, oDoc))
                                if (AddCutOutParts(this.m_jsonData, oDoc, m_fileNameNoExt, oaddedOC, oAsmCompDef, uparameters))
                                {
                                    UtilitiesPartModeler.Common.CaUtils.AdjustCamera();
                                    oDoc.Update();
                                    CaAddInGlobals.IsAssemblyGeneration = false;
                                    return true;
                                }
                }
                // Reached when any step returned false; the flag is cleared before returning
                // false.
                CaAddInGlobals.IsAssemblyGeneration = false;
            }
            return false;
        }

        /// <summary>
        /// Generates a new Inventor Assembly file
        /// </summary>
        private bool GenerateNewAssemblyFile()
        {
            // Chooses the template GUID, description, output folder, file name and units, then
            // saves the active assembly document. Any exception shows a message and returns false.
            try
            {
                m_templateGuid = Guid.Empty;
                try
                {
                    // A missing "Id" key throws and is swallowed; a value that is not a GUID
                    // leaves Guid.Empty.
                    if (!Guid.TryParse(m_jsonData["Id"].ToString(), out m_templateGuid))
                    {
                        m_templateGuid = Guid.Empty;
                    }
                }
                catch
                {

                }
                // Fallback: the definition file name if it parses as a GUID, otherwise a fresh
                // GUID.
                if (m_templateGuid == Guid.Empty)
                {
                    string strFileName = System.IO.Path.GetFileNameWithoutExtension(m_defFileName);
                    if (Guid.TryParse(strFileName, out Guid tGuid))
                    {
                        m_templateGuid = tGuid;
                    }
                    else
                    {
                        m_templateGuid = Guid.NewGuid();
                    }
                }

                // The description defaults to the trimmed file name; a non-null "Description"
                // value replaces it.
                m_ScriptDescription = System.IO.Path.GetFileNameWithoutExtension(m_defFileName).Trim();

                if (m_jsonData.TryGetValue("Description", out object jDescription) && jDescription != null)
                {
                    m_ScriptDescription = jDescription.ToString();
                }

                // Example: with the temp path, "Bracket.IamDef" and GUID g, the folder becomes
                // "<temp>\Bracket {g}", because the doubled braces in the format write literal
                // braces around the GUID.
                if (m_fileNamePath == System.IO.Path.GetTempPath())
                {
                    m_fileNamePath = System.IO.Path.Combine(m_fileNamePath, string.Format("{0} {{{1}}}", System.IO.Path.GetFileNameWithoutExtension(m_defFileName).Trim(), m_templateGuid.ToString()));
                    if (!System.IO.Directory.Exists(m_fileNamePath))
                    {
                        System.IO.Directory.CreateDirectory(m_fileNamePath);
                    }
                }


                AssemblyDocument oDoc = CaAddInGlobals.Application.ActiveDocument as AssemblyDocument;

                try
                {
                    // SaveAs with false saves the document itself, not a copy, under "<g>.iam", so
                    // later saves of this document go to that file.
                    m_fileName = System.IO.Path.Combine(m_fileNamePath, string.Format("{0}.{1}", m_templateGuid.ToString(), "iam"));
                    oDoc.SaveAs(m_fileName, false);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not generate assembly file. \n\nOriginal error: \n" + ex.Message);
                    return false;
                }
                // From here the base name is the GUID, shared by the images and XML that
                // ExportXmlPng writes.
                m_fileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(m_fileName);

                try
                {
                    // A missing "LengthUnit" key falls back to the text of the document's current
                    // length unit.
                    m_UnitDefString = this.m_jsonData["LengthUnit"].ToString();
                }
                catch (Exception)
                {
                    m_UnitDefString = CaUtils.StringFromInventorUnit(oDoc.UnitsOfMeasure.LengthUnits);
                }


                // Only "mm" and "in" change the unit fields; any other text keeps their defaults
                // or the values from an earlier run, while m_UnitDefString still holds that text.
                if (m_UnitDefString == "mm")
                {
                    m_LengthUnits = UnitsTypeEnum.kMillimeterLengthUnits;
                    m_MassUnits = UnitsTypeEnum.kKilogramMassUnits;
                }
                else if (m_UnitDefString == "in")
                {
                    m_LengthUnits = UnitsTypeEnum.kInchLengthUnits;
                    m_MassUnits = UnitsTypeEnum.kLbMassMassUnits;
                }

                // Applies the chosen length and mass units and degree angles to the new document.
                oDoc.UnitsOfMeasure.LengthUnits = m_LengthUnits;
                oDoc.UnitsOfMeasure.AngleUnits = UnitsTypeEnum.kDegreeAngleUnits;
                oDoc.UnitsOfMeasure.MassUnits = m_MassUnits;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: Could not generate assembly file. \n\nOriginal error: \n" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Full path of the .iam file saved by GenerateNewAssemblyFile; Save stores it in the JSON.
        /// </summary>
        public string AssemblyFileName
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        /// <summary>
        /// Exports first. Only when the export succeeds does it rename and rewrite the definition
        /// file, save the assembly and replay the recorded copies; otherwise it returns false
        /// without touching files.
        /// </summary>
        public bool Save(string fileName = null)
        {
            AssemblyDocument oDoc = CaAddInGlobals.Application.ActiveDocument as AssemblyDocument;
            if (ExportXmlPng(m_fileNamePath, m_fileNameNoExt, oDoc, m_defFileName))
            {
                // Example: "C:\defs\Bracket.IamDef" becomes "C:\defs\Bracket.IamDef_Done". An
                // existing file with that name is deleted first, because File.Move throws when the
                // destination exists.
                string daFile = System.IO.Path.GetFullPath(System.IO.Path.ChangeExtension(m_defFileName, "IamDef_Done"));
                if (System.IO.File.Exists(daFile))
                    System.IO.File.Delete(daFile);

                System.IO.File.Move(m_defFileName, daFile);


                // Because GenerateNewAssemblyFile reads "Id" first, running again on this JSON
                // reuses the same GUID.
                m_jsonData["Id"] = ShapeId;
                m_jsonData["AssemblyFileName"] = m_fileName;

                // StreamWriter replaces the content of the moved file with the serialized
                // dictionaries.
                using (StreamWriter writer = new StreamWriter(daFile))
                {
                    var newdata = JsonConvert.SerializeObject(m_jsonData);

                    writer.Write(newdata);

                }

                // Save2 with true also saves the dependent part documents.
                oDoc.Save2(true);

                // After the save, each recorded prefixed copy is overwritten from its source file
                // and set writable.
                if (this.dblCopy != null)
                {
                    foreach (KeyValuePair<string, string> item in dblCopy)
                    {
                        System.IO.File.Copy(item.Value, item.Key, true);
                        FileInfo fi = new FileInfo(item.Key);
                        if (fi.IsReadOnly)
                        {
                            fi.IsReadOnly = false;
                        }

                    }
                }


                return true;
            }
            return false;
        }

        /// <summary>
        /// Text form of the template GUID; setting text that is not a GUID stores Guid.Empty.
        /// </summary>
        public string ShapeId
        {
            get { return m_templateGuid.ToString(); }
            set
            {
                if (!Guid.TryParse(value, out m_templateGuid))
                {
                    m_templateGuid = Guid.Empty;
                }

            }
        }


        /// <summary>
        /// Runs the full Save (export, rename, JSON rewrite and assembly save) before the base
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            this.Save();
            base.Dispose();
        }

        /// <summary>
        /// Places the shape named by "GroundedPart" first, grounded, then every other shape
        /// ungrounded, storing each occurrence under its shape key. Without "Shapes" it returns
        /// true with an empty map. Without "GroundedPart" the dictionary lookup with a null key
        /// throws, so a message is shown, nothing is placed and false is returned.
        /// </summary>
        private bool AddiParts(Dictionary<string, object> m_jsonData, AssemblyDocument doc, string fileNameNoExt, UserParameters uparameters, out Dictionary<string, ComponentOccurrence> addedOC)
        {
            bool addedOk = true;
            addedOC = new Dictionary<string, ComponentOccurrence>();
            if (m_jsonData.ContainsKey("Shapes"))
            {
                Dictionary<string, object> allShapes = m_jsonData["Shapes"] as Dictionary<string, object>;
                string firstShape = null;
                try
                {
                    firstShape = m_jsonData["GroundedPart"].ToString();
                }
                catch (Exception)
                {

                }
                ComponentOccurrence oOcc = null;
                try
                {
                    // Grounded placement also resets the diagonal offset to zero, so this part
                    // sits at the origin.
                    addedOk = AddiPartOccurrence(firstShape, allShapes[firstShape] as Dictionary<string, object>, doc, fileNameNoExt, uparameters, out oOcc, true);
                    addedOC[firstShape] = oOcc;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not add component. \n\nOriginal error: \n" + ex.Message);
                    addedOk = false;
                }

                if (addedOk)
                {

                    bool grounded = false;
                    foreach (KeyValuePair<string, object> item in allShapes)
                    {
                        string key = item.Key.ToString();
                        try
                        {
                            if (firstShape == null)
                            {
                                grounded = true;
                                firstShape = item.Key.ToString();
                            }
                            else
                            {
                                if (item.Key.ToString() == firstShape)
                                    continue;
                            }

                            // &= keeps the loop going after a failure, so the remaining shapes are
                            // still tried and the result is false if any failed; each failure
                            // shows its own message.
                            addedOk &= AddiPartOccurrence(key, item.Value as Dictionary<string, object>, doc, fileNameNoExt, uparameters, out oOcc, grounded);
                            addedOC[key] = oOcc;
                            grounded = false;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Error: Could not add component. \n\nOriginal error: \n" + ex.Message);
                            addedOk = false;
                        }
                    }
                }


            }
            return addedOk;
        }
        /// <summary>
        /// Defaults to true when the key is absent or its text is empty. Otherwise the result is
        /// true only for "true" in any case, with spaces trimmed: a JSON true gives "True" and so
        /// true, while "yes" or "1" gives false.
        /// </summary>
        private bool getCutOutMustMirror(Dictionary<string, object> wpData)
        {
            bool bCutOutMustMirror = true;
            if (wpData.ContainsKey("CutOutMustMirror"))
            {
                string strcutOutMustMirror = null;
                strcutOutMustMirror = wpData["CutOutMustMirror"].ToString();
                if (!string.IsNullOrEmpty(strcutOutMustMirror))
                {
                    bCutOutMustMirror = strcutOutMustMirror.ToUpper().Trim() == "TRUE" ? true : false;
                }

            }
            return bCutOutMustMirror;
        }

        /// <summary>
        /// For each shape with a non-null "Constrain" object, each link entry constrains that
        /// shape's occurrence to the occurrence named by the link's "Inside", without mirroring.
        /// Link results combine with &amp;=. An exception, such as a shape missing from addedOC or
        /// a definition without "Shapes", aborts the loop and returns false; its message goes to
        /// the console, not a message box.
        /// </summary>
        private bool SetConstrains(Dictionary<string, ComponentOccurrence> addedOC, Dictionary<string, object> m_jsonData, AssemblyDocument doc)
        {

            bool addedOk = true;

            Dictionary<string, object> allShapes = m_jsonData["Shapes"] as Dictionary<string, object>;
            AssemblyComponentDefinition oAsmCompDef = doc.ComponentDefinition;
            try
            {
                foreach (KeyValuePair<string, object> item in allShapes)
                {
                    Dictionary<string, object> wpData = item.Value as Dictionary<string, object>;
                    if (wpData.ContainsKey("Constrain"))
                    {
                        if (wpData["Constrain"] != null)
                        {
                            ComponentOccurrence aOC = addedOC[item.Key];
                            Dictionary<string, object> constrains = wpData["Constrain"] as Dictionary<string, object>;
                            foreach (KeyValuePair<string, object> constrain in constrains)
                            {

                                Dictionary<string, object> linkInfo = constrain.Value as Dictionary<string, object>;
                                bool mirrorIt = false;
                                addedOk &= AddConstraint(aOC, linkInfo, addedOC, oAsmCompDef, mirrorIt, getCutOutMustMirror(linkInfo));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: Could not constrain components. \n\nOriginal error: \n" + ex.Message);
                addedOk = false;
            }
            return addedOk;
        }

        /// <summary>
        /// Matches work point names case-insensitively, takes the first match and returns its proxy
        /// in the assembly context, since assembly constraints use proxies; returns null when no
        /// name matches. The occurrence must be a part.
        /// </summary>
        private object GetWorkpointByName(ComponentOccurrence Occurrence, string Name)
        {
            object result = null;

            foreach (WorkPoint item in (Occurrence.Definition as PartComponentDefinition).WorkPoints)
            {
                if (item.Name.ToUpper() == Name.ToUpper())
                {
                    Occurrence.CreateGeometryProxy(item, out result);
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Same lookup for work axes; the plain axis assigned first is replaced by the proxy that
        /// CreateGeometryProxy returns.
        /// </summary>
        private object GetAxisByName(ComponentOccurrence Occurrence, string Name)
        {
            object result = null;

            foreach (WorkAxis item in (Occurrence.Definition as PartComponentDefinition).WorkAxes)
            {
                if (item.Name.ToUpper() == Name.ToUpper())
                {
                    result = item;
                    Occurrence.CreateGeometryProxy(item, out result);
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Mates the two work points at zero offset, then adds an angle constraint between the two
        /// work axes. The angle depends on both flip flags, mirrorIt and whether the axes are
        /// parallel. A missing key, an unknown "Inside" occurrence, flags that are not JSON
        /// booleans, or an axis not found all throw inside the try and give false.
        /// </summary>
        private bool AddConstraint(ComponentOccurrence aOC, Dictionary<string, object> linkInfo, Dictionary<string, ComponentOccurrence> addedOC, AssemblyComponentDefinition oAsmCompDef, bool mirrorIt = false, bool bCutOutMustMirror = true)
        {
            bool result = true;
            try
            {
                double angle = 0;
                object WorkPointToRelease = GetWorkpointByName(aOC, linkInfo["WorkPointName"].ToString());
                object WorkAxisToRelease = GetAxisByName(aOC, linkInfo["WorkAxisName"].ToString());
                bool Flipped = (bool)linkInfo["IsFlipped"];
                object WorkPointToMateWithRelease = GetWorkpointByName(addedOC[linkInfo["Inside"].ToString()], linkInfo["InsideWorkPointName"].ToString());
                object WorkAxisToMateWithRelease = GetAxisByName(addedOC[linkInfo["Inside"].ToString()], linkInfo["InsideWorkAxisName"].ToString());
                bool InsideFlipped = (bool)linkInfo["InsideIsFlipped"];
                // Parallel only when the angle between the axis directions is exactly 0; opposite
                // directions, at pi, count as not parallel.
                bool parallel = ((WorkAxisToMateWithRelease as WorkAxis).Line.Direction.AngleTo((WorkAxisToRelease as WorkAxis).Line.Direction)) == 0;

                // Combinations not listed in this chain keep 0; for example, both sides flipped
                // with parallel axes. Example: SetConstrains always passes mirrorIt false, so with
                // neither side flipped, non-parallel axes and no "CutOutMustMirror" key, the chain
                // reaches the eighth branch and chooses 180.
                if ((Flipped && !InsideFlipped) && mirrorIt && parallel) // to mirror
                {
                    angle = bCutOutMustMirror ? 180 : 0;
                }
                else if ((Flipped && !InsideFlipped) && mirrorIt && !parallel) // to mirror of AntiParallel
                {
                    angle = bCutOutMustMirror ? 0 : 180;
                }
                else if (Flipped && !InsideFlipped && !mirrorIt && !parallel)
                {
                    angle = bCutOutMustMirror ? 180 : 0;
                }
                else if ((!Flipped && InsideFlipped && !mirrorIt) && parallel) // normal
                {
                    angle = 0;
                }
                else if (!Flipped && InsideFlipped && !mirrorIt && !parallel)
                {
                    angle = 180;
                }
                else if ((!Flipped && !InsideFlipped) && mirrorIt && !parallel)
                {
                    angle = bCutOutMustMirror ? 0 : 180;
                }
                else if ((!Flipped && !InsideFlipped && !mirrorIt) && parallel)
                {
                    angle = 180;
                }
                else if (!Flipped && !InsideFlipped && !mirrorIt && !parallel)
                {
                    angle = bCutOutMustMirror ? 180 : 0;
                }
                else if (Flipped && InsideFlipped && !mirrorIt && !parallel)
                {
                    angle = 180;
                }

                if (WorkPointToRelease != null && WorkPointToMateWithRelease != null)
                {
                    // The point mate always comes first; the angle constraint is added only when
                    // both axis proxies exist.
                    MateConstraint addedLinkContainerMate = oAsmCompDef.Constraints.AddMateConstraint(WorkPointToRelease,
                        WorkPointToMateWithRelease,
                        0.0, InferredTypeEnum.kNoInference, InferredTypeEnum.kNoInference);

                    if ((WorkAxisToRelease != null) && (WorkAxisToMateWithRelease != null))
                    {
                        // Uses the reference-vector solution, with the assembly's third work axis
                        // as the reference; the angle in degrees is passed through asRadiants.
                        AngleConstraint addedLinkContainerAngle = oAsmCompDef.Constraints.AddAngleConstraint(WorkAxisToRelease,
                        WorkAxisToMateWithRelease,
                        angle.asRadiants(),
                        AngleConstraintSolutionTypeEnum.kReferenceVectorSolution,
                        oAsmCompDef.WorkAxes[3]);
                    }

                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// For each constraint link that has a non-null "CutOut" object, places a second copy of
        /// the link's "Inside" shape and constrains it back to the shape that owns the link.
        /// Returns false at the first failure, leaving cut-outs placed so far in the assembly.
        /// </summary>
        private bool AddCutOutParts(Dictionary<string, object> m_jsonData, AssemblyDocument doc, string fileNameNoExt, Dictionary<string, ComponentOccurrence> addedOC, AssemblyComponentDefinition oAsmCompDef, UserParameters uparameters)
        {
            bool addedOk = true;

            Dictionary<string, object> allShapes = m_jsonData["Shapes"] as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> item in allShapes)
            {
                Dictionary<string, object> wpData = item.Value as Dictionary<string, object>;
                if (wpData.ContainsKey("Constrain"))
                {
                    if (wpData["Constrain"] != null)
                    {
                        Dictionary<string, object> constrains = wpData["Constrain"] as Dictionary<string, object>;
                        foreach (KeyValuePair<string, object> constrain in constrains)
                        {

                            Dictionary<string, object> linkInfo = constrain.Value as Dictionary<string, object>;
                            if (linkInfo.ContainsKey("CutOut"))
                            {
                                if (linkInfo["CutOut"] != null)
                                {
                                    Dictionary<string, object> cutOut = linkInfo["CutOut"] as Dictionary<string, object>;

                                    // Example: shape "Door" with constraint key "C1" gives the
                                    // DerivedSubtractAll prefix followed by "Door:C1".
                                    string newName = $"{SpecialAssemblyPrefixKeys.DerivedSubtractAll.AsPrefix()}{item.Key}:{constrain.Key}";

                                    Dictionary<string, object> inShape = allShapes[linkInfo["Inside"].ToString()] as Dictionary<string, object>;
                                    Dictionary<string, object> newShape = new Dictionary<string, object>();
                                    // Only "ShapeFile", "Properties" and "Multiple" are taken
                                    // over; without "ShapeId", AddiPartOccurrence derives the id
                                    // from the file name.
                                    newShape["ShapeFile"] = inShape["ShapeFile"];
                                    // Only property names the Inside shape already has are copied.
                                    // A cut-out value replaces the shape's value for the same
                                    // name, and cut-out names the shape lacks are ignored. A shape
                                    // without "Properties" gives none.
                                    Dictionary<string, object> props = inShape.ContainsKey("Properties") ? inShape["Properties"] as Dictionary<string, object> : new Dictionary<string, object>();
                                    Dictionary<string, object> newprops = new Dictionary<string, object>();
                                    newShape["Properties"] = newprops;

                                    foreach (KeyValuePair<string, object> prop in props)
                                    {
                                        newprops[prop.Key] = cutOut.ContainsKey(prop.Key) ? cutOut[prop.Key] : prop.Value;
                                    }

                                    try
                                    {
                                        // "Multiple" is copied when present; when the key is
                                        // missing, the KeyNotFoundException is swallowed and no
                                        // pattern is made.
                                        Dictionary<string, object> mult = inShape["Multiple"] as Dictionary<string, object>;
                                        Dictionary<string, object> newmult = new Dictionary<string, object>();
                                        newShape["Multiple"] = newmult;
                                        foreach (KeyValuePair<string, object> prop in mult)
                                        {
                                            newmult[prop.Key] = prop.Value;
                                        }
                                    }
                                    catch (KeyNotFoundException)
                                    {
                                       
                                    }


                                    ComponentOccurrence oOcc = null;

                                    addedOk = AddiPartOccurrence(newName, newShape, doc, fileNameNoExt, uparameters, out oOcc);
                                    if (addedOk)
                                    {
                                        addedOC[newName] = oOcc;
                                        // Roles are swapped: the cut-out takes the link's Inside
                                        // point, axis and flip as its own and mates to the owning
                                        // shape's point and axis, with mirrorIt true.
                                        Dictionary<string, object> inlinkinfo = new Dictionary<string, object>();

                                        inlinkinfo["WorkPointName"] = linkInfo["InsideWorkPointName"];
                                        inlinkinfo["WorkAxisName"] = linkInfo["InsideWorkAxisName"];
                                        inlinkinfo["IsFlipped"] = linkInfo["InsideIsFlipped"];

                                        inlinkinfo["Inside"] = item.Key;
                                        inlinkinfo["InsideWorkPointName"] = linkInfo["WorkPointName"];
                                        inlinkinfo["InsideWorkAxisName"] = linkInfo["WorkAxisName"];
                                        inlinkinfo["InsideIsFlipped"] = linkInfo["IsFlipped"];
                                        addedOk = AddConstraint(oOcc, inlinkinfo, addedOC, oAsmCompDef, true, getCutOutMustMirror(linkInfo));
                                    }
                                    if (!addedOk)
                                    {
                                        return false;
                                    }

                                }

                            }

                        }

                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Writes a custom iProperty: an existing one is found by the indexer not throwing and gets
        /// the new value; otherwise a new property is added with value first, then name.
        /// </summary>
        private void UpdateCustomiProperty(AssemblyDocument doc, string PropertyName, object PropertyValue)
        {
            PropertySet custPropSet = doc.PropertySets["Inventor User Defined Properties"];
            Property customProp = null;
            bool Existering = true;
            try
            {
                customProp = custPropSet[PropertyName];
            }
            catch (Exception)
            {
                Existering = false;

            }


            if (!Existering)
            {
                // Add this new property to the collection.
                customProp = custPropSet.Add(PropertyValue, PropertyName);
            }
            else
                customProp.Value = PropertyValue;
        }

        /// <summary>
        /// Renders two preview images of the active view and, only when saving them did not fail,
        /// writes the XML parameter file. The export dialog is set up before rendering and
        /// deinitialized at the end whether or not the export succeeded.
        /// </summary>
        private bool ExportXmlPng(string targetFolder, string fileNameNoExt, AssemblyDocument doc, string jName)
        {
            bool result = true;
            CaExportTemplateDialog tool = new CaExportTemplateDialog();
            tool.BackupStatus();
            tool.ShowPresentationMode();

            // One temp file is shared by both renders and deleted after the second.
            string tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString() + ".jpg");
            CaAddInGlobals.Application.ActiveView.DisplayMode = DisplayModeEnum.kShadedDisplayMode;
            // Shaded render at 640 by 640, saved as "<base>_dim.jpg".
            var helpImage = CaUtils.CreateHelpImage(application.ActiveView.Camera, 640, 640, 1280, 1280, System.Drawing.Color.White, tempFilePath);
            // A null image is not treated as failure; only an exception while saving sets the
            // result to false.
            if (helpImage != null)
            {
                try
                {
                    string helpPath = System.IO.Path.Combine(targetFolder, fileNameNoExt + "_dim.jpg");
                    helpImage.Save(helpPath);
                }
                catch
                {
                    result = false;
                }
            }

            CaAddInGlobals.Application.ActiveView.DisplayMode = DisplayModeEnum.kShadedWithEdgesDisplayMode;
            // Render with edges at 200 by 200, saved as "<base>_200.jpg"; the view stays in this
            // display mode afterwards.
            var helpImage200 = CaUtils.CreateHelpImage(application.ActiveView.Camera, 200, 200, 1280, 1280, System.Drawing.Color.White, tempFilePath);
            if (helpImage200 != null)
            {
                try
                {
                    string helpPath = System.IO.Path.Combine(targetFolder, fileNameNoExt + "_200.jpg");
                    helpImage200.Save(helpPath);
                }
                catch
                {
                    result = false;
                }
            }
            System.IO.File.Delete(tempFilePath);
            if (result)
            {
                var parameters = CaUtils.GetParameters(doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject);


                // Only the first entry is filled: GUID as name, description, connector count of
                // the current document, length unit, and the collected rules when there are any.
                var parameter = parameters[0];
                parameter.Name = ShapeId;
                parameter.LDesId = m_ScriptDescription;
                parameter.NumPorts = CaDocumentManager.Instance.Current.ConnectorManager.Connectors.Count;
                parameter.LengthUnit = CaUtils.StringFromInventorUnit(doc.UnitsOfMeasure.LengthUnits);

                if (m_scriptRules.Count > 0)
                    parameter.Rules = m_scriptRules;

                string xmlPath = System.IO.Path.Combine(targetFolder, fileNameNoExt + ".xml");
                if (!parameters.ToFile(xmlPath))
                {
                    result = false;
                }
            }
            tool.Deinitialize();

            return result;
        }

        /// <summary>
        /// Places one shape file as a named occurrence, optionally grounded, then adds an iLogic
        /// rule that feeds its parameters, records the source path as an iProperty and, when
        /// "Multiple" is present, patterns it. oOcc is set before the pattern step, so callers
        /// still get it when false is returned for a pattern failure.
        /// </summary>
        public bool AddiPartOccurrence(string ocName, Dictionary<string, object> sDefinition, AssemblyDocument oDoc, string fileNameNoExt, UserParameters uparameters, out ComponentOccurrence oOcc, bool isGrounded = false)
        {

            // "ShapeFile" is required; when "ShapeId" is missing, the file name without extension
            // serves as the id.
            string sFilePath = sDefinition["ShapeFile"].ToString();
            string shapeId = null;
            try
            {
                shapeId = sDefinition["ShapeId"].ToString();
            }
            catch (Exception)
            {
                shapeId = System.IO.Path.GetFileNameWithoutExtension(sFilePath);
            }


            Dictionary<string, object> wpProps = new Dictionary<string, object>();
            if (sDefinition.ContainsKey("Properties"))
            {
                wpProps = sDefinition["Properties"] as Dictionary<string, object>;
            }
            ComponentOccurrences oOCs = oDoc.ComponentDefinition.Occurrences;
            Matrix m = CaAddInGlobals.Application.TransientGeometry.CreateMatrix();

            // Example: with m_oMove 15, the grounded part goes to 0, 0, 0, the next to 15, 15, 15
            // and the next to 30, 30, 30.
            if ((isGrounded))
            {
                m_oStep = 0;
            }
            m.SetTranslation(CaAddInGlobals.Application.TransientGeometry.CreateVector(m_oStep, m_oStep, m_oStep), false);

            if (m_copyOc)
            {
                // Example: name "Door" with no prefix, id "Panel" and file "x.ipt" gives
                // "<folder>\Panel_Door.ipt". A prefixed name has its prefix characters trimmed and
                // placed before the id, and every ':' becomes '_'.
                string oprefix = CaUtils.GetSpecialAssemblyPrefix(ocName);
                string oocName = string.IsNullOrEmpty(oprefix) ? ocName : ocName.TrimStart(CaUtils.GetSpecialAssemblyPrefixKeys);
                string newTempName = System.IO.Path.Combine(m_fileNamePath, $"{oprefix}{shapeId}_{oocName}{System.IO.Path.GetExtension(sFilePath)}".Replace(':', '_'));
                bool doTheCopy = true;
                // The copy is skipped only when the existing copy is strictly newer than the
                // source; equal times copy again.
                if (System.IO.File.Exists(newTempName))

                    doTheCopy = System.IO.File.GetLastWriteTime(newTempName) > System.IO.File.GetLastWriteTime(sFilePath) ? false : true;
                if (doTheCopy)
                {
                    // Only prefixed occurrences are recorded in dblCopy, and only when a copy was
                    // made in this call.
                    if (!string.IsNullOrEmpty(oprefix))
                    {
                        if (this.dblCopy == null)
                        {
                            dblCopy = new Dictionary<string, string>();
                        }
                        dblCopy[newTempName] = sFilePath;  
                    }
                    // Overwrites any older copy; the read-only attribute, when set, is cleared.
                    System.IO.File.Copy(sFilePath, newTempName, true);
                    FileInfo fi = new FileInfo(newTempName);
                    if (fi.IsReadOnly)
                    {
                        fi.IsReadOnly = false;
                    }
                }

                oOcc = oOCs.Add(newTempName, m);
            }
            else
            {
                oOcc = oOCs.Add(sFilePath, m);
            }
            // The occurrence takes the shape key as its name, which constraint links and rule
            // lines refer to.
            oOcc.Name = ocName;
            oOcc.Grounded = isGrounded;
            string iLogicRuleString = string.Empty;

            foreach (KeyValuePair<string, object> item in wpProps)
            {
                string name = item.Key.ToString();
                string eq = item.Value.ToString();

                try
                {
                    // Example: value "Door_Width" becomes "Door_calcWidth" and is used only when a
                    // user parameter of that name exists; otherwise the indexer throws and the
                    // original text is kept. Only the second segment changes, so "A_B_C" is tried
                    // as "A_calcB_C".
                    string[] tvv = eq.Split('_');
                    if (tvv.Length > 1)
                    {
                        tvv[1] = "calc" + tvv[1];
                        string calcparam = string.Join("_", tvv);
                        UserParameter test = uparameters[calcparam];
                        eq = calcparam;
                    }
                }
                catch (Exception)
                {

                }

                // Example: occurrence "Door", property "Width", expression "W" gives the rule line
                // Parameter("Door", "Width") = W.
                iLogicRuleString += string.Format("Parameter(\"{0}\", \"{1}\") = {2}\n", ocName, name, eq);

                // The rule is not recorded when the expression is exactly
                // "<occurrence>_<property>", such as "Door_Width" for Door and Width, unless the
                // calc lookup has already changed it.
                if (ocName + "_" + name != eq)
                {
                    m_scriptRules.Add(new ArrayOfScript.Script.Rule()
                    {
                        Occurrence = ocName,
                        Parameter = name,
                        Expression = eq
                    });
                }
            }

            // add iLogic Rule
            iLogicRule rule = iLogicAuto.AddRule(oDoc as Document, ocName, iLogicRuleString);

            // The rule, named after the occurrence, runs silently and again whenever a parameter
            // changes.
            rule.SilentOperation = true;
            rule.AutomaticOnParamChange = true;


            m_oStep += m_oMove;

            // The custom iProperty holds the source file path, not the copied file.
            UpdateCustomiProperty(oDoc, ocName, sFilePath);

            if (sDefinition.ContainsKey("Multiple"))
            {
                Dictionary<string, object> multData = sDefinition["Multiple"] as Dictionary<string, object>;
                int CountX = 0;
                object CountXO = 0;
                object DistX = 0.0;
                try
                {
                    // CountX may be a number or a parameter name. For a name, the raw value is
                    // kept for the pattern and the count is read from the document parameter's
                    // value; for a number, the parsed int is passed.
                    CountXO = CountX = int.Parse(multData["CountX"].ToString(), CultureInfo.InvariantCulture);

                }
                catch (Exception)
                {
                    CountXO = multData["CountX"];
                    CountX = int.Parse(oDoc.ComponentDefinition.Parameters[CountXO].Value.ToString(), CultureInfo.InvariantCulture);
                }
                try
                {
                    // A numeric distance is converted to centimetres: "50" mm gives 5.0, "2" in
                    // gives 5.08. Text that is not a number, such as a parameter name, is passed
                    // on unchanged.
                    DistX = double.Parse(multData["DistX"].ToString(), CultureInfo.InvariantCulture) * (m_UnitDefString == "in" ? 2.54 : 0.1);
                }
                catch (Exception)
                {
                    DistX = multData["DistX"];
                }

                // A count of zero or less makes no pattern.
                if (CountX > 0)
                {
                    ObjectCollection oObjectCollection = CaAddInGlobals.Application.TransientObjects.CreateObjectCollection();
                    oObjectCollection.Add(oOcc);
                    // Patterns along the assembly's second work axis in its natural direction,
                    // with no second direction.
                    WorkAxis X_Axis = oDoc.ComponentDefinition.WorkAxes[2];
                    try
                    {
                        RectangularOccurrencePattern newPattern = oDoc.ComponentDefinition.OccurrencePatterns.AddRectangularPattern(oObjectCollection, X_Axis, true, DistX, CountXO,
                            Type.Missing, true, Type.Missing, Type.Missing);

                        newPattern.Name = ocName + "_Multiple";

                        // The first occurrence keeps its name and later ones are numbered: with a
                        // count of 3 the names are Door, Door:2, Door:3.
                        int Count = 1;
                        foreach (OccurrencePatternElement item in newPattern.OccurrencePatternElements)
                        {
                            foreach (ComponentOccurrence aOCC in item.Occurrences)
                            {
                                if (Count > 1)
                                {
                                    aOCC.Name = $"{ocName}:{Count}";
                                }
                                Count++;

                            }

                        }

                    }
                    catch
                    {

                        // The occurrence, its rule and its iProperty stay in place when the
                        // pattern fails.
                        return false;
                    }

                }
            }
            return true;

        }
        /// <summary>
        /// Creates one user parameter per property entry, typed by "Type". "DefaultValue",
        /// "Description" and the "Type" key are required; a missing one aborts with a message and
        /// returns false, leaving the parameters created so far.
        /// </summary>
        private bool GenerateProperties(Dictionary<string, object> allProps, UserParameters userParameterSet, string defaultUnit)
        {

            Dictionary<UserParameter, string> expressions = null;
            foreach (KeyValuePair<string, object> item in allProps)
            {
                try
                {
                    Dictionary<string, object> wpProps = item.Value as Dictionary<string, object>;
                    string DefaultValue = wpProps["DefaultValue"].ToString();
                    object Value = DefaultValue;
                    object OldValue = 0;
                    string Description = wpProps["Description"].ToString();
                    string Name = item.Key.ToString();
                    UnitsTypeEnum unit = UnitsTypeEnum.kUnitlessUnits;

                    bool isString = false;
                    try
                    {

                        string sType = string.Empty;
                        // A null "Type" leaves the text empty, so the default unitless integer
                        // case applies.
                        if (wpProps["Type"] != null)
                            sType = wpProps["Type"].ToString();

                        string unitTypeName = string.Empty;
                        switch (sType.ToLower())
                        {
                            case "length":
                                unitTypeName = defaultUnit;
                                try
                                {
                                    // AddByValue takes lengths in the host's internal unit, centimetres
                                    Value = double.Parse(DefaultValue, CultureInfo.InvariantCulture) * (defaultUnit == "in" ? 2.54 : 0.1);
                                    // Example: "100" with "mm" becomes 10.0; the first such value
                                    // sets m_oMove to 15 when it is not yet above zero.
                                    if (this.m_oMove <= 0)
                                        this.m_oMove = (double)Value * 1.5;
                                }
                                catch (Exception)
                                {
                                    isString = true;
                                    Value = DefaultValue.ToString();
                                }
                                break;
                            case "angle":
                                unitTypeName = "deg";
                                try
                                {
                                    // Angles are given in degrees and stored as radians.
                                    Value = CaUtils.DegreeToRadian(double.Parse(DefaultValue, CultureInfo.InvariantCulture));
                                }
                                catch (Exception)
                                {
                                    isString = true;
                                    Value = DefaultValue.ToString();
                                }
                                break;

                            case "bool":
                                unitTypeName = "boolean";
                                // Only "1" or "true", in any case, gives true; every other text
                                // gives false.
                                Value = ((DefaultValue == "1") || (DefaultValue.ToLower() == "true")) ? true : false;
                                break;

                            // Text keeps the default string as its value without setting isString,
                            // so AddByValue receives the string.
                            case "string":
                                unitTypeName = "text";
                                break;

                            default:
                                unitTypeName = "ul";
                                try
                                {
                                    // A value like "2.5" fails the integer parse and is treated as
                                    // an expression.
                                    Value = int.Parse(DefaultValue, CultureInfo.InvariantCulture);
                                }
                                catch(Exception)
                                {
                                    isString = true;
                                    Value = DefaultValue.ToString();
                                }
                                break;
                        }


                        unit = CaUtils.InventorUnitFromString(unitTypeName);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Error: Could not retrieve unit. \n\nOriginal error: \n" + ex.Message);
                        return false;
                    }

                    // Defaults to key; only "0" or "false", in any case, clear it.
                    bool isKey = true;
                    if (wpProps.ContainsKey("IsKey"))
                    {
                        string isKeyValue = wpProps["IsKey"].ToString();
                        isKey = (isKeyValue == "0") || (isKeyValue.ToLower() == "false") ? false : true;
                    }

                    UserParameter oUP = null;

                    if (isString)
                    {

                        try
                        {
                            // An expression that refers to a parameter not yet created fails here.
                            // The parameter is then created with the value 0 and its expression is
                            // kept for later.
                            oUP = userParameterSet.AddByExpression(Name, DefaultValue, unit);
                        }
                        catch (Exception)
                        {
                            oUP = userParameterSet.AddByValue(Name, OldValue, unit);
                            if (expressions == null)
                                expressions = new Dictionary<UserParameter, string>();
                            expressions[oUP] = DefaultValue;
                        }
                    }
                    else
                    {
                        try
                        {
                            oUP = userParameterSet.AddByValue(Name, Value, unit);
                        }
                        catch (Exception)
                        {
                            // A value rejected by AddByValue is retried as an expression from its
                            // text.
                            oUP = userParameterSet.AddByExpression(Name, Value.ToString(), unit);
                        }
                    }
                    oUP.Comment = Description;
                    oUP.IsKey = isKey;
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Error: Problem while property definiton \n\nOriginal error: \n" + ex.Message);
                    return false;
                }

            }
            // Deferred expressions are applied after all parameters exist, so order in the file
            // does not matter: "Height" as "Width * 2" may come before "Width".
            if (expressions != null)
            {
                foreach (KeyValuePair<UserParameter, string> item in expressions)
                {
                    item.Key.Expression = item.Value;
                }
            }
            return true;
        }

        /// <summary>
        /// Enables the button again after the base stop logic.
        /// </summary>
        public override void StopCommand()
        {
            base.StopCommand();
            ButtonDefinition.Enabled = true;
        }

        public void OnClose()
        {
            StopCommand();
        }
        /// <summary>
        /// Fetched from the host on first use and cached for later calls.
        /// </summary>
        private IiLogicAutomation iLogicAuto
        {
            get
            {
                if (m_iLogicAuto == null)
                {
                    m_iLogicAuto = GetiLogicAddin.GetiLogicAutomation(CaAddInGlobals.Application) as IiLogicAutomation;
                }
                return m_iLogicAuto;
            }
        }

    }
}

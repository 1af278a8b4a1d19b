/*
 * Keeps one add-in data object (CaDocument) per open Inventor part or assembly, and stores it
 * inside the document itself as XML in an attribute set. The indexer creates an entry on first use
 * by reading that XML back, or builds a fresh object when nothing can be read. UpdateDocument and
 * RemoveDocument with saveChanges write the XML back. Each connector's bound geometry is saved
 * beside the XML as reference keys in its own attribute set. On load those keys are bound back to
 * model entities.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Inventor;

using AdiCtInventorCommon.Data;
using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Globals;

namespace UtilitiesPartModeler.Data
{
    /// <summary>
    /// Only reachable through Instance, so every caller shares the same documents dictionary.
    /// </summary>
    public class CaDocumentManager
    {
        private static CaDocumentManager theManager = null;
        /// <summary>
        /// Keyed by the Inventor Document object; entries are added lazily by the indexer or
        /// AddDocument and dropped by RemoveDocument.
        /// </summary>
        Dictionary<Document, CaDocument> documents;

        //attribute sets name
        private static string m_ContentBuilderAttribute = "ContentBuilderAttribute";
        /// <summary>
        /// Composed names: the XML lives in set "ContentBuilderAttributeSets" under attribute
        /// "ContentBuilderAttribute". Each connector set holds
        /// "RefEntityKey"/"RefEntityContextData" for its position and
        /// "DirEntityKey"/"DirEntityContextData" for its direction.
        /// </summary>
        private static string m_ContentBuilderAttributeSets = m_ContentBuilderAttribute + "Sets";
        private static string m_RefEntity = "RefEntity";
        private static string m_RefEntityKey = m_RefEntity + "Key";
        private static string m_RefEntityContextData = m_RefEntity + "ContextData";
        private static string m_DirEntity = "DirEntity";
        private static string m_DirEntityKey = m_DirEntity + "Key";
        private static string m_DirEntityContextData = m_DirEntity + "ContextData";

        private CaDocumentManager()
        {
            documents = new Dictionary<Document, CaDocument>();   
        }

        /// <summary>
        /// Created on the first access and returned unchanged afterwards.
        /// </summary>
        public static CaDocumentManager Instance
        {
            get
            {
                if ( theManager == null )
                {
                    theManager = new CaDocumentManager();
                }

                return theManager;
            }
        }

        public CaDocument Current
        {
            get
            {
                // Goes through the indexer, so the active document is loaded from its attribute on
                // first access.
                return this[CaAddInGlobals.Application.ActiveDocument];
            }
        }

        /// <summary>
        /// A miss triggers AddDocument. For a document that is neither part nor assembly,
        /// AddDocument stores nothing, and the dictionary lookup below throws KeyNotFoundException.
        /// </summary>
        public CaDocument this[Document document]
        {
            get
            {
                if ( !documents.ContainsKey( document ) )
                {
                    AddDocument( document );
                }
                return documents[document];
            }
        }

        /// <summary>
        /// The stored XML is tried first. A null result, or an object of the wrong subtype after
        /// the "as" cast, falls back to a new empty object for that document. Other document kinds
        /// are ignored.
        /// </summary>
        public void AddDocument( Document document )
        {
            if( document is PartDocument )
            {
                CaDocument caDoc = DeserializeDocument(document) as CaPartDocument;

                if (caDoc == null)
                    caDoc = new CaPartDocument(document);

                documents[document] = caDoc;
            }
            else if( document is AssemblyDocument)
            {
                CaDocument caDoc = DeserializeDocument(document) as CaAssemblyDocument;

                if (caDoc == null)
                    caDoc = new CaAssemblyDocument(document);

                documents[document] = caDoc;
            }
        }

        /// <summary>
        /// With saveChanges the current state is written into the document's attributes before the
        /// entry is discarded. Unknown documents are a no-op.
        /// </summary>
        public void RemoveDocument( Document document, bool saveChanges = false )
        {
            if( documents.ContainsKey( document ) )
            {
                if (saveChanges) UpdateDocument(document);
                documents.Remove( document );
            }
        }

        /// <summary>
        /// Replaces a cached entry with what is now stored in the document, discarding unsaved
        /// in-memory changes. Documents not yet cached are left alone rather than added.
        /// </summary>
        public void RefreshDocument( Document document )
        {
            if (documents.ContainsKey(document))
            {
                if (document is PartDocument)
                {
                    CaDocument caDoc = DeserializeDocument(document) as CaPartDocument;

                    if (caDoc == null)
                        caDoc = new CaPartDocument(document);

                    documents[document] = caDoc;
                }
                else if (document is AssemblyDocument)
                {
                    CaDocument caDoc = DeserializeDocument(document) as CaAssemblyDocument;

                    if (caDoc == null)
                        caDoc = new CaAssemblyDocument(document);

                    documents[document] = caDoc;
                }
            }
        }

        /// <summary>
        /// Writes only documents already cached; the actual writing, including the unchanged check,
        /// is in SerializeDocument.
        /// </summary>
        public void UpdateDocument(Document document)
        {
            if (documents.ContainsKey(document))
            {
                SerializeDocument(document);
            }
        }

        private void SerializeDocument(Document document)
        {
            if ( !(document is PartDocument) && !(document is AssemblyDocument) ) 
                return;

            // The type test picks the serializer matching the cached subtype so the XML root
            // matches what DeserializeDocument expects.
            string serializedDoc =  document is PartDocument ? XmlUtility<CaPartDocument>.Serialize(documents[document] as CaPartDocument, System.Text.Encoding.UTF8) :
                XmlUtility<CaAssemblyDocument>.Serialize(documents[document] as CaAssemblyDocument, System.Text.Encoding.UTF8);

            // When the stored XML already matches, neither the XML attribute nor the connector
            // sets are rewritten.
            if (IsEqualToInventorDocumentAttribute(document, serializedDoc))
                return;

            // SetAttributeSet deletes and recreates the whole set, so only this one attribute
            // remains in it.
            SetAttributeSet(document, m_ContentBuilderAttributeSets, m_ContentBuilderAttribute, serializedDoc);

            // Runs after the XML is stored. It reads the connectors from the cached object, not
            // from the XML.
            SerializeConnectorDepency(document);
        }

        private CaDocument DeserializeDocument(Document document)
        {
            CaDocument doc = null;

            if(document is PartDocument)
            {
                // An absent set or attribute yields string.Empty, which is handed to the
                // deserializer as is.
                string attributeSetValue = GetXmlAttributeSet( document, m_ContentBuilderAttributeSets, m_ContentBuilderAttribute );
                doc = XmlUtility<CaPartDocument>.Deserialize( attributeSetValue, System.Text.Encoding.UTF8 );
                if( doc != null)
                {
                    // The Document link is restored by hand before resolving connectors, because
                    // DeserializeConnectorDepency reads attribute sets through doc.Document.
                    doc.Document = document;
                    DeserializeConnectorDepency( doc );
                }
            }
            else if( document is AssemblyDocument )
            {
                string attributeSetValue = GetXmlAttributeSet( document, m_ContentBuilderAttributeSets, m_ContentBuilderAttribute );
                doc = XmlUtility<CaAssemblyDocument>.Deserialize( attributeSetValue, System.Text.Encoding.UTF8 );
                if (doc != null)
                {
                    doc.Document = document;
                    DeserializeConnectorDepency( doc );
                }
            }

            return doc;
        }

        //helper methods
        private string GetXmlAttributeSet( Document doc, string attribSetName, string attribName )
        {
            //Get the ContentBuilderAttribute from the Document
            AttributeSet contentAttrSet = GetAttributeSet( doc, attribSetName );
            // Both the set and the named attribute must exist; otherwise an empty string is
            // returned.
            if( contentAttrSet != null && contentAttrSet.get_NameIsUsed(attribName) )
            {
                return contentAttrSet.get_Item(attribName).Value.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Linear scan with an ordinal, case-sensitive name match; returns null when no set has
        /// that name.
        /// </summary>
        private AttributeSet GetAttributeSet( Document doc, string attribSetName )
        {
            AttributeSets attrSets = doc.AttributeSets;
            AttributeSet set = null;

            foreach( AttributeSet attrSet in attrSets )
            {
                if( string.Equals( attrSet.Name, attribSetName ) )
                {
                    set = attrSet;
                    break;
                }
            }

            return set;
        }

        private void SetAttributeSet( Document doc, string attribSetName, string attribName, string value )
        {
            AttributeSets attrSets = doc.AttributeSets;
            // Removing an existing set first makes this a full replacement instead of an error on
            // a duplicate name.
            if( attrSets.get_NameIsUsed(attribSetName))
            {
                attrSets.get_Item(attribSetName).Delete();
            }

            AttributeSet set = attrSets.Add( attribSetName );

            //add ContentBuilderAttribute as a new Attribute to the document
            set.Add( attribName, ValueTypeEnum.kStringType, value );
        }

        private void SerializeConnectorDepency(Document doc)
        {
            // Assumes doc is cached; it is only called from SerializeDocument after the
            // containment check in UpdateDocument.
            CaDocument cpDocument = documents[doc];

            AttributeSets attrSets = doc.AttributeSets;

            // Every set whose name contains the connection point prefix is removed before the
            // dependencies are rewritten, so stale connectors do not survive a save. They are
            // deleted after the walk, which a deletion on the way would shift.
            List<AttributeSet> staleSets = new List<AttributeSet>();
            foreach (AttributeSet attrSet in attrSets)
            {
                if (attrSet.Name.Contains(CaConstants.CONNECTIONPOINT_ID_PREFIX))
                {
                    staleSets.Add(attrSet);
                }
            }
            staleSets.ForEach(attrSet => attrSet.Delete());

            // Stale sets are already gone at this point, so a document with no connectors ends up
            // with no connector sets.
            if (cpDocument.ConnectorManager.Connectors.Count == 0)
            {
                return;
            }

            foreach (CaConnector cpDef in cpDocument.ConnectorManager.Connectors.Values)
            {
                SaveDependency(doc, cpDef);
            }
        }

        private void DeserializeConnectorDepency(CaDocument doc)
        {
            try
            {
                AttributeSets attrSets = doc.Document.AttributeSets;
                foreach (CaConnector cpDef in doc.ConnectorManager.Connectors.Values)
                {
                    // The set name is the connector id, matching the name SaveDependency uses when
                    // writing.
                    string attrSetName = cpDef.ConnectorId;

                    object cpPosCollection = null;
                    object cpDirCollection = null;

                    if (attrSets.get_NameIsUsed(attrSetName))
                    {
                        AttributeSet cpAttrSet = attrSets.get_Item(attrSetName);

                        // A set that cannot be read leaves this connector unresolved, not the
                        // ones after it.
                        try
                        {
                            cpPosCollection = LoadDependency(doc.Document, cpAttrSet);
                            // The direction lookup returns null when no direction context is
                            // stored, so a connector without a direction still resolves with a
                            // null direction.
                            cpDirCollection = LoadDependency(doc.Document, cpAttrSet, true);
                        }
                        catch
                        {
                            cpPosCollection = null;
                        }
                    }

                    if (cpPosCollection != null)
                    {
                        // Both values may be a single entity or an ObjectCollection, depending on
                        // how many keys LoadDependency found.
                        cpDef.RefreshGeometry(cpPosCollection, cpDirCollection);
                    }
                    else
                    {
                        // A connector with no stored set, an unreadable one or no bindable
                        // position is shown greyed red rather than dropped.
                        cpDef.DisplayState = BrowserNodeDisplayStateEnum.kGreyRedDisplayState;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns null when the context attribute is missing or any key fails to bind. It returns
        /// the bound entity when one key exists, or an ObjectCollection of entities in key order
        /// when several exist.
        /// </summary>
        private object LoadDependency(Document doc, AttributeSet cpAttributeSet, bool isDirection=false)
        {
            if (cpAttributeSet == null)
                return null;

            object foundEntity = null;

            //by default load a connection point
            string refKeyName = m_RefEntityKey;
            string refCtxName = m_RefEntityContextData;

            if(isDirection)
            {
                //load a direction that is set for a CP
                refKeyName = m_DirEntityKey;
                refCtxName = m_DirEntityContextData;
            }

            ReferenceKeyManager refKeyManager = doc.ReferenceKeyManager;

            if ( !cpAttributeSet.get_NameIsUsed(refCtxName) )
                return null;

            byte[] contextKeyBytes =  (byte[])cpAttributeSet.get_Item(refCtxName).Value;
            // The saved context must be loaded before any key in this set can be bound.
            int context = refKeyManager.LoadContextFromArray( ref contextKeyBytes  );

            //count to know how many references to load
            string suffix = string.Empty;
            int iterator = 2;
            ArrayList keyList = new ArrayList();
            // Keys are stored as "Key", "Key_2", "Key_3", ... with no gap; counting stops at the
            // first missing name.
            while ( cpAttributeSet.get_NameIsUsed( refKeyName + suffix ) )
            {
                // Example: with "RefEntityKey" and "RefEntityKey_2" present and "RefEntityKey_3"
                // absent, the loop gathers the suffixes "" and "_2", so two keys are bound.
                keyList.Add( suffix );
                suffix = string.Format( "_{0}", iterator );
                ++iterator;
            }

            // A collection is created only for two or more keys. With one key the bare entity is
            // returned below, and with none the result is null.
            ObjectCollection foundEntityCollection = keyList.Count > 1 ? CaAddInGlobals.Application.TransientObjects.CreateObjectCollection() : null;
            foreach( string suff in keyList )
            {
                string currentKeyName = refKeyName + suff;
                byte[] contextKeyObject = (byte[])cpAttributeSet.get_Item( currentKeyName ).Value;
                object matchType;
                // Reset for each key, so a single-key result is never left over from an earlier
                // pass.
                foundEntity = null;
                try
                {
                    if ( !refKeyManager.CanBindKeyToObject( ref contextKeyObject, context, out foundEntity, out matchType ) )
                    {
                        // One unbindable key fails the whole dependency rather than returning a
                        // partial collection.
                        return null;
                    }
                }
                catch ( System.Exception )
                {
                    return null;
                }

                foundEntityCollection?.Add( foundEntity );
            }

            return foundEntityCollection ?? foundEntity;
        }

        /// <summary>
        /// A connector without a position entity gets no attribute set at all. LoadDependency then
        /// finds no set and marks it greyed red on the next load.
        /// </summary>
        private void SaveDependency(Document doc, CaConnector cpDef)
        {
            //Quick safety
            if (cpDef == null || cpDef.DependentPositionEntity == null)
                return;

            try
            {
                AttributeSets attrSets = doc.AttributeSets;
                // Adds a new set named by the connector id. Prefixed sets were deleted just before
                // in SerializeConnectorDepency.
                AttributeSet connectionPointAttributeSet = attrSets.Add(cpDef.ConnectorId);
                ReferenceKeyManager refKeyManager = doc.ReferenceKeyManager;

                SaveDependencyObj(cpDef.DependentPositionEntity, connectionPointAttributeSet, m_RefEntityKey, m_RefEntityContextData, refKeyManager);
                // A connector without a direction entity keeps its position binding alone.
                if (cpDef.DependentDirectionEntity != null)
                    SaveDependencyObj(cpDef.DependentDirectionEntity, connectionPointAttributeSet, m_DirEntityKey, m_DirEntityContextData, refKeyManager);

            }
            catch(Exception ex)
            {
                // A failure is recorded on the connector for display instead of stopping the save
                // of other connectors.
                cpDef.DisplayState = BrowserNodeDisplayStateEnum.kGreyRedDisplayState;
                cpDef.DisplayStateString = ex.Message;
            }
        }

        /// <summary>
        /// Each call creates its own key context, so position and direction are stored with
        /// separate context attributes. Example: for a three-item collection whose second item
        /// yields an empty key, the stored names are "RefEntityKey" and "RefEntityKey_2".
        /// </summary>
        private void SaveDependencyObj(object dependencyObject, AttributeSet attrSet, string entityTag, string contextTag, ReferenceKeyManager referenceKeyManager)
        {
            //Save the Context and refKey
            int context = referenceKeyManager.CreateKeyContext();

            if (dependencyObject is ObjectCollection)
            {
                int i = 1;
                foreach (object o in ((ObjectCollection)dependencyObject))
                {
                    byte[] refKey = GetRefKey(o, context);

                    if (refKey.Length != 0)
                    {
                        // The first item uses the bare tag and later items get "_i", matching the
                        // names LoadDependency probes. i advances only for a stored key, so an
                        // empty key leaves no gap in the sequence.
                        string keyName = i > 1 ? (string.Format("{0}_{1}", entityTag, i)) : entityTag;
                        attrSet.Add(keyName, ValueTypeEnum.kByteArrayType, refKey);
                        ++i;
                    }
                }
            }
            else
            {
                byte[] refKey = GetRefKey(dependencyObject, context);

                if (refKey.Length != 0)
                {
                    attrSet.Add(entityTag, ValueTypeEnum.kByteArrayType, refKey);
                }
            }

            // The context is saved even when no key was written, so LoadDependency can find the
            // context, find zero keys and return null.
            byte[] contextBuffer = new byte[0];
            referenceKeyManager.SaveContextToArray(context, ref contextBuffer);
            attrSet.Add(contextTag, ValueTypeEnum.kByteArrayType, contextBuffer);
        }   

        /// <summary>
        /// Returns an empty array for any object not among the listed geometry types; callers treat
        /// a zero length as nothing to store.
        /// </summary>
        private byte[] GetRefKey(object dependencyObject, int keyContext)
        {
            // Passed by ref so the matching GetReferenceKey call fills it with the key bytes.
            byte[] refKey = new byte[0];            

            //Store necessary info for a point
            if (dependencyObject is Face)
            {
                Face face = (Face)dependencyObject;
                face.GetReferenceKey(ref refKey, keyContext);
            }
            else if (dependencyObject is Edge)
            {
                Edge edge = (Edge)dependencyObject;
                edge.GetReferenceKey(ref refKey, keyContext);
            }
            else if (dependencyObject is WorkPoint)
            {
                WorkPoint point = (WorkPoint)dependencyObject;
                point.GetReferenceKey(ref refKey, keyContext);
            }
            else if (dependencyObject is Vertex)
            {
                Vertex vertex = (Vertex)dependencyObject;
                vertex.GetReferenceKey(ref refKey, keyContext);
            }
            else if (dependencyObject is SketchPoint)
            {
                SketchPoint sketchPoint = (SketchPoint)dependencyObject;
                sketchPoint.GetReferenceKey(ref refKey, keyContext);
            }
            else if (dependencyObject is SketchPoint3D)
            {
                SketchPoint3D sketchPoint = (SketchPoint3D)dependencyObject;
                sketchPoint.GetReferenceKey(ref refKey, keyContext);
            }
            else if (dependencyObject is WorkAxis)
            {
                WorkAxis workAxis = (WorkAxis)dependencyObject;
                workAxis.GetReferenceKey(ref refKey, keyContext);
            }
            else if (dependencyObject is WorkPlane)
            {
                WorkPlane workPlane = (WorkPlane)dependencyObject;
                workPlane.GetReferenceKey(ref refKey, keyContext);
            }
            else if (dependencyObject is SketchLine)
            {
                SketchLine sketchLine = (SketchLine)dependencyObject;
                sketchLine.GetReferenceKey(ref refKey, keyContext);
            }

            return refKey;
        }

        /// <summary>
        /// In case a document was imported in Inventor, the attribute is present but the data are not accessible in preservation, this function check if the attribute value is the same as the cached data
        /// </summary>
        /// <param name="document"></param>
        /// <param name="docValueToCompare"></param>
        /// <returns></returns>
        private bool IsEqualToInventorDocumentAttribute(Document document, string docValueToCompare)
        {
            // "Document>" is nine characters, so the cut keeps the text through the last closing
            // tag ending in it. Example: "<CaPartDocument>…</CaPartDocument>\r\n" is cut right
            // after "</CaPartDocument>", dropping trailing characters.
            int lastIndex = docValueToCompare.LastIndexOf("Document>");
            if(lastIndex >= 0)
            {
                docValueToCompare = docValueToCompare.Substring(0, lastIndex + 9);
            }

            //Get the ContentBuilderAttribute from the Document
            string docContentBuilderAttributeXmlString = GetXmlAttributeSet(document, m_ContentBuilderAttributeSets, m_ContentBuilderAttribute);
            // Ordinal comparison against the stored attribute; a missing attribute compares as an
            // empty string, so any non-empty XML counts as changed.
            return string.Equals(docValueToCompare, docContentBuilderAttributeXmlString, StringComparison.Ordinal);
        }
    }
}

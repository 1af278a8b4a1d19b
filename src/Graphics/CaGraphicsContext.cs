/*
 * Holds the Inventor client graphics and graphics data sets that connector graphics draw into, and
 * hands out IDs for new nodes and data sets. Built from a document alone, it finds or creates both
 * objects in a part or assembly document under a fixed client ID, so repeated contexts share them.
 * Built with an interaction events object, its properties instead return that object's interaction
 * data sets and preview client graphics. The Get*Set methods create data sets through whichever
 * source graphicsDataSets currently returns.
 */
using Inventor;

namespace UtilitiesPartModeler.Graphics
{
    public class CaGraphicsContext
    {
        private int nextDataSetId = 0;
        private int nextNodeId = 0;
        private Inventor.Document document;
        private GraphicsDataSets m_graphicsDataSets = null;
        private ClientGraphics m_clientGraphics = null;
        private InteractionEventsObject m_eventObject = null;
        
        /// <summary>
        /// Node IDs handed out by GetNextNodeId start at the given nextNodeId.
        /// </summary>
        public CaGraphicsContext(Document doc, int nextNodeId)
        {
            document = doc;
            this.nextNodeId = nextNodeId;
            Initialize(doc);
        }

        /// <summary>
        /// Records only the document and the event object; the graphics come from the event object
        /// whenever the properties are read, and node IDs start at 1.
        /// </summary>
        public CaGraphicsContext(Document doc, InteractionEventsObject eventObj)
        {
            document = doc;
            nextNodeId = 1;
            Initialize(doc, eventObj);
        }

        public GraphicsDataSets GraphicsDataSet
        {
            get { return graphicsDataSets; }
        }

        public ClientGraphics ClientGraphics
        {
            get { return clientGraphics; }
        }

        /// <summary>
        /// Redraws every view in the document's Views collection so that new client graphics become
        /// visible.
        /// </summary>
        public void Update()
        {
            Views views = document.Views;
            foreach (View view in views)
            {
                view.Update();
            }
        }

        public GraphicsColorSet GetColorSet()
        {
            return graphicsDataSets.CreateColorSet(GetNextDataSetId());
        }

        public GraphicsCoordinateSet GetCoordinateSet()
        {
            return graphicsDataSets.CreateCoordinateSet(GetNextDataSetId());
        }

        public GraphicsIndexSet GetIndexSet()
        {
            return graphicsDataSets.CreateIndexSet(GetNextDataSetId());
        }

        public GraphicsNormalSet GetNormalSet()
        {
            return graphicsDataSets.CreateNormalSet(GetNextDataSetId());
        }

        /// <summary>
        /// Returns the current ID and then increments it, so a context built with 5 hands out 5, 6,
        /// 7 and so on.
        /// </summary>
        public int GetNextNodeId()
        {
            return nextNodeId++;
        }

        private void Initialize(Document document)
        {
            ClientGraphicsCollection clientGraphicsCollection = null;
            GraphicsDataSetsCollection graphicsDataSetsCollection = null;
            // Only part and assembly documents are handled; in each, the component definition
            // holds the client graphics and the document holds the data sets.
            if (document is PartDocument)
            {
                PartDocument partDoc = document as PartDocument;
                clientGraphicsCollection = partDoc.ComponentDefinition.ClientGraphicsCollection;
                graphicsDataSetsCollection = partDoc.GraphicsDataSetsCollection;
            }
            else if (document is AssemblyDocument)
            {
                AssemblyDocument assyDoc = document as AssemblyDocument;
                clientGraphicsCollection = assyDoc.ComponentDefinition.ClientGraphicsCollection;
                graphicsDataSetsCollection = assyDoc.GraphicsDataSetsCollection;
            }

            // Fixed client ID under which both objects are looked up, so every context for the
            // same document reuses the same ones.
            string ClientID = "ContentBuilderSystem";

            // find or create the DefinitionClientGraphics and GraphicsDataSets objects
            ClientGraphics clientGraphics = null;
            foreach (ClientGraphics clientG in clientGraphicsCollection)
            {
                if (clientG.ClientId == ClientID)
                {
                    clientGraphics = clientG;
                    break;
                }
            }
            if (clientGraphics == null)
            {
                clientGraphics = clientGraphicsCollection.Add(ClientID);
            }

            GraphicsDataSets graphicsDataSets = null;
            // Inventor collections are indexed from 1, hence the loop bounds.
            for (int i = 1; i <= graphicsDataSetsCollection.Count; i++)
            {
                if (graphicsDataSetsCollection[i].ClientId == ClientID)
                {
                    graphicsDataSets = graphicsDataSetsCollection[i];
                    break;
                }
            }
            if (graphicsDataSets == null)
            {
                graphicsDataSets = graphicsDataSetsCollection.Add(ClientID);
            }

            Initialize(graphicsDataSets, clientGraphics);
        }

        private void Initialize(GraphicsDataSets dataSet, ClientGraphics clientGraphics)
        {
            graphicsDataSets = dataSet;
            this.clientGraphics = clientGraphics;
        }

        private void Initialize(Document doc, InteractionEventsObject eventObj)
        {
            document = doc;
            m_eventObject = eventObj;
            // Do not create interaction graphics when this function is call by preview stage.
        }

        private void Initialize(InteractionGraphics interactionGraphics)
        {
            Initialize(interactionGraphics.GraphicsDataSets, interactionGraphics.PreviewClientGraphics);
        }

        private int GetNextDataSetId()
        {
            // Counts on past the sets the shared data sets already hold (an earlier context's
            // among them), so data set IDs start at 1 and are never reused.
            nextDataSetId = System.Math.Max(nextDataSetId, graphicsDataSets.Count);
            return ++nextDataSetId;
        }

        /// <summary>
        /// Routes to the interaction graphics when an event object was given, and otherwise to the
        /// data sets found in the document; the setter affects only the latter.
        /// </summary>
        public GraphicsDataSets graphicsDataSets
        {
            get { 
                    if (m_eventObject != null)
                      return m_eventObject.InteractionGraphics.GraphicsDataSets;
                    else
                      return m_graphicsDataSets; 
                }

            set { m_graphicsDataSets = value; }
        }

        /// <summary>
        /// Uses the same routing as graphicsDataSets, returning the preview client graphics when an
        /// event object was given.
        /// </summary>
        public ClientGraphics clientGraphics
        {
            get 
            {
                if (m_eventObject != null)
                    return m_eventObject.InteractionGraphics.PreviewClientGraphics;
                else
                    return m_clientGraphics; 
            }

            set { m_clientGraphics = value; }
        }
    }
}

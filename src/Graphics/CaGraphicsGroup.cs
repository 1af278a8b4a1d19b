#region Namespaces

using AdiCtInventorCommon.Common;
using Inventor;

#endregion

namespace UtilitiesPartModeler.Graphics
{
    /// <summary>
    /// A grouping of graphics primitives that can be manipulated at once.
    /// This class provides an interface and implementation for some common functionality.
    /// </summary>
    public abstract class CaGraphicsGroup
    {
        #region Variables

        /// <summary>
        /// The context supplies the client graphics collection and the next free node id.
        /// </summary>
        private CaGraphicsContext graphicsContext;
        private GraphicsNode graphicsNode;
        /// <summary>
        /// The node id is kept with the definition so a later session can rebind to the same node.
        /// </summary>
        private int graphicsNodeId;

        #endregion

        /// <summary>
        /// Inner class for creation of graphics.  This should only be supplied
        /// by inherited classes.
        /// </summary>
        protected abstract void CreateGraphicsObjects();

        /// <summary>
        /// Inner class for destruction of graphics.  This should only be supplied
        /// by inherited classes.
        /// </summary>
        protected abstract void DestroyGraphicsObjects();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CaGraphicsGroup(CaGraphicsContext context)
        {
            graphicsContext = context;
            Anchor = new CaPoint();
            Orientation = new CaMatrix();
        }

        /// <summary>
        /// The CaGraphicsContext that this object is tied to.
        /// </summary>
        public CaGraphicsContext GraphicsContext
        {
            get { return graphicsContext; }
        }

        /// <summary>
        /// The GraphicsNode that this object is tied to.
        /// </summary>
        public GraphicsNode GraphicsNode
        {
            get { return graphicsNode; }
        }

        /// <summary>
        /// A body space orientation representing the geometric orientation
        /// of the object.
        /// </summary>
        public CaMatrix Orientation { get; set; }

        /// <summary>
        /// A body space point representing the geometric placement
        /// anchor of the object.
        /// </summary>
        public CaPoint Anchor { get; set; }

        /// <summary>
        /// The visibility flag for the primitive collection.
        /// </summary>
        public bool Visible
        {
            // A group without a node always reads as hidden, and setting visibility on it has no
            // effect.
            get { return null != graphicsNode && graphicsNode.Visible; }
            set
            {
                if (null != graphicsNode)
                {
                    // The node is written only on a real change, which avoids needless display
                    // updates.
                    if (graphicsNode.Visible != value)
                    {
                        graphicsNode.Visible = value;
                    }
                }
            }
        }

        /// <summary>
        /// Centralized location for primitive creation.
        /// </summary>
        public TriangleGraphics GetTriangleGraphics()
        {
            // Each primitive factory returns null until a node exists, so callers must check the
            // result.
            if (!IsGraphicsCreated())
                return null;

            return graphicsNode.AddTriangleGraphics();
        }

        /// <summary>
        /// Centralized location for primitive creation.
        /// </summary>
        public TriangleFanGraphics GetTriangleFanGraphics()
        {
            if (!IsGraphicsCreated())
                return null;

            return graphicsNode.AddTriangleFanGraphics();
        }

        /// <summary>
        /// Centralized location for primitive creation.
        /// </summary>
        public TriangleStripGraphics GetTriangleStripGraphics()
        {
            if (!IsGraphicsCreated())
                return null;

            return graphicsNode.AddTriangleStripGraphics();
        }

        /// <summary>
        /// Centralized location for primitive creation.
        /// </summary>
        public LineGraphics GetLineGraphics()
        {
            if (!IsGraphicsCreated())
                return null;

            return graphicsNode.AddLineGraphics();
        }

        /// <summary>
        /// Centralized location for primitive creation.
        /// </summary>
        public LineStripGraphics GetLineStripGraphics()
        {
            if (!IsGraphicsCreated())
                return null;

            return graphicsNode.AddLineStripGraphics();
        }

        /// <summary>
        /// Centralized location for primitive creation.
        /// </summary>
        public SurfaceGraphics GetSurfaceGraphics(object surface)
        {
            if (!IsGraphicsCreated())
                return null;

            return graphicsNode.AddSurfaceGraphics(surface);
        }

        /// <summary>
        /// Centralized location for primitive creation.
        /// </summary>
        public TextGraphics GetTextGraphics()
        {
            if (!IsGraphicsCreated())
                return null;

            return graphicsNode.AddTextGraphics();
        }

        /// <summary>
        /// Locate the graphics node and proceed with initialization of the graphics instance (node and primitives).
        /// </summary>
        protected void CreateGraphics(int graphicsNodeID = -1)
        {
            // Creating twice would add a second node, so an existing node makes this a no-op.
            if (IsGraphicsCreated())
                return;

            // The node must exist before the subclass adds primitives, and if node creation fails
            // the subclass hooks are skipped.
            PreCreateGraphics(graphicsNodeID);
            if (!IsGraphicsCreated())
                return;

            CreateGraphicsObjects();

            PostCreateGraphics();
        }

        /// <summary>
        /// Destroy the graphics primitives and the node.
        /// </summary>
        public void DestroyGraphics()
        {
            if (!IsGraphicsCreated())
                return;

            // Subclass primitives are released before the node that owns them is deleted.
            DestroyGraphicsObjects();

            if (null != graphicsNode)
            {
                graphicsNode.Delete();
                // Clearing the reference marks the group as not created, so it can be created
                // again later.
                graphicsNode = null;
            }
        }

        protected bool IsGraphicsCreated()
        {
            return (null != graphicsNode);
        }

        public int GraphicsNodeId
        {
            get
            {
                return graphicsNodeId;
            }
            set
            {
                // Assigning the same id again does not look the node up a second time; a new id
                // rebinds to a node that must already exist in the client graphics.
                if (graphicsNodeId != value)
                {
                    graphicsNodeId = value;
                    CaGraphicsContext context = GraphicsContext;
                    graphicsNode = context.ClientGraphics.ItemById[graphicsNodeId];
                }
            }
        }

        /// <summary>
        /// Hook which allows inserting logic into superclass common code before graphics are created.
        /// </summary>
        protected virtual void PreCreateGraphics(int graphicsNodeID)
        {
            CaGraphicsContext context = GraphicsContext;
            // A negative id, which is the default, asks the context for a fresh id; otherwise the
            // stored id is reused so the node keeps its identity.
            if (graphicsNodeID < 0)
            {
                graphicsNodeId = context.GetNextNodeId();
            }
            else
            {
                graphicsNodeId = graphicsNodeID;
            }
            graphicsNode = context.ClientGraphics.AddNode(graphicsNodeId);
            if (null == graphicsNode)
            {
                return;
            }

            // initialize some base graphics node properties
            graphicsNode.Selectable = true;
            // The new node is given the group's current Visible value, and that value is read back
            // from this same node.
            graphicsNode.Visible = Visible;
            // The node stays shown while the part is edited in place inside another document.
            graphicsNode.VisibleInActiveEditObject = true;
        }

        /// <summary>
        /// Hook which allows inserting logic into superclass common code after graphics are created.
        /// </summary>
        protected virtual void PostCreateGraphics()
        {
        }
    }
}

/*
 * Abstract graphics group that adds an ID, a display name and a Dirty flag, so that UpdateGraphics
 * rebuilds the client graphics only after something has changed, by destroying any existing
 * graphics and creating them again.
 */
using System;
using Inventor;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;

namespace UtilitiesPartModeler.Graphics
{
    public abstract class CaGraphicsConnection : CaGraphicsGroup
    {
        private string displayname;

        public CaGraphicsConnection(CaGraphicsContext context) : base(context)
        {
            Dirty = true;
        }

        public string ID { get; set; }

        public string DisplayName
        {
            get { return displayname; }
            set
            {
                // The comparison ignores case, so a change in case alone keeps the old name and
                // does not mark the object dirty.
                if (string.Compare(displayname, value, true) != 0)
                {
                    displayname = value;

                    if (IsGraphicsCreated())
                    {
                        GraphicsNode graphicsNode = GraphicsNode;

                        if (graphicsNode.DisplayName != displayname)
                            graphicsNode.DisplayName = displayname;
                    }

                    Dirty = true;
                }
            }
        }

        public bool Dirty { get; set; }

        /// <summary>
        /// Does nothing while Dirty is false; the connector subclasses clear Dirty at the end of
        /// their CreateGraphicsObjects.
        /// </summary>
        public void UpdateGraphics(int graphicsNodeID = -1)
        {
            if (!Dirty)
                return;

            if (IsGraphicsCreated())
                DestroyGraphics();

            CreateGraphics(graphicsNodeID);
        }
        
        /// <summary>
        /// Copies the display name onto the node once the base has created it, which covers a name
        /// set before any graphics existed.
        /// </summary>
        protected override void PreCreateGraphics(Int32 graphicsNodeID)
        {
            base.PreCreateGraphics(graphicsNodeID);

            if (!IsGraphicsCreated())
                return;

            if (!string.IsNullOrEmpty(DisplayName))
                GraphicsNode.DisplayName = DisplayName;
        }

        protected override void DestroyGraphicsObjects()
        {
           
        }
    }
}

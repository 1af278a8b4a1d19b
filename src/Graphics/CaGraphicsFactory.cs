/*
 * Builds and refreshes the display graphics for connectors from their connector definitions.
 * CreateConnectorGraphics either reuses a supplied graphics object or gets a new one for the
 * definition's graphics type. It then copies the id, name, placement, color and size, calls
 * UpdateGraphics, and sets visibility last. RefreshConnectorGraphics applies the same properties
 * to an existing graphics object in place and clears its Dirty flag without calling
 * UpdateGraphics. Both send UCS connectors through PerformRotation, which turns the definition's
 * orientation about the connector's center.
 */
#region Namespaces

using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Data;
using System.Drawing;
using Inventor;
using Color = System.Drawing.Color;

#endregion

namespace UtilitiesPartModeler.Graphics
{
    /// <summary>
    /// Factory for producing graphics for the different types of connector
    /// </summary>
    internal class CaGraphicsFactory
    {
        /// <summary>
        /// Produces graphics for a Connector from a (CaConnectors) definition
        /// </summary>
        /// <param name="context">graphics context</param>
        /// <param name="connectorDef">connector definition</param>
        /// <param name="originalConnector">existing connector graphics to reuse, if any</param>
        /// <returns>the new connector graphics object</returns>
        public static CaGraphicsConnector CreateConnectorGraphics(CaGraphicsContext context, CaConnector connectorDef,
                                                                  CaGraphicsConnector originalConnector = null)
        {
            // A missing context or definition gives null instead of throwing, and no graphics
            // object is touched.
            if (null == context || null == connectorDef)
                return null;

            // This type only picks the kind of a new graphics object; the size switch further down
            // reads the graphics object's own GraphicsType, so a reused object keeps its existing
            // kind.
            CaConnectorGraphicsType type = connectorDef.ConnectorGraphicsType;
            CaGraphicsConnector connector = null;

            // use the original connector if it is supplied, otherwise create a new one
            if (null != originalConnector)
            {
                connector = originalConnector;
                // RefreshConnectorGraphics is the method that sets this flag back to false.
                connector.Dirty = true; // set dirty so that connector gets recreated
            }
            else
            {
                // If this returns null, the whole setup block is skipped and null is returned to
                // the caller.
                connector = CaGraphicsConnector.GetConnectorGraphics(type, context);
            }

            if (null != connector)
            {
                // initialize more base members
                connector.ID = connectorDef.ConnectorId;
                connector.DisplayName = connectorDef.ConnectorName;
                CaMatrix matrix = new CaMatrix();
                Point3d centerPoint = connectorDef.CenterPoint;
                connector.Anchor = new CaPoint(centerPoint.X, centerPoint.Y, centerPoint.Z);
                Vector3d direction = connectorDef.Direction;
                // The matrix is made from two point and vector pairs: the origin with the unit Z
                // axis, and the anchor with the definition's direction.
                matrix.Make(new CaPoint(), new CaVector(0, 0, 1), connector.Anchor, new CaVector(direction.X, direction.Y, direction.Z));
                connector.Orientation = matrix;

                bool isHidden =  (connectorDef.DisplayState == DisplayState.Hidden); // cache this value so that we do not call the method more than once

                // Hidden connectors are drawn as wireframe, and visibility itself is applied only
                // after UpdateGraphics.
                connector.WireFrame = isHidden;
                // Color is picked by connector type. A Master is magenta when sick and dark orange
                // otherwise. A Specialized connector is always firebrick, whatever IsSick says.
                // Any other type is red when sick and green otherwise.
                switch (connectorDef.ConnectorType)
                {
                    case ConnectorType.Master:
                        connector.Color = connectorDef.IsSick ? Color.Magenta : Color.DarkOrange;
                        break;
                    case ConnectorType.Specialized:
                        connector.Color = Color.Firebrick;
                        break;
                    default:
                        connector.Color = connectorDef.IsSick ? Color.Red : Color.Green;
                        break;
                }


                // Each case checks the definition's subclass with 'is'. If the definition is not
                // the matching subclass, the radius falls back to 1. A graphics type with no case
                // here gets no size set.
                switch (connector.GraphicsType)
                {
                    case CaConnectorGraphicsType.Circular:
                        CaGraphicsConnectorCircular circularGraphics = connector as CaGraphicsConnectorCircular;
                        if (connectorDef is CaCircularConnector)
                        {
                            CaCircularConnector circularConnector = connectorDef as CaCircularConnector;
                            circularGraphics.Radius = circularConnector.Radius;
                        }
                        else
                            circularGraphics.Radius = 1;

                        break;
                    case CaConnectorGraphicsType.Point:
                        CaGraphicsConnectorPoint pointGraphics = connector as CaGraphicsConnectorPoint;
                        if (connectorDef is CaPointConnector)
                        {
                            CaPointConnector pointConnector = connectorDef as CaPointConnector;
                            pointGraphics.Radius = pointConnector.Radius;
                        }
                        else
                            pointGraphics.Radius = 1;

                        break;
                    case CaConnectorGraphicsType.Conical:
                        CaGraphicsConnectorConical conicalGraphics = connector as CaGraphicsConnectorConical;
                        if (connectorDef is CaConeConnector)
                        {
                            CaConeConnector coneConnector = connectorDef as CaConeConnector;
                            conicalGraphics.Radius = coneConnector.Radius;
                        }
                        else
                            conicalGraphics.Radius = 1;

                        break;
                    case CaConnectorGraphicsType.UCS:
                        // This must run after Orientation is set above, because PerformRotation
                        // multiplies onto the orientation the graphics object already has.
                        PerformRotation(connectorDef, connector);
                        break;
                }

                // This runs after every property is set, so the graphics are built from the
                // finished state and tied to the node id stored on the definition.
                connector.UpdateGraphics(connectorDef.GraphicsNodeId);

                // CaGraphicsGroup.Visible ignores assignments while no graphics node is bound, so
                // visibility is set only after UpdateGraphics.
                connector.Visible = !isHidden;
            }

            return connector;
        }

        /// <summary>
        /// Re-applies a definition's properties to an already built graphics object. A null
        /// definition returns the original object untouched, and a null original returns null.
        /// </summary>
        public static CaGraphicsConnector RefreshConnectorGraphics(CaConnector connectorDef,
                                                                   CaGraphicsConnector originalConnector)
        {
            if (null == connectorDef)
                return originalConnector;

            CaGraphicsConnector connector = originalConnector;

            if (null != connector)
            {
                // initialize more base members
                connector.ID = connectorDef.ConnectorId;
                connector.DisplayName = connectorDef.ConnectorName;
                CaMatrix matrix = new CaMatrix();
                Point3d centerPoint = connectorDef.CenterPoint;
                connector.Anchor = new CaPoint(centerPoint.X, centerPoint.Y, centerPoint.Z);
                Vector3d direction = connectorDef.Direction;
                matrix.Make(new CaPoint(), new CaVector(0, 0, 1), connector.Anchor, new CaVector(direction.X, direction.Y, direction.Z));
                connector.Orientation = matrix;

                bool isHidden =  (connectorDef.DisplayState == DisplayState.Hidden); // cache this value so that we do not call the method more than once

                connector.WireFrame = isHidden;
                // The caller binds GraphicsNodeId before calling, so the node already exists here
                // and visibility can be set right away.
                connector.Visible = !isHidden;

                switch (connectorDef.ConnectorType)
                {
                    case ConnectorType.Master:
                        connector.Color = connectorDef.IsSick ? Color.Magenta : Color.DarkOrange;
                        break;
                    case ConnectorType.Specialized:
                        connector.Color = Color.Firebrick;
                        break;
                    default:
                        connector.Color = connectorDef.IsSick ? Color.Red : Color.Green;
                        break;
                }

                switch (connector.GraphicsType)
                {
                    case CaConnectorGraphicsType.Circular:
                        CaGraphicsConnectorCircular circularGraphics = connector as CaGraphicsConnectorCircular;
                        if (connectorDef is CaCircularConnector)
                        {
                            CaCircularConnector circularConnector = connectorDef as CaCircularConnector;
                            circularGraphics.Radius = circularConnector.Radius;
                        }
                        else
                            circularGraphics.Radius = 1;

                        break;
                    case CaConnectorGraphicsType.Point:
                        CaGraphicsConnectorPoint pointGraphics = connector as CaGraphicsConnectorPoint;
                        if (connectorDef is CaPointConnector)
                        {
                            CaPointConnector pointConnector = connectorDef as CaPointConnector;
                            pointGraphics.Radius = pointConnector.Radius;
                            // Only this refresh path halves the radius for Master and Specialized
                            // point connectors: a definition radius of 4 gives 2, and the fallback
                            // of 1 gives 0.5. CreateConnectorGraphics does not halve it.
                            if (connectorDef.ConnectorType == ConnectorType.Master ||
                                connectorDef.ConnectorType == ConnectorType.Specialized)
                                pointGraphics.Radius = pointConnector.Radius / 2;
                        }
                        else
                        {
                            pointGraphics.Radius = 1;
                            if (connectorDef.ConnectorType == ConnectorType.Master ||
                                connectorDef.ConnectorType == ConnectorType.Specialized)
                                pointGraphics.Radius = 0.5;
                        }

                        
                        break;
                    case CaConnectorGraphicsType.Conical:
                        CaGraphicsConnectorConical conicalGraphics = connector as CaGraphicsConnectorConical;
                        if (connectorDef is CaConeConnector)
                        {
                            CaConeConnector coneConnector = connectorDef as CaConeConnector;
                            conicalGraphics.Radius = coneConnector.Radius;
                        }
                        else
                            conicalGraphics.Radius = 1;

                        break;
                    case CaConnectorGraphicsType.UCS:
                        PerformRotation(connectorDef, connector);
                        break;
                }

                // Marks the object as current, undoing the Dirty flag that CreateConnectorGraphics
                // sets on reused objects.
                connector.Dirty = false;
            }

            return connector;
        }

        /// <summary>
        /// Sets the radius for a UCS graphics object and, for a UCS definition, turns its
        /// orientation by the definition's Orientation about the connector center. Any other
        /// definition gets a radius of 1 and no rotation.
        /// </summary>
        private static void PerformRotation(CaConnector connectorDef, CaGraphicsConnector newConnector)
        {

            var ucsConnector = newConnector as CaGraphicsConnectorUCS;

            if (connectorDef is CaUCSConnector)
            {
                CaUCSConnector ucsDef = connectorDef as CaUCSConnector;

                ucsConnector.Radius = ucsDef.Radius;

                // The center point becomes a vector so it can be used as a translation in both
                // directions.
                CaVector localCP = new CaVector(ucsDef.CenterPoint.X, ucsDef.CenterPoint.Y, ucsDef.CenterPoint.Z);
                CaMatrix lmatrix = new CaMatrix();
                CaMatrix dmatrix = new CaMatrix();
                // Shifting to the origin first makes the rotation happen about the center. For
                // example, with a center of (10,0,0), the center moves to the origin, stays there
                // when rotated, and moves back to (10,0,0), so it never moves.
                lmatrix.Translate(-localCP);
                dmatrix.Translate(localCP);

                // Matrices apply right to left: the placement matrix comes first, then the shift
                // to the origin, then the definition rotation, then the shift back.
                ucsConnector.Orientation = dmatrix*ucsDef.Orientation*lmatrix*ucsConnector.Orientation;
            }
            else
                ucsConnector.Radius = 1;
        }
    }
}

using System;
using System.Linq;
using AdiCtInventorCommon.Common;
using Inventor;
using AdiCtInventorCommon.Data;
using AdiCtInventorCommon.Globals;
using System.Xml.Serialization;
using UtilitiesPartModeler.Common;
using static System.FormattableString;

namespace UtilitiesPartModeler.Data
{
    /// <summary>
    /// Holds one connector's geometry and state for XML storage, plus cover or grate details read
    /// from a selected face. Inventor objects are excluded from XML; the Point3d and Vector3d
    /// copies are what is written and read.
    /// </summary>
    [Serializable]
    [XmlRoot("Material")]
    [XmlInclude(typeof(CaCircularConnector))]
    [XmlInclude(typeof(CaPointConnector))]
    public class CaMaterial
    {
        private Face m_FaceObject = null;

        /// <summary>
        /// Center the connector Point.
        /// </summary>
        private Inventor.Point centerPoint = null;

        /// <summary>
        /// Direction used when new representation is created with the specific material. 
        /// This specifies the extrusion direction.
        /// When creating revolved representation, this will represent the rotation axis.
        /// </summary>
        private Inventor.UnitVector direction = null;

        /// <summary>
        /// Center Point of the Connector.
        /// </summary>
        Point3d centerPointP3d;

        /// <summary>
        /// Vector used when new representation is created with the specific material. 
        /// This specifies the extrusion direction.
        /// When creating revolved representation, this will represent the rotation axis.
        /// </summary>
        Vector3d directionV3d;

        /// <summary>
        /// Highest value of the browser node display state enumeration.
        /// </summary>
        private const int LastDisplayStateValue = 46868;

        //Constructor
        public CaMaterial()
        {
            ExtraInitialize();
        }

        /// <summary>
        /// The connector id is the shared prefix followed by the index, so index 3 gives the prefix
        /// with "3" appended.
        /// </summary>
        public CaMaterial(int index)
        {
            Index = index;
            ConnectorId = $"{AdiCtInventorCommon.Common.CaConstants.CONNECTIONPOINT_ID_PREFIX}{Index}";

            ExtraInitialize();
        }

        public CaMaterial(string connectorId)
        {
            ConnectorId = connectorId;

            ExtraInitialize();
        }

        /// <summary>
        /// Every constructor ends here, so a new material starts as a Cover with Round form and
        /// zero sizes. It needs a running Inventor application for ActiveDocument.
        /// </summary>
        private void ExtraInitialize()
        {
            DisplayState = BrowserNodeDisplayStateEnum.kTransitionNormalState;
            Document = CaAddInGlobals.Application.ActiveDocument;
            GraphicsNodeId = -1;

            // PreviousType is set before CleanMaterial runs, so a later reset to None can fall
            // back to Cover.
            Type = CoverGrateType.Cover;
            PreviousType = CoverGrateType.Cover;

            CleanMaterial();
        }

        /// <summary>
        /// Resets the derived face data. A Type of None is replaced by PreviousType; any other Type
        /// becomes the new PreviousType. Form returns to Round and all sizes and rotation to zero.
        /// </summary>
        private void CleanMaterial()
        {
            Update = false;

            if(Type == CoverGrateType.None)
            {
                Type = PreviousType;
            }
            else
            {
                PreviousType = Type;
            }

            TextureFilename = string.Empty;
            BumpMapImageFilename = string.Empty;
            Rotation = 0;
            Length = 0;
            Width = 0;

            Form = CoverGrateForm.Round;
        }


        /// <summary>
        /// Get or sets the index.
        /// </summary>
        [XmlIgnore]
        public int Index { get; private set; }

        /// <summary>
        /// Graphics Node Id 
        /// </summary>
        [XmlElement]
        public int GraphicsNodeId { get; set; }

        /// <summary>
        /// Gets or sets the connector name.
        /// </summary>
        [XmlElement]
        public string ConnectorName { get; set; }

        /// <summary>
        /// Gets or sets the connector Id.
        /// </summary>
        [XmlElement]
        public string ConnectorId { get; set; }

        /// <summary>
        /// Gets a value indicating if the connector is no good. 
        /// </summary>
        [XmlIgnore]
        public bool IsSick
        {
            // A connector counts as sick only when its browser node is in the disabled state.
            get
            {
                return DisplayState == BrowserNodeDisplayStateEnum.kDisabledState;
            }
        }
        /// <summary>
        /// Gets or sets the connector DisplayState.
        /// </summary>
        [XmlIgnore]
        public BrowserNodeDisplayStateEnum DisplayState { get; set; }

        /// <summary>
        /// Gets or sets the connector DisplayState.
        /// </summary>
        [XmlElement]
        public string DisplayStateString
        {
            // XML stores the enum name; reading goes through GetDisplayState, so an unknown name
            // falls back to the transition normal state.
            get
            {
                return DisplayState.ToString();
            }

            set
            {
                DisplayState = GetDisplayState(value);
            }
        }

        /// <summary>
        /// Type of the connector.
        /// </summary>
        [XmlElement]
        public ConnectorType ConnectorType { get; set; }

        /// <summary>
        /// Kind of the connector.
        /// </summary>
        [XmlElement]
        public CaConnectorGraphicsType ConnectorGraphicsType { get; set; }

        /// <summary>
        /// Center Point of the Connector.
        /// </summary>
        [XmlElement]
        public Point3d CenterPoint
        {
            // The live Inventor point, when present, takes priority. It is copied into the
            // serialisable Point3d on every read, so XML gets current coordinates.
            get
            {
                if (centerPoint != null)
                {
                    centerPointP3d.X = centerPoint.X;
                    centerPointP3d.Y = centerPoint.Y;
                    centerPointP3d.Z = centerPoint.Z;
                }
                return centerPointP3d;
            }
            set
            {
                // A null value from XML leaves both fields unchanged rather than clearing them.
                if (value == null)
                {
                    return;
                }
                centerPointP3d = value;

                // This rebuilds the transient Inventor point from the stored coordinates, so it
                // needs the application to be available during deserialisation.
                centerPoint = CaAddInGlobals.Application.TransientGeometry.CreatePoint(centerPointP3d.X, centerPointP3d.Y, centerPointP3d.Z);
            }
        }

        /// <summary>
        /// Vector used when new representation is created with the specific material. 
        /// This specifies the extrusion direction.
        /// When creating revolved representation, this will represent the rotation axis.
        /// </summary>
        [XmlElement]
        public Vector3d Direction
        {
            get
            {
                // Same pattern as CenterPoint: the live unit vector wins over the stored copy.
                if (direction != null)
                {
                    directionV3d.X = direction.X;
                    directionV3d.Y = direction.Y;
                    directionV3d.Z = direction.Z;
                }
                return directionV3d;
            }
            set
            {
                if (value == null)
                {
                    return;
                }
                directionV3d = value;

                // CreateUnitVector normalises the vector, so the live direction can differ in
                // length from the stored Vector3d until the next read refreshes it.
                direction = CaAddInGlobals.Application.TransientGeometry.CreateUnitVector(directionV3d.X, directionV3d.Y, directionV3d.Z);
            }
        }

        /// <summary>
        /// This value inidates whether in the CalculatedConnectionPointDirection the user chose to reverse
        /// the calculated value based on which angle was determined when the connector was retrieved from the HLVD. 
        /// This is relevant for when we need to know which angle
        /// was used when determining the Attitude aka Orientation of the component. 
        /// </summary>
        [XmlElement]
        public bool ReverseNormal { get; set; }

        /// <summary>
        /// Gets or sets the 'dependent' entity, such as BendEdgel that was determined as being
        /// valid for being a connector.
        ///</summary>
        [XmlIgnore]
        public object DependentEntity { get; set; }

        /// <summary>
        /// Gets or sets the Face object.
        /// </summary>
        [XmlIgnore]
        public Face FaceObject
        {
            get
            {
                return m_FaceObject;
            }
            // Setting a face first clears the earlier derived data. Cover or grate details are
            // then read only from a render style set directly on the face. A null face leaves the
            // cleared defaults.
            set
            {
                m_FaceObject = value;

                CleanMaterial();

                if (m_FaceObject != null)
                {
                    Int32 facetCount;
                    Int32 vertexCount;

                    Double[] facetIndexBuffer = new Double[0];
                    Double[] tritexCoordBuffer = new Double[0];

                    Int32[] normalVectorIndexs = new Int32[0];

                    Double[] facetVertexCoordBuffer = new Double[0];

                    // The last buffer receives the texture coordinates, a u, v pair per vertex. The
                    // rectangle size is measured from it further down.
                    m_FaceObject.CalculateFacetsAndTextureMap(-1d, out vertexCount, out facetCount,
                       out facetIndexBuffer, out tritexCoordBuffer, out normalVectorIndexs, out facetVertexCoordBuffer);

                    StyleSourceTypeEnum sourceType = StyleSourceTypeEnum.kObjectOverrideStyle;

                    RenderStyle renderStyle = m_FaceObject.GetRenderStyle(out sourceType);

                    // Only a style override on the face counts. An inherited style clears the
                    // data, but the form is still worked out below.
                    if (sourceType == StyleSourceTypeEnum.kObjectOverrideStyle)
                    {
                        Update = true;

                        TextureFilename = renderStyle.TextureFilename;

                        var name = renderStyle.Name;

                        // The style name prefix, compared without case, picks the type. Any other
                        // name resets everything, including Update, which stops the bump map and
                        // rotation from being copied.
                        if (name.ToUpper().StartsWith("GRATE"))
                        {
                            Type = CoverGrateType.Grate;
                        }
                        else if (name.ToUpper().StartsWith("COVER"))
                        {
                            Type = CoverGrateType.Cover;
                        }
                        else
                        {
                            CleanMaterial();
                        }

                        if (Update)
                        {
                            BumpMapImageFilename = renderStyle.BumpMapImageFilename;
                            // The style stores rotation in radians; Rotation is kept in degrees.
                            Rotation = CaUtils.RadianToDegree(renderStyle.TextureRotation);
                        }
                    }
                    else
                    {
                        CleanMaterial();
                    }

                    // A single circular edge is treated as round, and length and width both take
                    // the diameter. A radius of 0.5 gives 1.0 for each.
                    if (this.FaceObject.Edges.Count == 1 && this.FaceObject.EdgeLoops[1].Edges[1].GeometryType == CurveTypeEnum.kCircleCurve)
                    {
                        Form = CoverGrateForm.Round;

                        var diameter = (AdiCtInventorCommon.Common.MathUtilities.GetDependentRadius(CaAddInGlobals.Application, this.FaceObject) * 2);
                        Length = diameter;
                        Width = diameter;
                    }
                    else if (this.FaceObject.Edges.Count == 4)
                    {
                        // The first x and y seed the min and max values. After that the loop
                        // switches between x and y on each value, as the buffer holds u, v
                        // pairs.
                        var minX = 0.0;
                        var minY = 0.0;
                        var maxX = 0.0;
                        var maxY = 0.0;
                        var first = false;
                        var x = true;

                        foreach (var item in facetVertexCoordBuffer)
                        {
                            var coord = item;

                            if (first)
                            {
                                if (x)
                                { 
                                    if(coord< minX)
                                    {
                                        minX = coord;
                                    }
                                    else if(coord > maxX)
                                    {
                                        maxX = coord;
                                    }
                                    
                                    x = false;
                                }
                                else
                                {
                                    if (coord < minY)
                                    {
                                        minY = coord;
                                    }
                                    else if (coord > maxY)
                                    {
                                        maxY = coord;
                                    }

                                    x = true;
                                }
                            }  
                            else
                            {
                                if(x)
                                {
                                    minX = item;
                                    maxX = item;
                                    x = false;
                                }
                                else
                                {
                                    minY = item;
                                    maxY = item;
                                    x = true;
                                    first = true;
                                }
                            }
                        }

                        // If minX is -1 and maxX is 2, Length is 3.
                        Length = maxX - minX;
                        Width = maxY - minY;

                        // Length always holds the longer side. When the sides swap, the texture
                        // rotation gains 90 degrees to match.
                        if(Length < Width)
                        {
                            Rotation += 90;
                            Length = maxY - minY;
                            Width = maxX - minX;
                        }

                        // A ratio above 1.1 is rectangular; 3 by 2.8 gives about 1.07, so it
                        // counts as square. A Width of zero makes the ratio infinite, so the face
                        // counts as rectangular.
                        if ( Length / Width > 1.1)
                        {
                            Form = CoverGrateForm.Rectangular;
                        }
                        else
                        {
                            Form = CoverGrateForm.Square;
                        }
                    }
                }
            }
        }

        [XmlIgnore]
        public string TextureFilename { get; set; }

        [XmlIgnore]
        public string BumpMapImageFilename { get; set; }

        [XmlIgnore]
        public double TextureMapRotation { get; set; }

        [XmlIgnore]
        public bool Update { get; set; }

        [XmlIgnore]
        public CoverGrateType Type { get; set; }

        [XmlIgnore]
        public CoverGrateType PreviousType { get; set; }

        [XmlIgnore]
        public double Rotation { get; set; }

        [XmlIgnore]
        public CoverGrateForm Form { get; set; }

        [XmlIgnore]
        public Document Document { get; set; }

        [XmlIgnore]
        public double Length { get; set; }

        [XmlIgnore]
        public double Width { get; set; }

        /// <summary>
        /// Checks each enum value from the transition normal state up to LastDisplayStateValue by
        /// its name, and returns the transition normal state when nothing matches.
        /// </summary>
        private BrowserNodeDisplayStateEnum GetDisplayState(string displayState)
        {
            for (var suppType = BrowserNodeDisplayStateEnum.kTransitionNormalState; (int)suppType <= LastDisplayStateValue; suppType++)
            {
                string suppTypeString = suppType.ToString();
                if (displayState == suppTypeString)
                {
                    return suppType;
                }
            }

            return BrowserNodeDisplayStateEnum.kTransitionNormalState;
        }

        /// <summary>
        /// Returns the live Inventor vector, which is null until a direction has been set.
        /// </summary>
        public UnitVector GetDirection()
        {
            return direction;
        }

        /// <summary>
        /// This macro sets the value to the direction parameter.
        /// </summary>
        /// <param name="value">A UI data retrieved from dialog.</param>
        protected void SetDirection(Inventor.UnitVector value)
        {
            if (value != null)
            {
                direction = value;
                directionV3d = new Vector3d(direction.X, direction.Y, direction.Z);
            }
        }

        /// <summary>
        /// This macro sets the centerPoint when the connector is set.
        /// </summary>
        /// <param name="cp">CenterPoint</param>
        protected void SetCenterPoint(Inventor.Point cp)
        {
            if (cp != null)
            {
                centerPoint = cp;
                centerPointP3d = new Point3d(centerPoint.X, centerPoint.Y, centerPoint.Z);
            }
        }

        /// <summary>
        /// Get the Geometry from the Dependent Entity.  The Geometry are the Direction and the CenterPoint
        /// </summary>
        /// <param name="dependentEntity">This can be null, but if passed in then the Dependent Entity will be overwritten.
        /// If left null then the Direction and the Center won't be set.</param>
        public virtual void RefreshGeometry(object dependentEntity = null)
        {
            // Passing null keeps the current dependent entity and recomputes from it.
            if(dependentEntity != null)
            {
                DependentEntity = dependentEntity;
            }

            Inventor.UnitVector direction = AdiCtInventorCommon.Common.MathUtilities.GetConnectionPointDirection(DependentEntity);

            if (ReverseNormal)
            {
                //Flip the direction
                direction.X = -direction.X;
                // Each component is negated in place on the vector that was returned, so the
                // stored direction points the other way.
                direction.Y = -direction.Y;
                direction.Z = -direction.Z;
            }

            // Set the extrusion direction.
            SetDirection(direction);


            // A null center point leaves the earlier center unchanged, while the direction is
            // still replaced.
            Inventor.Point centerPoint = AdiCtInventorCommon.Common.MathUtilities.GetCenterPoint(DependentEntity);
            if (centerPoint != null)
            {
                SetCenterPoint(centerPoint);
            }
        }
    }
}

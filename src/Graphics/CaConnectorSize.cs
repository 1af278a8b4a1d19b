using AdiCtInventorCommon.Common;
using AdiCtInventorCommon.Data;
using Inventor;
using System;
using System.Xml.Serialization;

namespace UtilitiesPartModeler.Graphics
{
    /// <summary>
    /// Class to store size information about connector
    /// </summary>

    [XmlInclude(typeof(CaConnectorSizeDiameter))]
    [Serializable]
    public abstract class CaConnectorSize
    {
        /// <summary>
        /// Fields are protected so derived size types set their own shape and inference type in
        /// their constructors.
        /// </summary>
        protected CaGeometricInferenceType inferenceType;    // describe shape type of inference
        protected CaConnectorGraphicsType graphicsType;    // describe shape, hole object can be threaded or not
        protected ObjectCollection inferences;             // store inferences
        protected ObjectCollection parameters;             // store users input as parameters (currently not in use)
        protected CaGeometricInference inferenceGeo;       // store geometry inference
        protected CaMatrix orientation;
        protected CaMatrix proxyOrient;

        /// <summary>
        /// Changing the flip only through the Flip property also clears the cached inference.
        /// </summary>
        protected bool flipOrientation;

        // constructor
        public CaConnectorSize()
        {
            inferences = CaGeometricInferenceInputs.MakeObjectCollection();
            parameters = CaGeometricInferenceInputs.MakeObjectCollection();
            inferenceGeo = null;
            orientation = new CaMatrix();
            proxyOrient = new CaMatrix();
            flipOrientation = false;
            graphicsType = CaConnectorGraphicsType.TypeNone;
            inferenceType = CaGeometricInferenceType.GeometricInferenceUnknown;
        }
        // Abstract Initilize function - Initilize inputs and dimension according to shape type
        public abstract bool Initialize(Document document);
        // Abstract Clone Function - duplic the connector atrributes  
        public abstract CaConnectorSize Clone();
        // Static function to return derived class object. 
        public static CaConnectorSize GetObject(CaConnectorGraphicsType type, Document document)
        {
            CaConnectorSize connectorSize = null;

            if (type == CaConnectorGraphicsType.TypeDiameter)
            {
                connectorSize = new CaConnectorSizeDiameter();
            }

            if (connectorSize != null)
            {
                // The result of Initialize is not checked, so the object is returned even when
                // initialization reports false.
                connectorSize.Initialize(document);
            }

            return connectorSize;
        }

        // Shape type of inference
        [XmlElement]
        public CaConnectorGraphicsType ConnectorShapeType
        {
            get { return graphicsType; }
            set { graphicsType = value; }
        }
        // Dimension type of inference 
        [XmlElement]
        public CaGeometricInferenceType InferenceType
        {
            get { return inferenceType; }
            set { inferenceType = value; }
        }
        // Public Property for inferences 
        public ObjectCollection Inferences
        {
            get { return inferences; }
            set { inferences = value; }
        }
        // Public Property for inference geometry 
        [XmlElement]
        public CaGeometricInference GeometryInference
        {
            // The inference is computed lazily and cached until SetInferenceDirty clears it.
            get
            {
                // A failed evaluation leaves the cache null, so each later read tries the
                // evaluation again.
                if (inferenceGeo == null)
                {
                    inferenceGeo = this.CalculateInference();
                }
                return inferenceGeo;
            }
        }
        // Property to emit if inference geometry can be computed with input 
        [XmlElement]
        public bool InferenceSick
        {
            get { return GeometryInference == null; }
        }
        // Flip Property to invert the normal of the disc
        [XmlElement]
        public bool Flip
        {
            get { return flipOrientation; }
            set
            {
                // Setting the same value keeps the cached inference; only a real change marks it
                // dirty.
                if (value != flipOrientation)
                {
                    flipOrientation = value;
                    SetInferenceDirty();
                }
            }
        }

        // Proxy orientation applied on top of the inferred orientation
        [XmlElement]
        public CaMatrix ProxyOrientation
        {
            get { return proxyOrient; }
            set
            {
                proxyOrient = value; 
            }
        }

        // Orientation of the inferred geometry transformed by the proxy orientation
        [XmlElement]
        public CaMatrix Orientation
        {
            // The inferred orientation, when present, replaces the stored one before the proxy
            // orientation is applied.
            get
            {
                CaGeometricInference geoMetricInference = GeometryInference;
                if (geoMetricInference != null)
                {
                    orientation = geoMetricInference.Orientation;
                }
                // The product is a new matrix, so the stored orientation is left as it is and each
                // read applies the proxy orientation once.
                CaMatrix newOrientation = proxyOrient * orientation;
                return newOrientation;
            }
            set { orientation = value; }
        }

        // Function to reset geometric inference 
        public void SetInferenceDirty()
        {
            inferenceGeo = null;
        }
        //Function to modify the flip orientation
        public void FlipOrientation()
        {
            Flip = !Flip;
        }

        // Virtual Function. default return false, which should be modified by the class whose shape has flip orientation option. 
        public virtual bool GetFlipValues()
        {
            return false;
        }

        // Virtual Function. default return true, which should be modified by the class whose inferences may fail.
        public virtual bool IsValid()
        {
            return true;
        }

        // Function to duplicate 
        protected bool Copy(CaConnectorSize source)
        {
            if (source == null)
            {
                // A null source copies nothing and reports false.
                return false;
            }
            this.Inferences = CaGeometricInferenceInputs.MakeObjectCollection(source.Inferences);
            this.parameters = CaGeometricInferenceInputs.MakeObjectCollection(source.parameters);

            this.flipOrientation = source.Flip;
            // The orientation matrix is assigned, not duplicated, so both sizes share it.
            this.orientation = source.orientation;

            return true;
        }
        // Function to Calculate inference 
        protected CaGeometricInference CalculateInference()
        {
            // Flip and flip values are passed to the inference so the computed normal follows the
            // current flip setting.
            CaGeometricInferenceInputs inferenceInputs = new CaGeometricInferenceInputs(Inferences);
            inferenceInputs.FlipNormal = Flip;
            inferenceInputs.FlipValues = GetFlipValues();
            return CaGeometricInferencingManager.Evaluate(InferenceType, inferenceInputs);
        }

    }

    /// <summary>
    /// CaConnector Diameter Information - Class derived from CaConnectorSize to hold Diameter info.
    /// </summary>
    public class CaConnectorSizeDiameter : CaConnectorSize
    {

        private Parameter parameter;
        public CaConnectorSizeDiameter()
        {
            // A diameter size always infers its geometry as a circle.
            graphicsType = CaConnectorGraphicsType.TypeDiameter;
            inferenceType = CaGeometricInferenceType.GeometricInferenceCircle;
        }

        // Flag to ensure Diameter is filled.  
        public bool DiameterInferred { get; set; }


        // Parameter to handle automatic thread representation
        public Parameter DiameterParameter
        {
            get { return parameter; }
            set { parameter = value; }
        }

        // Method Initilize derived from CaConnectorSize 
        public override bool Initialize(Document document)
        {
            return true;
        }

        // Clone Method derived from CaConnectorSize 
        public override CaConnectorSize Clone()
        {
            CaConnectorSizeDiameter connectorSize = new CaConnectorSizeDiameter();
            connectorSize.Copy(this);
            return connectorSize;
        }

        // Function to duplicate 
        private void Copy(CaConnectorSizeDiameter size)
        {
            // The base copy runs first; then the diameter flag is carried over.
            base.Copy(size);
            this.DiameterInferred = size.DiameterInferred;
        }
    }
}

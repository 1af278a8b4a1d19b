/*
 * Finds the position, orientation and size of simple geometry from selected model objects; the
 * circle type is the one given here. The circle's Evaluate turns the inputs into edges, with each
 * face replaced by its outer-loop edges. It then needs exactly one circular edge. From that edge
 * it sets the radius and writes an orientation frame: centered on the circle, X pointing at the
 * edge's midpoint, Z along the input normal or the circle's normal. GetFieldValue then reads
 * radius or diameter from the stored radius.
 */
using AdiCtInventorCommon.Common;
using Inventor;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace UtilitiesPartModeler.Graphics
{
    //Derived classes from CaGeometricInference.cs

    [XmlInclude(typeof(CaGeometricInferenceCircle))]
    [Serializable]
    public abstract class CaGeometricInference
    {
        protected CaMatrix orientation; // store orientation of the inferred geometry 

        // Constructor 
        public CaGeometricInference()
        {
            orientation = new CaMatrix();
        }

        // Get/SET Properties to inferred geomety location in the graphics 
        public CaMatrix Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        // collect inputs as edges, replacing faces by the edges of their outer loop
        public void GetInputsAsEdges(CaGeometricInferenceInputs inputsIn, CaGeometricInferenceInputs inputsOut)
        {
            // Inputs are read with indexes starting at 1, which is why the loop reads i + 1.
            // Non-face objects are passed through unchanged.
            for (int i = 0; i < inputsIn.Size; i++)
            {
                object ob = inputsIn[i + 1];
                Face face = ob as Face;
                if (face != null)
                {
                    GetEdgesFromFaceOuterLoop(face, inputsOut);
                }
                else
                {
                    inputsOut.Add(ob);
                }
            }
            // The flip settings are carried over so evaluation of the new edge list still sees
            // them.
            inputsOut.FlipNormal = inputsIn.FlipNormal;
            inputsOut.FlipValues = inputsIn.FlipValues;
        }

        // Virtual Function for evaluate geometry - default return false
        public virtual bool Evaluate(CaGeometricInferenceInputs inputs)
        {
            return false;
        }

        // Virtual Function for geometry type - default return unknown
        public virtual CaGeometricInferenceType GeometricInferenceType
        {
            get { return CaGeometricInferenceType.GeometricInferenceUnknown; }
        }

        // Pure Virtual Function for geometry fields 
        public abstract double GetFieldValue(CaGeometricInferenceFieldType eField);

        /// <summary>
        /// Adds a face's edges to inputsOut. Example: for a washer face with an outer circle and an
        /// inner hole circle, only the outer circle is added. If the face has no loop marked as
        /// outer, all of its edges are added instead, because spiEdges starts as the full edge set.
        /// </summary>
        protected void GetEdgesFromFaceOuterLoop(Face spiFace, CaGeometricInferenceInputs inputsOut)
        {
            // Check if the edge loops are valid objects
            if (spiFace != null && inputsOut != null)
            {
                Edges spiEdges = spiFace.Edges;
                EdgeLoops spiEdgeLoops = spiFace.EdgeLoops;

                if (spiEdgeLoops != null)
                {
                    // Loop through each edge loop and look 
                    // only for the outer loop edges
                    int loopCount = spiEdgeLoops.Count;

                    for (int loop = 0; loop < loopCount; loop++)
                    {
                        EdgeLoop spiEdgeLoop = spiEdgeLoops[loop + 1];
                        if (spiEdgeLoop != null)
                        {
                            bool b = spiEdgeLoop.IsOuterEdgeLoop;
                            if (b == true)
                            {
                                spiEdges = spiEdgeLoop.Edges;
                                break;
                            }
                        }
                    }
                }

                if (spiEdges != null)
                {
                    for (int edge = 0; edge < spiEdges.Count; edge++)
                    {
                        inputsOut.Add(spiEdges[edge + 1]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Class to hold Circular inference data 
    /// </summary>
    [Serializable]
    public class CaGeometricInferenceCircle : CaGeometricInference
    {
        // constructor 
        public CaGeometricInferenceCircle()
        {

        }

        // Radius property of circle 
        [XmlElement]
        public double Radius { get; protected set; }

        // Method to evalute geometry 
        public override bool Evaluate(CaGeometricInferenceInputs inputs)
        {
            // A fresh input set is filled, so the caller's inputs are left as they were.
            CaGeometricInferenceInputs inputsNew = new CaGeometricInferenceInputs();
            GetInputsAsEdges(inputs, inputsNew);
            bool bStatus = EvaluateCircle(inputsNew);
            return bStatus;
        }

        // Method to get the geometry type 
        public override CaGeometricInferenceType GeometricInferenceType
        {
            get { return CaGeometricInferenceType.GeometricInferenceCircle; }
        }

        // Method to get Field value 
        public override double GetFieldValue(CaGeometricInferenceFieldType eField)
        {
            // Any field other than radius or diameter returns 0.
            double value = 0;
            if (CaGeometricInferenceFieldType.GeometricInferenceFieldRadius == eField)
            {
                value = Radius;
            }
            else if (CaGeometricInferenceFieldType.GeometricInferenceFieldDiameter == eField)
            {
                // Example: a radius of 5 gives a diameter of 10.
                value = Radius * 2;
            }
            return value;
        }

        // Method to evalute circular geometry 
        protected bool EvaluateCircle(CaGeometricInferenceInputs inputs)
        {
            bool returnValue = false;
            // More than one object fails. A face whose outer loop has two edges therefore gives no
            // circle, and Radius and orientation are left unchanged.
            if (1 == inputs.Size)
            {
                List<CaInferenceInputObject> inputObjects = new List<CaInferenceInputObject>();
                if (inputs.GetInferenceInputObjects(inputObjects))
                {
                    CaInferenceInputObjectCircle circle = inputObjects[0] as CaInferenceInputObjectCircle;
                    if (circle != null)
                    {
                        Radius = circle.Radius;
                        // Example: center (0,0,0) and midpoint (5,0,0) give X = (1,0,0) after
                        // normalizing.
                        CaVector xVector = circle.MidPoint - circle.Center;
                        xVector.Normalize();
                        CaVector zVector = new CaVector();
                        // A normal given with the inputs takes priority over the circle's own
                        // normal.
                        if (!inputs.GetInputNormal(ref zVector))
                        {
                            zVector = circle.Normal;
                        }
                        if (inputs.FlipNormal)
                        {
                            // Flipping reverses Z. Y comes from Z and X, so it changes with the
                            // flip as well.
                            zVector = -zVector;
                        }
                        CaVector yVector = zVector ^ xVector;
                        CaTriad triad = new CaTriad(xVector, yVector, zVector);
                        // The constructor creates orientation; this writes into it.
                        orientation.Triad = triad;
                        orientation.SetTranslation(circle.Center);
                        returnValue = true;
                    }
                }
            }
            return returnValue;
        }

    }
}

/*
 * Collects Inventor entities such as edges, faces and sketch curves into a fresh transient
 * ObjectCollection, then derives a normal vector from them or converts them into
 * CaInferenceInputObject items. Each constructor copies its source into a new collection, so later
 * Add calls do not change the caller's selection or collection. Indexing is 1-based, matching
 * Inventor collections. GetInputNormal tries its sources in a fixed order and stops at the first
 * that works: a face shared by all input edges, a cylindrical face beside a single circular edge,
 * any input face, and then the plane of a sketch that owns an input sketch line, arc or circle.
 */
using AdiCtInventorCommon.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using AdiCtInventorCommon.Globals;

namespace UtilitiesPartModeler.Graphics
{
    public class CaGeometricInferenceInputs
    {
        /// <summary>
        /// Every constructor assigns this field, and Size and the indexer treat a null collection
        /// as empty.
        /// </summary>
        private ObjectCollection objects = null;

        public CaGeometricInferenceInputs()
        {
            objects = MakeObjectCollection();
        }

        public CaGeometricInferenceInputs(SelectSet spiSelectSet)
        {
            // Items are copied in selection order, so this[1] is the first selected entity.
            objects = MakeObjectCollection(spiSelectSet);
        }

        public CaGeometricInferenceInputs(ObjectCollection spiCollection)
        {
            objects = MakeObjectCollection(spiCollection);
        }

        public CaGeometricInferenceInputs(ObjectsEnumerator spiCollection)
        {
            objects = MakeObjectCollection(spiCollection);
        }

        public ObjectCollection Inputs { get { return objects; } }

        /// <summary>
        /// Returns 0 when the collection is null, which sends GetInputNormal through its fallbacks
        /// with no items and returns false.
        /// </summary>
        public int Size { get { return objects == null ? 0 : objects.Count; } }

        /// <summary>
        /// The index is 1-based, matching the underlying collection; the getter returns null
        /// instead of reading when there is no collection.
        /// </summary>
        public object this[int index]
        {
            get
            {
                object moObj = null;

                if(objects != null)
                {
                    moObj = objects[index];
                }

                return moObj;
            }
        }

        public bool FlipNormal { get; set; }

        public bool FlipValues { get; set; }

        public void Add(Object spiInput)
        {
            objects.Add(spiInput);
        }

        /// <summary>
        /// Returns true only after assigning vecNormal; on false, including after a caught
        /// exception, the caller's vecNormal is left as passed in.
        /// </summary>
        public bool GetInputNormal(ref CaVector vecNormal)
        {
            bool b = false;

            int size = Size;

            try
            {
                // With several inputs, it looks for one face that touches every input, and only
                // when all inputs are edges.
                if (size >= 2)      //could be a face normal or the normal of the plane from which the face was derived
                {
                    // Faces are counted by TransientKey. For example, three edges that bound the
                    // same planar face give that face a count of 3, which equals size.
                    Dictionary<int, int> transientCounts = new Dictionary<int, int>();
                    Dictionary<int, Face> transientFaces = new Dictionary<int, Face>();

                    bool bFaces = true;

                    // The loop stops at the first input that is not an edge or has no faces;
                    // bFaces then stays false and the counting result is ignored.
                    for (int i = 1; i <= size && bFaces; i++)
                    {
                        Edge e = this[i] as Edge;

                        // The assignment inside the condition is intended, so bFaces records
                        // whether this input is an edge.
                        if (bFaces = (e != null))
                        {
                            Faces faces = e.Faces;

                            if (bFaces = (faces != null))
                            {
                                for (int j = 1; j <= faces.Count; j++)
                                {
                                    int key = faces[j].TransientKey;

                                    // Each occurrence stores the same face under its key, so
                                    // overwriting does no harm.
                                    transientFaces[key] = faces[j];

                                    if (!transientCounts.ContainsKey(key))
                                    {
                                        transientCounts[key] = 1;
                                    }
                                    else
                                    {
                                        transientCounts[key]++;
                                    }
                                }
                            }
                        }
                    }

                    Face defineface = null;

                    if (bFaces)
                    {
                        // If several faces reach a count equal to size, the last key enumerated
                        // wins.
                        foreach (int key in transientCounts.Keys)
                        {
                            if (transientCounts[key] == size)
                            {
                                defineface = transientFaces[key];
                            }
                        }
                    }

                    if (defineface != null)
                    {
                        b = GetNormalOfFace(defineface, ref vecNormal);
                    }
                }
                else if (size == 1)
                {
                    // A single input is used only if it is a circular edge; the first adjacent
                    // cylindrical face whose normal evaluates supplies the result.
                    Edge e = this[1] as Edge;

                    if (e != null)
                    {
                        Circle c = e.Geometry as Circle;

                        if (c != null)
                        {
                            Faces faces = e.Faces;

                            if (faces != null)
                            {
                                for (int i = 1; i <= faces.Count; i++)
                                {
                                    if (faces[i].SurfaceType == SurfaceTypeEnum.kCylinderSurface)
                                    {
                                        // The assignment sets b, and a success ends the search
                                        // through the adjacent faces.
                                        if (b = GetNormalOfFace(faces[i], ref vecNormal))
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // This fallback runs when the edge logic found nothing; it takes the first Face
                // input whose normal can be evaluated.
                if (!b)
                {
                    for (int i = 1; i <= Size; i++)
                    {
                        Face fa = this[i] as Face;

                        if (fa != null)
                        {
                            if (b = GetNormalOfFace(fa, ref vecNormal))
                            {
                                break;
                            }
                        }
                    }
                }

                if (!b)
                {
                    // This is the last fallback: the normal of the plane of the sketch that owns
                    // the first sketch line, arc or circle whose plane geometry is available.
                    PlanarSketch sk = null;

                    for (int i = 1; i <= Size; i++)
                    {
                        SketchLine l = this[i] as SketchLine;
                        SketchArc a = this[i] as SketchArc;
                        SketchCircle c = this[i] as SketchCircle;

                        if (l != null)
                        {
                            sk = l.Parent as PlanarSketch;
                        }
                        else if (a != null)
                        {
                            sk = a.Parent as PlanarSketch;
                        }
                        else if (c != null)
                        {
                            sk = c.Parent as PlanarSketch;
                        }

                        if (sk != null)
                        {
                            Plane pl = sk.PlanarEntityGeometry;

                            if (pl != null)
                            {
                                // Unlike the face paths, this normal is made a unit vector.
                                vecNormal = CaInferenceInputObject.MakeUnitVector(pl.Normal);

                                b = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from an Inventor call turns into a plain false result.
                b = false;
            }

            return b;
        }

        /// <summary>
        /// Gets the face's normal at the point returned by PointOnFace: it reads that point's xyz,
        /// maps them to surface (u, v) through GetParamAtPoint, and then evaluates the normal at
        /// those parameters. It returns false, leaving vecNormal unchanged, at any missing step or
        /// exception.
        /// </summary>
        public bool GetNormalOfFace(Face spiFace, ref CaVector vecNormal)
        {
            bool b = false;

            try
            {
                Point p = spiFace.PointOnFace;

                if (p != null)
                {
                    // These start empty, and the ref calls below fill them in; the code reads
                    // points, parameters and normals only after those calls.
                    double[] points = new double[0];
                    double[] guessParams = new double[0];
                    double[] maxDeviations = new double[0];
                    double[] parameters = new double[0];
                    double[] normals = new double[0];

                    SolutionNatureEnum[] solutionNatures = new SolutionNatureEnum[0];

                    // Fills points with the point's x, y, z coordinates.
                    p.GetPointData(ref points);

                    if (points.Length > 0)
                    {
                        SurfaceEvaluator e = spiFace.Evaluator;

                        if (e != null)
                        {
                            // In Inventor's GetParamAtPoint, the arguments are, in order: points,
                            // guess parameters, maximum deviations, resulting parameters and
                            // solution natures. Therefore parameters holds the (u, v) parameters
                            // of the point on the surface.
                            e.GetParamAtPoint(ref points, ref guessParams, ref maxDeviations, ref parameters, ref solutionNatures);

                            // An empty solutionNatures array means no parameter solution came
                            // back, so the normal is not evaluated.
                            if (solutionNatures.Length > 0)
                            {
                                // Takes the parameters and writes the normal for each point to
                                // normals. The first three values are the normal at the single point
                                // passed in.
                                e.GetNormal(ref parameters, ref normals);


                                // The first three values are used as returned, without the
                                // MakeUnitVector step that the sketch-plane path applies.
                                vecNormal = new CaVector(normals[0], normals[1], normals[2]);
                                b = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                b = false;
            }

            return b;
        }

     

        //converts input objects into the good enough input objects that I need
        public bool GetInferenceInputObjects(List<CaInferenceInputObject> inputObjects)
        {
            // Clears the caller's list (which must not be null) and then appends one object for
            // each input that CreateFromObject returns non-null for. Skipped inputs mean that list
            // positions need not match input indices. bRes is never changed, so the method returns
            // true.
            bool bRes = true;

            inputObjects.Clear();

            for (int i = 1; i <= Size; i++)
            {
                CaInferenceInputObject res = CaInferenceInputObject.CreateFromObject(this[i]);

                if(res != null )
                {
                    inputObjects.Add(res);
                }
            }

            return bRes;
        }

        public static ObjectCollection MakeObjectCollection()
        {
            // The other overloads create their collection the same way through the global
            // application's TransientObjects, then copy items into it.
            return CaAddInGlobals.Application.TransientObjects.CreateObjectCollection();
        }

        public static ObjectCollection MakeObjectCollection(SelectSet spiSelectSet)
        {
            ObjectCollection objs = CaAddInGlobals.Application.TransientObjects.CreateObjectCollection();

            if (objs != null)
            {
                // The loop runs i from 0 to Count-1 and reads item i+1, because SelectSet is
                // 1-based; for a Count of 3, it adds items 1, 2 and 3 in that order.
                for (int i = 0; i < spiSelectSet.Count; i++)
                {
                    objs.Add(spiSelectSet[i + 1]);
                }
            }

            return objs;
        }

        public static ObjectCollection MakeObjectCollection(ObjectsEnumerator spiEnumerator)
        {
            ObjectCollection objs = CaAddInGlobals.Application.TransientObjects.CreateObjectCollection();

            if (objs != null)
            {
                // This uses the same 1-based shift as the SelectSet overload; the items are added
                // to a new collection, not to the enumerator.
                for (int i = 0; i < spiEnumerator.Count; i++)
                {
                    objs.Add(spiEnumerator[i + 1]);
                }
            }

            return objs;
        }

        public static ObjectCollection MakeObjectCollection(ObjectCollection spiObjects)
        {
            ObjectCollection objs = CaAddInGlobals.Application.TransientObjects.CreateObjectCollection();

            if (objs != null)
            {
                // Copying into a separate collection means that adding to the result leaves
                // spiObjects unchanged.
                for (int i = 0; i < spiObjects.Count; i++)
                {
                    objs.Add(spiObjects[i + 1]);
                }
            }

            return objs;
        }
    }
}

// Stand-in for the CAD host's document files: the stand-in's own small XML format, read by Documents.Open and
// PartDocument.ReplaceGeometry and written by Document.Save/SaveAs. Not the host's file format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
/// <summary>
/// A stand-in document file. Lengths in cm, angles in radians, points and vectors as "x y z"; names are the entities'
/// stable names (reference keys and the example host's picks go by them).
/// <code>
/// &lt;Document kind="Part|SheetMetal|Assembly"&gt;
///   &lt;Units length="kMillimeterLengthUnits" angle="kDegreeAngleUnits" mass="kKilogramMassUnits"/&gt;
///   &lt;Body name="Solid1"&gt;
///     &lt;Vertex name="Vertex1" point="0 0 0"/&gt;
///     &lt;Edge name="Edge1" line="Vertex1 Vertex2"/&gt;                                  (a segment between two vertices)
///     &lt;Edge name="Edge2" circle="cx cy cz" normal="0 0 1" radius="3" vertex="Vertex3"/&gt; (seam vertex optional)
///     &lt;Edge name="Edge3" arc="Vertex4 Vertex5" center="x y z" normal="0 0 1"/&gt;      (counter-clockwise about the normal)
///     &lt;Face name="Face1" plane="x y z" normal="0 0 1" loops="Edge1 Edge2 Edge3 | Edge4" style="Cover.Default.Face1"/&gt;
///        surfaces: plane="point" normal | cylinder="base" axis radius | cone="base" axis radius halfAngle |
///        sphere="center" radius | torus="center" axis major minor; loops: edges in order round each loop, outer loop
///        first, loops apart by "|"; style: the render style put on the face as an override.
///   &lt;/Body&gt;
///   &lt;WorkPlane name point normal/&gt; &lt;WorkAxis name point direction/&gt; &lt;WorkPoint name point/&gt;
///   &lt;Sketch name origin xAxis normal&gt; &lt;Point name at="u v"/&gt; &lt;Line name from to/&gt; &lt;Circle name center radius/&gt;
///     &lt;Arc name center from to/&gt; &lt;/Sketch&gt;                                          (from/to/center name sketch points)
///   &lt;SketchPoint3D name point/&gt;
///   &lt;Parameter name expression units/&gt; &lt;UserParameter name expression units comment key/&gt;
///   &lt;Property set name value/&gt;
///   &lt;RenderStyle name texture textureScale textureRotation bump bumpScale bumpRotation/&gt;
///   &lt;AttributeSet name&gt; &lt;Attribute name type="string|bytes"&gt;text, or base64 for bytes&lt;/Attribute&gt; &lt;/AttributeSet&gt;
///   &lt;Rule name silent automatic&gt;the rule's text&lt;/Rule&gt;                            (the rule add-in's rules)
///   An assembly, instead of bodies, sketches and work features (its origin axes are always there):
///   &lt;Occurrence name file grounded transform="r00 r01 r02 tx r10 r11 r12 ty r20 r21 r22 tz"/&gt;  (file: a part file,
///        relative to the assembly's folder when it lies in it); a pattern's element: &lt;Occurrence name file follows offset="x y z"/&gt;
///   &lt;Pattern name column="Y Axis" natural offset count&gt; &lt;Element&gt; &lt;Member occurrence/&gt; &lt;/Element&gt; &lt;/Pattern&gt;
///   &lt;Mate name offset&gt; &lt;Entity occurrence kind="WorkPoint|WorkAxis|WorkPlane" name inference/&gt; (two) &lt;/Mate&gt;
///   &lt;Angle name angle solution reference&gt; &lt;Entity .../&gt; (two) &lt;/Angle&gt;     (an Entity without occurrence: the assembly's axis)
/// &lt;/Document&gt;
/// </code>
/// </summary>
internal static class DocumentFile
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    internal static XElement Load(string path)
    {
        XElement root = XDocument.Load(path, LoadOptions.PreserveWhitespace).Root;
        if (root == null || root.Name != "Document")
            throw new InvalidDataException(path + " is not a stand-in document file");
        return root;
    }

    internal static _Document Read(Application application, string path)
    {
        XElement root = Load(path);
        string kind = (string)root.Attribute("kind") ?? "Part";
        string name = Path.GetFileNameWithoutExtension(path);
        _Document document = kind == "Assembly" ? new AssemblyDocument(application, name) : (_Document)new PartDocument(application, name, kind == "SheetMetal");
        document.SetFileName(path);
        document.Header = root.Document.Nodes().OfType<XComment>().FirstOrDefault()?.Value;

        XElement units = root.Element("Units");
        if (units != null)
        {
            UnitsOfMeasure u = document.UnitsOfMeasure;
            u.LengthUnits = Enum<UnitsTypeEnum>(units, "length", u.LengthUnits);
            u.AngleUnits = Enum<UnitsTypeEnum>(units, "angle", u.AngleUnits);
            u.MassUnits = Enum<UnitsTypeEnum>(units, "mass", u.MassUnits);
        }
        foreach (XElement e in root.Elements("RenderStyle"))
        {
            RenderStyle style = document.RenderStyles.Add((string)e.Attribute("name"));
            style.TextureFilename = (string)e.Attribute("texture");
            style.TextureScale = Num(e, "textureScale", 1);
            style.TextureRotation = Num(e, "textureRotation", 0);
            style.BumpMapImageFilename = (string)e.Attribute("bump");
            style.BumpMapScale = Num(e, "bumpScale", 1);
            style.BumpMapRotation = Num(e, "bumpRotation", 0);
        }
        if (document is PartDocument part)
            ReadModel(root, part.ComponentDefinition, false);
        else
            ReadAssembly(root, ((AssemblyDocument)document).ComponentDefinition, Path.GetDirectoryName(path));
        Parameters parameters = (document as PartDocument)?.ComponentDefinition.Parameters ?? ((AssemblyDocument)document).ComponentDefinition.Parameters;
        foreach (XElement e in root.Elements().Where(x => x.Name == "Parameter" || x.Name == "UserParameter"))
        {
            Parameter parameter = e.Name == "UserParameter"
                ? new UserParameter { Comment = (string)e.Attribute("comment"), IsKey = (bool?)e.Attribute("key") ?? false }
                : new Parameter();
            parameters.Add(parameter, (string)e.Attribute("name"), Enum<UnitsTypeEnum>(e, "units", UnitsTypeEnum.kUnitlessUnits));
            parameter.Expression = (string)e.Attribute("expression");
            // An expression that is no number nor a parameter's name is the value itself: a text, or a boolean.
            if (parameter.Value == null && parameter.Expression != null)
                parameter.Value = parameter.Units == UnitsTypeEnum.kBooleanUnits && bool.TryParse(parameter.Expression, out bool flag) ? (object)flag : parameter.Expression;
        }
        foreach (XElement e in root.Elements("Property"))
            document.PropertySets.GetOrAdd((string)e.Attribute("set") ?? PropertySets.Custom).Add((string)e.Attribute("value"), (string)e.Attribute("name"));
        foreach (XElement e in root.Elements("AttributeSet"))
        {
            AttributeSet set = document.AttributeSets.Add((string)e.Attribute("name"));
            foreach (XElement a in e.Elements("Attribute"))
            {
                bool bytes = (string)a.Attribute("type") == "bytes";
                set.Add((string)a.Attribute("name"), bytes ? ValueTypeEnum.kByteArrayType : ValueTypeEnum.kStringType, bytes ? (object)Convert.FromBase64String(a.Value) : a.Value);
            }
        }
        foreach (XElement e in root.Elements("Rule"))
        {
            Autodesk.iLogic.Interfaces.iLogicRule rule = new Autodesk.iLogic.Interfaces.RuleAutomation().AddRule(document, (string)e.Attribute("name"), e.Value);
            rule.SilentOperation = (bool?)e.Attribute("silent") ?? false;
            rule.AutomaticOnParamChange = (bool?)e.Attribute("automatic") ?? false;
        }
        return document;
    }

    /// <summary>
    /// Reads bodies, sketches and work features into the part's model. When <paramref name="replace"/>, entities of the
    /// same kind and name as before are kept (updated in place), the others are gone; work features the file does not name stay.
    /// </summary>
    internal static void ReadModel(XElement root, PartComponentDefinition definition, bool replace)
    {
        Document document = definition.Document;
        Dictionary<string, ModelEntity> old = new Dictionary<string, ModelEntity>();
        if (replace)
        {
            foreach (ModelEntity entity in definition.SurfaceBodies.Items.Cast<ModelEntity>().Concat(definition.Entities.Where(e => !(e is WorkPoint || e is WorkAxis || e is WorkPlane))))
                old[entity.GetType().Name + ":" + entity.Id] = entity;
        }
        T Take<T>(XElement e) where T : ModelEntity, new()
        {
            string id = (string)e.Attribute("name") ?? throw new InvalidDataException("an entity without a name: " + e);
            if (old.TryGetValue(typeof(T).Name + ":" + id, out ModelEntity kept))
            {
                old.Remove(typeof(T).Name + ":" + id);
                return (T)kept;
            }
            return new T { Id = id, Document = document };
        }

        definition.SurfaceBodies.Items.Clear();
        foreach (XElement b in root.Elements("Body"))
        {
            SurfaceBody body = Take<SurfaceBody>(b);
            body.ComponentDefinition = definition;
            body.Faces.Items.Clear(); body.Edges.Items.Clear(); body.Vertices.Items.Clear();
            foreach (XElement e in b.Elements("Vertex"))
            {
                Vertex vertex = Take<Vertex>(e);
                vertex.Point = Pt(e, "point");
                body.Vertices.Items.Add(vertex);
            }
            Vertex V(string id) => body.Vertices.Items.Find(v => v.Id == id) ?? throw new InvalidDataException("no vertex " + id + " in body " + body.Id);
            foreach (XElement e in b.Elements("Edge"))
            {
                Edge edge = Take<Edge>(e);
                edge.Body = body;
                edge.Circle = null;
                string[] ends = ((string)e.Attribute("line") ?? (string)e.Attribute("arc") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (e.Attribute("line") != null)
                {
                    edge.GeometryType = CurveTypeEnum.kLineSegmentCurve;
                    edge.StartVertex = V(ends[0]); edge.StopVertex = V(ends[1]);
                }
                else if (e.Attribute("circle") != null)
                {
                    edge.GeometryType = CurveTypeEnum.kCircleCurve;
                    edge.Circle = new Circle(Pt(e, "circle"), Dir(e, "normal"), Num(e, "radius", 0));
                    edge.StartVertex = edge.StopVertex = e.Attribute("vertex") != null ? V((string)e.Attribute("vertex")) : null;
                }
                else
                {
                    edge.GeometryType = CurveTypeEnum.kCircularArcCurve;
                    edge.StartVertex = V(ends[0]); edge.StopVertex = V(ends[1]);
                    edge.ArcCenter = Pt(e, "center"); edge.ArcNormal = Dir(e, "normal");
                }
                body.Edges.Items.Add(edge);
            }
            foreach (XElement e in b.Elements("Face"))
            {
                Face face = Take<Face>(e);
                if (face.TransientKey == 0)
                    face.TransientKey = document.NextTransientKey();
                face.SurfaceBody = body;
                ReadSurface(face, e);
                face.EdgeLoops.Items.Clear();
                string[] loops = ((string)e.Attribute("loops") ?? string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string loop in loops)
                {
                    IEnumerable<Edge> edges = loop.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(id => body.Edges.Items.Find(x => x.Id == id) ?? throw new InvalidDataException("no edge " + id + " in body " + body.Id));
                    face.EdgeLoops.Items.Add(new EdgeLoop { Edges = new Edges(edges), IsOuterEdgeLoop = face.EdgeLoops.Count == 0 });
                }
                string style = (string)e.Attribute("style");
                if (style != null)
                    face.OverrideStyle = document.RenderStyles.Cast<RenderStyle>().FirstOrDefault(s => s.Name == style) ?? document.RenderStyles.Add(style);
                else if (!replace)
                    face.OverrideStyle = null;
                body.Faces.Items.Add(face);
            }
            definition.SurfaceBodies.Items.Add(body);
        }

        foreach (XElement e in root.Elements("WorkPlane"))
            Named(definition.WorkPlanes, e, document).Plane = new Plane(Pt(e, "point"), Dir(e, "normal"));
        foreach (XElement e in root.Elements("WorkAxis"))
            Named(definition.WorkAxes, e, document).Line = new Line(Pt(e, "point"), Dir(e, "direction"));
        foreach (XElement e in root.Elements("WorkPoint"))
            Named(definition.WorkPoints, e, document).Point = Pt(e, "point");

        definition.Sketches.Items.Clear();
        foreach (XElement s in root.Elements("Sketch"))
        {
            PlanarSketch sketch = new PlanarSketch { Id = (string)s.Attribute("name") };
            sketch.Frame = new Frame(V3.Of(Pt(s, "origin")), V3.Of(Dir(s, "normal")), V3.Of(Dir(s, "xAxis")));
            foreach (XElement e in s.Elements("Point"))
            {
                SketchPoint point = Take<SketchPoint>(e);
                double[] at = Nums(e, "at");
                point.Sketch = sketch;
                point.Geometry = new Point2d(at[0], at[1]);
                sketch.Points.Add(point);
            }
            SketchPoint P(XElement e, string attribute) => sketch.Points.Find(p => p.Id == (string)e.Attribute(attribute)) ?? throw new InvalidDataException("no sketch point " + (string)e.Attribute(attribute));
            foreach (XElement e in s.Elements())
            {
                if (e.Name == "Line")
                {
                    SketchLine line = Take<SketchLine>(e);
                    line.Parent = sketch; line.StartSketchPoint = P(e, "from"); line.EndSketchPoint = P(e, "to");
                    sketch.Curves.Add(line);
                }
                else if (e.Name == "Circle")
                {
                    SketchCircle circle = Take<SketchCircle>(e);
                    circle.Parent = sketch; circle.CenterSketchPoint = P(e, "center"); circle.Radius = Num(e, "radius", 0);
                    sketch.Curves.Add(circle);
                }
                else if (e.Name == "Arc")
                {
                    SketchArc arc = Take<SketchArc>(e);
                    arc.Parent = sketch; arc.CenterSketchPoint = P(e, "center"); arc.StartSketchPoint = P(e, "from"); arc.EndSketchPoint = P(e, "to");
                    sketch.Curves.Add(arc);
                }
            }
            definition.Sketches.Items.Add(sketch);
        }
        definition.Points3D.Clear();
        foreach (XElement e in root.Elements("SketchPoint3D"))
        {
            SketchPoint3D point = Take<SketchPoint3D>(e);
            point.Geometry = Pt(e, "point");
            definition.Points3D.Add(point);
        }
        foreach (ModelEntity gone in old.Values)
            gone.Removed = true;
    }

    private static T Named<T>(HostCollection<T> collection, XElement e, Document document) where T : ModelEntity, new()
    {
        string name = (string)e.Attribute("name");
        T entity = collection.Items.Find(x => x.Id == name);
        if (entity == null)
            collection.Items.Add(entity = new T { Id = name, Document = document });
        return entity;
    }

    private static void ReadSurface(Face face, XElement e)
    {
        if (e.Attribute("plane") != null)
        {
            face.Surface = new Plane(Pt(e, "plane"), Dir(e, "normal"));
            face.SurfaceType = SurfaceTypeEnum.kPlaneSurface;
        }
        else if (e.Attribute("cylinder") != null)
        {
            face.Surface = new Cylinder(Pt(e, "cylinder"), Dir(e, "axis"), Num(e, "radius", 0));
            face.SurfaceType = SurfaceTypeEnum.kCylinderSurface;
        }
        else if (e.Attribute("cone") != null)
        {
            face.Surface = new Cone(Pt(e, "cone"), Dir(e, "axis"), Num(e, "radius", 0), Num(e, "halfAngle", 0));
            face.SurfaceType = SurfaceTypeEnum.kConeSurface;
        }
        else if (e.Attribute("sphere") != null)
        {
            face.Surface = new Sphere(Pt(e, "sphere"), Num(e, "radius", 0));
            face.SurfaceType = SurfaceTypeEnum.kSphereSurface;
        }
        else if (e.Attribute("torus") != null)
        {
            face.Surface = new Torus(Pt(e, "torus"), Dir(e, "axis"), Num(e, "major", 0), Num(e, "minor", 0));
            face.SurfaceType = SurfaceTypeEnum.kTorusSurface;
        }
        else
            throw new InvalidDataException("face " + face.Id + " has no surface");
    }

    internal static void Write(Document document, string path)
    {
        string kind = document is AssemblyDocument ? "Assembly"
            : document is PartDocument p && p.ComponentDefinition is SheetMetalComponentDefinition ? "SheetMetal" : "Part";
        XElement root = new XElement("Document", new XAttribute("kind", kind));
        UnitsOfMeasure units = document.UnitsOfMeasure;
        root.Add(new XElement("Units", new XAttribute("length", units.LengthUnits), new XAttribute("angle", units.AngleUnits), new XAttribute("mass", units.MassUnits)));
        foreach (RenderStyle style in document.RenderStyles)
            root.Add(new XElement("RenderStyle", new XAttribute("name", style.Name), Opt("texture", style.TextureFilename), new XAttribute("textureScale", F(style.TextureScale)),
                new XAttribute("textureRotation", F(style.TextureRotation)), Opt("bump", style.BumpMapImageFilename), new XAttribute("bumpScale", F(style.BumpMapScale)),
                new XAttribute("bumpRotation", F(style.BumpMapRotation))));
        Parameters parameters = null;
        if (document is PartDocument part)
        {
            WriteModel(root, part.ComponentDefinition);
            parameters = part.ComponentDefinition.Parameters;
        }
        else
        {
            WriteAssembly(root, ((AssemblyDocument)document).ComponentDefinition, Path.GetDirectoryName(path));
            parameters = ((AssemblyDocument)document).ComponentDefinition.Parameters;
        }
        foreach (Parameter parameter in parameters?.Items ?? new List<Parameter>())
        {
            XElement e = new XElement(parameter is UserParameter ? "UserParameter" : "Parameter", new XAttribute("name", parameter.Name),
                new XAttribute("expression", parameter.Expression ?? Convert.ToString(parameter.Value, Inv)), new XAttribute("units", parameter.Units));
            if (parameter is UserParameter user)
                e.Add(Opt("comment", user.Comment), new XAttribute("key", user.IsKey));
            root.Add(e);
        }
        foreach (PropertySet set in document.PropertySets)
            foreach (Property property in set)
                root.Add(new XElement("Property", new XAttribute("set", set.Name), new XAttribute("name", property.Name), new XAttribute("value", Convert.ToString(property.Value, Inv) ?? string.Empty)));
        foreach (AttributeSet set in document.AttributeSets)
        {
            XElement e = new XElement("AttributeSet", new XAttribute("name", set.Name));
            foreach (Attribute attribute in set)
            {
                byte[] bytes = attribute.Value as byte[];
                e.Add(new XElement("Attribute", new XAttribute("name", attribute.Name), new XAttribute("type", bytes != null ? "bytes" : "string"),
                    bytes != null ? Convert.ToBase64String(bytes) : Convert.ToString(attribute.Value, Inv)));
            }
            root.Add(e);
        }
        foreach (Autodesk.iLogic.Interfaces.Rule rule in document.Rules)
            root.Add(new XElement("Rule", new XAttribute("name", rule.Name), new XAttribute("silent", rule.SilentOperation), new XAttribute("automatic", rule.AutomaticOnParamChange), rule.Text));
        XDocument xml = new XDocument(new XDeclaration("1.0", "utf-8", null));
        if (document.Header != null)
            xml.Add(new XComment(document.Header));
        xml.Add(root);
        // No byte order mark; carriage returns in attribute text written as references, so text reads back as written.
        System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings { Indent = true, Encoding = new System.Text.UTF8Encoding(false), NewLineHandling = System.Xml.NewLineHandling.Entitize };
        using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(path, settings))
            xml.Save(writer);
    }

    private static void WriteModel(XElement root, PartComponentDefinition definition)
    {
        foreach (SurfaceBody body in definition.SurfaceBodies.Items)
        {
            XElement b = new XElement("Body", new XAttribute("name", body.Id));
            foreach (Vertex vertex in body.Vertices.Items)
                b.Add(new XElement("Vertex", new XAttribute("name", vertex.Id), new XAttribute("point", F(vertex.Point))));
            foreach (Edge edge in body.Edges.Items)
            {
                XElement e = new XElement("Edge", new XAttribute("name", edge.Id));
                if (edge.GeometryType == CurveTypeEnum.kLineSegmentCurve)
                    e.Add(new XAttribute("line", edge.StartVertex.Id + " " + edge.StopVertex.Id));
                else if (edge.GeometryType == CurveTypeEnum.kCircleCurve)
                    e.Add(new XAttribute("circle", F(edge.Circle.Center)), new XAttribute("normal", F(edge.Circle.Normal)), new XAttribute("radius", F(edge.Circle.Radius)),
                        edge.StartVertex != null ? new XAttribute("vertex", edge.StartVertex.Id) : null);
                else
                    e.Add(new XAttribute("arc", edge.StartVertex.Id + " " + edge.StopVertex.Id), new XAttribute("center", F(edge.ArcCenter)), new XAttribute("normal", F(edge.ArcNormal)));
                b.Add(e);
            }
            foreach (Face face in body.Faces.Items)
            {
                XElement e = new XElement("Face", new XAttribute("name", face.Id));
                switch (face.Surface)
                {
                    case Plane s: e.Add(new XAttribute("plane", F(s.RootPoint)), new XAttribute("normal", F(s.Normal))); break;
                    case Cylinder s: e.Add(new XAttribute("cylinder", F(s.BasePoint)), new XAttribute("axis", F(s.AxisVector)), new XAttribute("radius", F(s.Radius))); break;
                    case Cone s: e.Add(new XAttribute("cone", F(s.BasePoint)), new XAttribute("axis", F(s.AxisVector)), new XAttribute("radius", F(s.Radius)), new XAttribute("halfAngle", F(s.HalfAngle))); break;
                    case Sphere s: e.Add(new XAttribute("sphere", F(s.CenterPoint)), new XAttribute("radius", F(s.Radius))); break;
                    case Torus s: e.Add(new XAttribute("torus", F(s.CenterPoint)), new XAttribute("axis", F(s.AxisVector)), new XAttribute("major", F(s.MajorRadius)), new XAttribute("minor", F(s.MinorRadius))); break;
                }
                if (face.EdgeLoops.Count > 0)
                    e.Add(new XAttribute("loops", string.Join(" | ", face.EdgeLoops.Items.Select(l => string.Join(" ", l.Edges.Items.Select(x => x.Id))))));
                if (face.OverrideStyle != null)
                    e.Add(new XAttribute("style", face.OverrideStyle.Name));
                b.Add(e);
            }
            root.Add(b);
        }
        foreach (WorkPlane plane in definition.WorkPlanes.Items)
            root.Add(new XElement("WorkPlane", new XAttribute("name", plane.Name), new XAttribute("point", F(plane.Plane.RootPoint)), new XAttribute("normal", F(plane.Plane.Normal))));
        foreach (WorkAxis axis in definition.WorkAxes.Items)
            root.Add(new XElement("WorkAxis", new XAttribute("name", axis.Name), new XAttribute("point", F(axis.Line.RootPoint)), new XAttribute("direction", F(axis.Line.Direction))));
        foreach (WorkPoint point in definition.WorkPoints.Items)
            root.Add(new XElement("WorkPoint", new XAttribute("name", point.Name), new XAttribute("point", F(point.Point))));
        foreach (PlanarSketch sketch in definition.Sketches.Items)
        {
            XElement s = new XElement("Sketch", new XAttribute("name", sketch.Name), new XAttribute("origin", F(sketch.Frame.O)),
                new XAttribute("xAxis", F(sketch.Frame.Xd)), new XAttribute("normal", F(sketch.Frame.Zd)));
            foreach (SketchPoint point in sketch.Points)
                s.Add(new XElement("Point", new XAttribute("name", point.Id), new XAttribute("at", F(point.Geometry.X) + " " + F(point.Geometry.Y))));
            foreach (ModelEntity curve in sketch.Curves)
            {
                switch (curve)
                {
                    case SketchLine l: s.Add(new XElement("Line", new XAttribute("name", l.Id), new XAttribute("from", l.StartSketchPoint.Id), new XAttribute("to", l.EndSketchPoint.Id))); break;
                    case SketchCircle c: s.Add(new XElement("Circle", new XAttribute("name", c.Id), new XAttribute("center", c.CenterSketchPoint.Id), new XAttribute("radius", F(c.Radius)))); break;
                    case SketchArc a: s.Add(new XElement("Arc", new XAttribute("name", a.Id), new XAttribute("center", a.CenterSketchPoint.Id), new XAttribute("from", a.StartSketchPoint.Id), new XAttribute("to", a.EndSketchPoint.Id))); break;
                }
            }
            root.Add(s);
        }
        foreach (SketchPoint3D point in definition.Points3D)
            root.Add(new XElement("SketchPoint3D", new XAttribute("name", point.Id), new XAttribute("point", F(point.Geometry))));
    }

    /// <summary>Reads an assembly's occurrences (their parts from their files), patterns and constraints.</summary>
    private static void ReadAssembly(XElement root, AssemblyComponentDefinition definition, string folder)
    {
        ComponentOccurrences occurrences = definition.Occurrences;
        ComponentOccurrence Occurrence(string name) => occurrences.Items.Find(o => o.Name == name) ?? throw new InvalidDataException("no occurrence " + name);
        foreach (XElement e in root.Elements("Occurrence"))
        {
            PartDocument part = occurrences.Reference(Path.Combine(folder, (string)e.Attribute("file") ?? throw new InvalidDataException("an occurrence without a file: " + e)));
            double[,] cells = new Matrix().Cells;
            if (e.Attribute("transform") != null)
            {
                double[] t = Nums(e, "transform");
                for (int i = 0; i < 12; i++)
                    cells[i / 4, i % 4] = t[i];
            }
            ComponentOccurrence occurrence = occurrences.Place(part, cells);
            occurrence.Name = (string)e.Attribute("name");
            occurrence.Grounded = (bool?)e.Attribute("grounded") ?? false;
            if (e.Attribute("follows") != null)
            {
                occurrence.PatternParent = Occurrence((string)e.Attribute("follows"));
                occurrence.PatternOffset = V3.Of(Pt(e, "offset"));
            }
        }
        foreach (XElement e in root.Elements("Pattern"))
        {
            RectangularOccurrencePattern pattern = new RectangularOccurrencePattern
            {
                Name = (string)e.Attribute("name"),
                ColumnEntity = definition.WorkAxes.Items.Find(a => a.Name == (string)e.Attribute("column")) ?? throw new InvalidDataException("no assembly axis " + (string)e.Attribute("column")),
                NaturalDirection = (bool?)e.Attribute("natural") ?? true,
                ColumnOffset = NumberOrText((string)e.Attribute("offset")),
                ColumnCount = NumberOrText((string)e.Attribute("count")),
            };
            foreach (XElement element in e.Elements("Element"))
                pattern.OccurrencePatternElements.Items.Add(new OccurrencePatternElement(element.Elements("Member").Select(m => Occurrence((string)m.Attribute("occurrence")))));
            definition.OccurrencePatterns.Items.Add(pattern);
        }
        object Entity(XElement e)
        {
            string name = (string)e.Attribute("name");
            string kind = (string)e.Attribute("kind");
            if (e.Attribute("occurrence") == null)
                return definition.WorkAxes.Items.Find(a => a.Name == name) ?? throw new InvalidDataException("no assembly axis " + name);
            ComponentOccurrence occurrence = Occurrence((string)e.Attribute("occurrence"));
            PartComponentDefinition part = occurrence.ReferencedDocument.ComponentDefinition;
            ModelEntity feature = kind == "WorkPoint" ? part.WorkPoints.Items.Find(w => w.Name == name)
                : kind == "WorkAxis" ? part.WorkAxes.Items.Find(w => w.Name == name)
                : (ModelEntity)part.WorkPlanes.Items.Find(w => w.Name == name);
            if (feature == null)
                throw new InvalidDataException("no " + kind + " " + name + " in " + occurrence.Name);
            occurrence.CreateGeometryProxy(feature, out object proxy);
            return proxy;
        }
        foreach (XElement e in root.Elements().Where(x => x.Name == "Mate" || x.Name == "Angle"))
        {
            XElement[] entities = e.Elements("Entity").ToArray();
            if (entities.Length != 2)
                throw new InvalidDataException("a constraint needs two entities: " + e);
            if (e.Name == "Mate")
                definition.Constraints.Items.Add(new MateConstraint
                {
                    Name = (string)e.Attribute("name"), EntityOne = Entity(entities[0]), EntityTwo = Entity(entities[1]), Offset = Num(e, "offset", 0),
                    EntityOneInference = Enum(entities[0], "inference", InferredTypeEnum.kNoInference), EntityTwoInference = Enum(entities[1], "inference", InferredTypeEnum.kNoInference),
                });
            else
                definition.Constraints.Items.Add(new AngleConstraint
                {
                    Name = (string)e.Attribute("name"), EntityOne = Entity(entities[0]), EntityTwo = Entity(entities[1]), Angle = Num(e, "angle", 0),
                    SolutionType = Enum(e, "solution", AngleConstraintSolutionTypeEnum.kReferenceVectorSolution),
                    ReferenceVectorEntity = e.Attribute("reference") == null ? null : definition.WorkAxes.Items.Find(a => a.Name == (string)e.Attribute("reference")),
                });
        }
    }

    private static void WriteAssembly(XElement root, AssemblyComponentDefinition definition, string folder)
    {
        string prefix = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        foreach (ComponentOccurrence occurrence in definition.Occurrences.Items)
        {
            string file = occurrence.ReferencedDocument.FullFileName;
            XElement e = new XElement("Occurrence", new XAttribute("name", occurrence.Name),
                new XAttribute("file", file.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? file.Substring(prefix.Length) : file));
            if (occurrence.Grounded)
                e.Add(new XAttribute("grounded", true));
            if (occurrence.PatternParent != null)
                e.Add(new XAttribute("follows", occurrence.PatternParent.Name), new XAttribute("offset", F(occurrence.PatternOffset)));
            else
            {
                double[,] m = occurrence.Transform;
                e.Add(new XAttribute("transform", string.Join(" ", Enumerable.Range(0, 12).Select(i => F(m[i / 4, i % 4])))));
            }
            root.Add(e);
        }
        foreach (RectangularOccurrencePattern pattern in definition.OccurrencePatterns.Items.OfType<RectangularOccurrencePattern>())
            root.Add(new XElement("Pattern", new XAttribute("name", pattern.Name), new XAttribute("column", pattern.ColumnEntity.Name), new XAttribute("natural", pattern.NaturalDirection),
                new XAttribute("offset", Convert.ToString(pattern.ColumnOffset, Inv)), new XAttribute("count", Convert.ToString(pattern.ColumnCount, Inv)),
                pattern.OccurrencePatternElements.Items.Select(element => new XElement("Element", element.Occurrences.Items.Select(o => new XElement("Member", new XAttribute("occurrence", o.Name)))))));
        XElement Entity(object entity, InferredTypeEnum? inference)
        {
            XElement e = new XElement("Entity");
            switch (entity)
            {
                case WorkPointProxy p: e.Add(new XAttribute("occurrence", p.ContainingOccurrence.Name), new XAttribute("kind", "WorkPoint"), new XAttribute("name", p.Name)); break;
                case WorkAxisProxy a: e.Add(new XAttribute("occurrence", a.ContainingOccurrence.Name), new XAttribute("kind", "WorkAxis"), new XAttribute("name", a.Name)); break;
                case WorkPlaneProxy w: e.Add(new XAttribute("occurrence", w.ContainingOccurrence.Name), new XAttribute("kind", "WorkPlane"), new XAttribute("name", w.Name)); break;
                case WorkAxis axis: e.Add(new XAttribute("kind", "WorkAxis"), new XAttribute("name", axis.Name)); break;
            }
            if (inference.HasValue)
                e.Add(new XAttribute("inference", inference.Value));
            return e;
        }
        foreach (object constraint in definition.Constraints.Items)
        {
            if (constraint is MateConstraint mate)
                root.Add(new XElement("Mate", new XAttribute("name", mate.Name), new XAttribute("offset", F(mate.Offset)),
                    Entity(mate.EntityOne, mate.EntityOneInference), Entity(mate.EntityTwo, mate.EntityTwoInference)));
            else if (constraint is AngleConstraint angle)
                root.Add(new XElement("Angle", new XAttribute("name", angle.Name), new XAttribute("angle", F(angle.Angle)), new XAttribute("solution", angle.SolutionType),
                    Opt("reference", angle.ReferenceVectorEntity?.Name), Entity(angle.EntityOne, null), Entity(angle.EntityTwo, null)));
        }
    }

    /// <summary>A pattern's offset or count as asked: a number, or the text of an expression.</summary>
    private static object NumberOrText(string text) =>
        double.TryParse(text, NumberStyles.Float, Inv, out double number) ? (object)number : text;

    private static XAttribute Opt(string name, string value) => value == null ? null : new XAttribute(name, value);
    private static string F(double d) => d.ToString("R", Inv);
    private static string F(V3 v) => F(v.X) + " " + F(v.Y) + " " + F(v.Z);
    private static string F(Point p) => F(V3.Of(p));
    private static string F(UnitVector u) => F(V3.Of(u));

    private static double[] Nums(XElement e, string attribute)
    {
        string text = (string)e.Attribute(attribute) ?? throw new InvalidDataException(e.Name + " " + (string)e.Attribute("name") + " needs " + attribute);
        return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, NumberStyles.Float, Inv)).ToArray();
    }

    private static double Num(XElement e, string attribute, double fallback) => e.Attribute(attribute) == null ? fallback : Nums(e, attribute)[0];
    private static Point Pt(XElement e, string attribute) { double[] v = Nums(e, attribute); return new Point(v[0], v[1], v[2]); }
    private static UnitVector Dir(XElement e, string attribute) { double[] v = Nums(e, attribute); return new UnitVector(v[0], v[1], v[2]); }
    private static T Enum<T>(XElement e, string attribute, T fallback) where T : struct => e.Attribute(attribute) == null ? fallback : (T)System.Enum.Parse(typeof(T), (string)e.Attribute(attribute));
}
}

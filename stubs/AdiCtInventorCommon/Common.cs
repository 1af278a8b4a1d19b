// Replacement for the maker's AdiCtInventorCommon library (namespace AdiCtInventorCommon.Common):
// constants, a small vector/matrix kit, the XML helper and the serializable dictionary the add-in calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace AdiCtInventorCommon.Common
{
    public static class CaConstants
    {
        public static string CONNECTIONPOINT_ID_PREFIX { get { return "ConnectionPoint_"; } }
        public static string DefaultTransaction { get { return "ContentBuilderTransaction"; } }
    }

    public class CaPoint : IDisposable
    {
        public CaPoint() { }
        public CaPoint(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public void Dispose() { }
        public static CaVector operator -(CaPoint a, CaPoint b) { return new CaVector(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
    }

    public class CaVector
    {
        public CaVector() { }
        public CaVector(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }
        public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }
        public void Normalize()
        {
            double l = Length;
            if (l > 0) { X /= l; Y /= l; Z /= l; }
        }
        public static CaVector operator -(CaVector a) { return new CaVector(-a.X, -a.Y, -a.Z); }
        /// <summary>Cross product.</summary>
        public static CaVector operator ^(CaVector a, CaVector b)
        {
            return new CaVector(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }
    }

    public class CaTriad
    {
        public CaTriad(CaVector xVector, CaVector yVector, CaVector zVector) { X = xVector; Y = yVector; Z = zVector; }
        internal CaVector X, Y, Z;
    }

    /// <summary>A 4x4 affine transform, row-major, applied to column points.</summary>
    public class CaMatrix
    {
        internal double[,] m = new double[4, 4] { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } };

        public bool Identity
        {
            get
            {
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                        if (Math.Abs(m[i, j] - (i == j ? 1 : 0)) > 1e-12) return false;
                return true;
            }
        }

        public CaPoint Origin { get { return new CaPoint(m[0, 3], m[1, 3], m[2, 3]); } }

        public CaTriad Triad
        {
            set
            {
                CaVector[] axes = { value.X, value.Y, value.Z };
                for (int c = 0; c < 3; c++)
                {
                    m[0, c] = axes[c].X; m[1, c] = axes[c].Y; m[2, c] = axes[c].Z;
                }
            }
        }

        /// <summary>
        /// Builds the frame that takes the local z axis to <paramref name="toZ"/> at <paramref name="to"/>,
        /// from the frame with z along <paramref name="fromZ"/> at <paramref name="from"/>.
        /// </summary>
        public void Make(CaPoint from, CaVector fromZ, CaPoint to, CaVector toZ)
        {
            CaMatrix a = Frame(from, fromZ), b = Frame(to, toZ);
            m = (b * a.Inverse()).m;
        }

        static CaMatrix Frame(CaPoint o, CaVector z)
        {
            z = new CaVector(z.X, z.Y, z.Z); z.Normalize();
            CaVector helper = Math.Abs(z.Z) < 0.9 ? new CaVector(0, 0, 1) : new CaVector(1, 0, 0);
            CaVector x = helper ^ z; x.Normalize();
            CaVector y = z ^ x;
            CaMatrix f = new CaMatrix();
            f.Triad = new CaTriad(x, y, z);
            f.SetTranslation(o);
            return f;
        }

        CaMatrix Inverse()
        {
            // Rigid transform: transpose the rotation, rotate back the translation.
            CaMatrix r = new CaMatrix();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r.m[i, j] = m[j, i];
            for (int i = 0; i < 3; i++)
                r.m[i, 3] = -(r.m[i, 0] * m[0, 3] + r.m[i, 1] * m[1, 3] + r.m[i, 2] * m[2, 3]);
            return r;
        }

        public void SetTranslation(CaPoint p) { m[0, 3] = p.X; m[1, 3] = p.Y; m[2, 3] = p.Z; }

        public void Translate(CaVector v) { m[0, 3] += v.X; m[1, 3] += v.Y; m[2, 3] += v.Z; }

        /// <summary>Applies <paramref name="other"/> after this transform.</summary>
        public void TransformBy(CaMatrix other) { m = (other * this).m; }

        public static CaPoint operator *(CaMatrix a, CaPoint b)
        {
            double[,] m = a.m;
            return new CaPoint(
                m[0, 0] * b.X + m[0, 1] * b.Y + m[0, 2] * b.Z + m[0, 3],
                m[1, 0] * b.X + m[1, 1] * b.Y + m[1, 2] * b.Z + m[1, 3],
                m[2, 0] * b.X + m[2, 1] * b.Y + m[2, 2] * b.Z + m[2, 3]);
        }

        public static CaMatrix operator *(CaMatrix a, CaMatrix b)
        {
            CaMatrix r = new CaMatrix();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a.m[i, k] * b.m[k, j];
                    r.m[i, j] = s;
                }
            return r;
        }
    }

    public class CaPoints
    {
        readonly List<CaPoint> points = new List<CaPoint>();
        public int Count { get { return points.Count; } }
        public CaPoint this[int index] { get { return points[index]; } }
        public void Add(CaPoint p) { points.Add(p); }
        public static CaPoints operator *(CaPoints a, CaMatrix b)
        {
            CaPoints r = new CaPoints();
            foreach (CaPoint p in a.points) r.Add(b * p);
            return r;
        }
    }

    /// <summary>A dictionary that the XmlSerializer can write and read, as item elements of key and value.</summary>
    public class CaSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySer = new XmlSerializer(typeof(TKey)), valueSer = new XmlSerializer(typeof(TValue));
            bool empty = reader.IsEmptyElement;
            reader.Read();
            if (empty) return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                TKey key = (TKey)keySer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue value = (TValue)valueSer.Deserialize(reader);
                reader.ReadEndElement();
                Add(key, value);
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySer = new XmlSerializer(typeof(TKey)), valueSer = new XmlSerializer(typeof(TValue));
            foreach (KeyValuePair<TKey, TValue> item in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySer.Serialize(writer, item.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                valueSer.Serialize(writer, item.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }

    public static class XmlUtility<T> where T : class
    {
        public static string Serialize(T value, Encoding encoding)
        {
            if (value == null) return string.Empty;
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(stream, encoding))
                {
                    serializer.Serialize(writer, value);
                }
                // Without the byte order mark, so the text can be stored and compared as it is.
                return encoding.GetString(stream.ToArray()).TrimStart('\uFEFF');
            }
        }

        /// <summary>Gives null for an empty or unreadable text.</summary>
        public static T Deserialize(string xml, Encoding encoding)
        {
            if (string.IsNullOrEmpty(xml)) return null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (MemoryStream stream = new MemoryStream(encoding.GetBytes(xml)))
                {
                    return (T)serializer.Deserialize(stream);
                }
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}

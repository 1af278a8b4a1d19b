// Replacement for the maker's AdiCtInventorCommon library (namespace AdiCtInventorCommon.Data): the connectors
// a document holds, their manager, and the per-document record stored as XML in the document's attributes;
// also the add-in's globals (.Globals), a number test (.Types) and the namespaces the add-in imports but uses nothing from.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using AdiCtInventorCommon.Common;

namespace AdiCtInventorCommon.Data
{
    /// <summary>
    /// Kinds of connector. The add-in's files name one kind under several names; each kind has one value.
    /// </summary>
    public enum ConnectorType
    {
        eAssemblyConnector = 1,
        AssemblyConnector = eAssemblyConnector,
        AssemblyPlacement = eAssemblyConnector,
        CAAssemblyConnectorType = eAssemblyConnector,
        ePipeConnector = 2,
        CAPipeConnectorType = ePipeConnector,
        eZeroPoint = 3,
        Point = eZeroPoint,
        CA_CONNECTOR_REFERENCE = eZeroPoint,
        CAReferencePoint = eZeroPoint,
        Workpoint = 4,
        Master = 5,
        Specialized = 6,
    }

    public enum CaConnectorGraphicsType { TypeNone, Circular, Point, Conical, UCS, TypeDiameter }

    public enum eDisplayState { eDisableState = Inventor.BrowserNodeDisplayStateEnum.kDisabledState }

    public static class DisplayState
    {
        /// <summary>The display state a connector has while its graphics are hidden (suppressed).</summary>
        public static Inventor.BrowserNodeDisplayStateEnum Hidden { get { return Inventor.BrowserNodeDisplayStateEnum.kDisabledState; } }
    }

    public class Point3d
    {
        public Point3d() { }
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class Vector3d
    {
        public Vector3d() { }
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    [XmlInclude(typeof(CaConeConnector))]
    [XmlInclude(typeof(CaCircularConnector))]
    [XmlInclude(typeof(CaPointConnector))]
    [XmlInclude(typeof(CaUCSConnector))]
    public abstract partial class CaConnector
    {
        protected CaConnector()
        {
            DisplayState = Inventor.BrowserNodeDisplayStateEnum.kDefaultDisplayState;
            GraphicsNodeId = -1;
            CenterPoint = new Point3d();
            Direction = new Vector3d(0, 0, 1);
        }

        protected CaConnector(string connectorId, ConnectorType type) : this()
        {
            ConnectorId = connectorId;
            ConnectorType = type;
            int index;
            if (connectorId != null && connectorId.StartsWith(CaConstants.CONNECTIONPOINT_ID_PREFIX)
                && int.TryParse(connectorId.Substring(CaConstants.CONNECTIONPOINT_ID_PREFIX.Length), out index))
                Index = index;
        }

        public string ConnectorId { get; set; }
        /// <summary>Written by name (ConnectorTypeName): several names share a value, and a name reads back to its value on any runtime.</summary>
        [XmlIgnore] public ConnectorType ConnectorType { get; set; }
        [XmlElement("ConnectorType")]
        public string ConnectorTypeName { get { return ConnectorType.ToString(); } set { ConnectorType = (ConnectorType)Enum.Parse(typeof(ConnectorType), value); } }
        public string ConnectorName { get; set; }
        public string ConnectorDescription { get; set; }
        public int Index { get; set; }
        public int OrderNumber { get; set; }
        public int GraphicsNodeId { get; set; }
        public bool IsConnectPoint { get; set; }
        public bool IsMovePoint { get; set; }
        public bool IsRotatePoint { get; set; }
        public bool ReverseNormal { get; set; }
        [XmlIgnore] public Inventor.BrowserNodeDisplayStateEnum DisplayState { get; set; }
        [XmlElement("DisplayState")]
        public string DisplayStateName { get { return DisplayState.ToString(); } set { DisplayState = (Inventor.BrowserNodeDisplayStateEnum)Enum.Parse(typeof(Inventor.BrowserNodeDisplayStateEnum), value); } }
        [XmlIgnore] public string DisplayStateString { get; set; }
        public Point3d CenterPoint { get; set; }
        public Vector3d Direction { get; set; }
        public abstract CaConnectorGraphicsType ConnectorGraphicsType { get; }

        [XmlIgnore] public Inventor.Document Document { get; set; }
        [XmlIgnore] public object DependentPositionEntity { get; private set; }
        [XmlIgnore] public object DependentDirectionEntity { get; private set; }
        [XmlIgnore] public bool IsSick { get; private set; }
    }

    public partial class CaConeConnector : CaConnector
    {
        public CaConeConnector() { Radius = 1; }
        public CaConeConnector(string connectorId, ConnectorType type) : base(connectorId, type) { Radius = 1; }
        public double Radius { get; set; }
        public override CaConnectorGraphicsType ConnectorGraphicsType { get { return CaConnectorGraphicsType.Conical; } }
    }

    public partial class CaCircularConnector : CaConnector
    {
        public CaCircularConnector() { Radius = 1; }
        public CaCircularConnector(string connectorId, ConnectorType type) : base(connectorId, type) { Radius = 1; }
        public double Radius { get; set; }
        public override CaConnectorGraphicsType ConnectorGraphicsType { get { return CaConnectorGraphicsType.Circular; } }
    }

    public class CaPointConnector : CaConnector
    {
        public CaPointConnector() { }
        public CaPointConnector(string connectorId, ConnectorType type) : base(connectorId, type) { }
        public double Radius { get; set; }
        public override CaConnectorGraphicsType ConnectorGraphicsType { get { return CaConnectorGraphicsType.Point; } }
    }

    public class CaUCSConnector : CaConnector
    {
        public CaUCSConnector() { }
        public double Radius { get; set; }
        [XmlIgnore] public CaMatrix Orientation { get; set; } = new CaMatrix();
        public override CaConnectorGraphicsType ConnectorGraphicsType { get { return CaConnectorGraphicsType.UCS; } }
    }

    public class CaConnectorManager
    {
        public CaSerializableDictionary<string, CaConnector> Connectors { get; set; } = new CaSerializableDictionary<string, CaConnector>();

        public CaConnector this[string id] { get { CaConnector c; return Connectors.TryGetValue(id, out c) ? c : null; } }

        /// <summary>The id after the highest index in use.</summary>
        public string GetNextConnectorId()
        {
            int max = Connectors.Values.Select(c => c.Index).DefaultIfEmpty(0).Max();
            return CaConstants.CONNECTIONPOINT_ID_PREFIX + (max + 1);
        }

        public List<CaConnector> GetConnectors(ConnectorType type)
        {
            return Connectors.Values.Where(c => c.ConnectorType == type).ToList();
        }

        public int GetMaxConnectorGraphicsId()
        {
            return Connectors.Values.Select(c => c.GraphicsNodeId).DefaultIfEmpty(0).Max();
        }

        public bool IsConnectorExist(string name)
        {
            return Connectors.Values.Any(c => string.Equals(c.ConnectorName, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>The add-in's record of one document: its connectors. Stored as XML in the document.</summary>
    public abstract class CaDocument
    {
        protected CaDocument() { }
        protected CaDocument(Inventor.Document document) { Document = document; }
        public CaConnectorManager ConnectorManager { get; set; } = new CaConnectorManager();
        [XmlIgnore] public Inventor.Document Document { get; set; }
    }

    [XmlRoot("PartDocument")]
    public class CaPartDocument : CaDocument
    {
        public CaPartDocument() { }
        public CaPartDocument(Inventor.Document document) : base(document) { }
    }

    [XmlRoot("AssemblyDocument")]
    public class CaAssemblyDocument : CaDocument
    {
        public CaAssemblyDocument() { }
        public CaAssemblyDocument(Inventor.Document document) : base(document) { }
    }
}

namespace AdiCtInventorCommon.Globals
{
    public static class CaAddInGlobals
    {
        public static Inventor.Application Application { get; set; }
        public static Inventor.Document ActiveDocument { get; set; }
        public static string ClientID { get; set; }
        public static bool IsAssemblyGeneration { get; set; }
        public static bool IsRealInventorServer { get; set; }
    }
}

namespace AdiCtInventorCommon.Types
{
    public static class CaDoubleTrait
    {
        public static bool IsZero(double value) { return Math.Abs(value) < 1e-9; }
    }
}

// Imported by the add-in, nothing used: a type only makes the namespace exist.
namespace AdiCtInventorCommon.Geometry { internal static class NamespaceMarker { } }
namespace AdiCtInventorCommon.GeomOper { internal static class NamespaceMarker { } }
namespace AdiCtInventorCommon.Utilities { internal static class NamespaceMarker { } }
namespace AdiCtInventorCommon.Data.CaWorkpoint { internal static class NamespaceMarker { } }

// Replacement for the maker's AdiCtInventorCommon library: a connector's geometry, computed from the host
// entity it sits on (MathUtilities, CaConnector.RefreshGeometry and its relatives).
using System;
using Inventor;

namespace AdiCtInventorCommon.Common
{
    public static class MathUtilities
    {
        public static Point GetCenterPoint(object entity) { throw new NotImplementedException(); }
        public static UnitVector GetConnectionPointDirection(object entity) { throw new NotImplementedException(); }
        public static double GetDependentRadius(Application application, Face face) { throw new NotImplementedException(); }
    }
}

namespace AdiCtInventorCommon.Data
{
    public abstract partial class CaConnector
    {
        public UnitVector GetDirection() { throw new NotImplementedException(); }
        public void RefreshGeometry(object positionEntity, object directionEntity) { throw new NotImplementedException(); }
        public void UpdateWorkPointAxis(string connectorName, object positionEntity, object directionEntity) { throw new NotImplementedException(); }
        public void OnDeletingConnector() { }
        public void OnRenamingConnector(string newName) { ConnectorName = newName; }
    }
}

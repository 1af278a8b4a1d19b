using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AdiCtInventorCommon.Data;
using AdiCtInventorCommon.Globals;
using Inventor;
using UtilitiesPartModeler.Common;
using UtilitiesPartModeler.Data;
using UtilitiesPartModeler.Processor.Request;
using Xunit;

namespace UtilitiesPartModeler.Tests
{
    /// <summary>
    /// Issue 3: connector data lives with the document. Connectors are placed through the add-in's own code (the
    /// "ConnectorCreate" request, as CaConnectorCommand does on OK); the rest are the example host's typed actions.
    /// </summary>
    public sealed class ConnectorPersistenceTests : IDisposable
    {
        private readonly HostFixture host = new HostFixture();
        /// <summary>
        /// A fresh file name per test instance, so tests never share or overwrite each other's
        /// saved part.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "connectors-" + Guid.NewGuid().ToString("N") + ".xml");

        public void Dispose()
        {
            // The host is disposed before the file is deleted, so the file is no longer open when
            // it is removed.
            host.Dispose();
            File.Delete(file);
        }

        // The kinds and the healthy display state as "print connectors" names them.
        private static readonly string Pipe = ConnectorType.CAPipeConnectorType.ToString(), Reference = ConnectorType.CA_CONNECTOR_REFERENCE.ToString(),
            Healthy = BrowserNodeDisplayStateEnum.kDefaultDisplayState.ToString();

        /// <summary>Opens the sample part under a file of its own (the samples stay as they are).</summary>
        private void OpenCopy()
        {
            host.Open();
            // Saving under the temp name first means every later "save" writes the copy, never the
            // sample.
            host.Do("saveas " + file);
        }

        /// <summary>
        /// Places a connector as the connector command does: the picks set its geometry, then on OK its work point and
        /// axis and the "ConnectorCreate" request, which adds it to the document's CaConnectorManager.
        /// </summary>
        /// <param name="position">the entity's name in the file, or several joined by '+' (the picks of a reference point)</param>
        private void Add(Func<string, CaConnector> make, string name, string position, string direction = null)
        {
            Document document = host.Application.ActiveDocument;
            // The id comes from the document's manager before the request runs; the last assert in
            // this method checks the manager then holds this very instance under that id.
            CaConnector connector = make(CaDocumentManager.Instance[document].ConnectorManager.GetNextConnectorId());
            connector.ConnectorName = name;
            connector.Document = document;
            // One name is passed as the entity itself; several ("Face1+Face4+Face8") become an
            // ObjectCollection in the order given.
            string[] picks = position.Split('+');
            connector.RefreshGeometry(picks.Length == 1 ? document.FindEntity(position) : Picks(document, picks),
                direction == null ? null : document.FindEntity(direction));
            // This needs the dependent entities that RefreshGeometry has just set, so it must come
            // after that call.
            connector.UpdateWorkPointAxis(connector.ConnectorName, connector.DependentPositionEntity, connector.DependentDirectionEntity);
            CaRequest request = CaAddInModelerGlobals.CaTransactionManager.GetRequest(CaModelerConstants.ConnectorCreateRequestID);
            request.RequestContext = connector;
            Assert.True(request.Execute(document, false, false));
            Assert.Same(connector, CaDocumentManager.Instance[document].ConnectorManager[connector.ConnectorId]);
        }

        private ObjectCollection Picks(Document document, string[] names)
        {
            ObjectCollection picks = host.Application.TransientObjects.CreateObjectCollection();
            foreach (string name in names)
                picks.Add(document.FindEntity(name));
            return picks;
        }

        private void AddPipeAndReferencePoint()
        {
            Add(id => new CaCircularConnector(id, ConnectorType.CAPipeConnectorType), "Outlet", "Face8");
            Add(id => new CaPointConnector(id, ConnectorType.Point), "Origin", "Work Point1", "X Axis");
        }

        /// <summary>The connector lines of "print connectors".</summary>
        private string[] Connectors() => host.Do("print connectors").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("ConnectionPoint_")).ToArray();

        [Fact]
        public void SavedClosedAndOpened_ThePartGivesBackItsTwoConnectors()
        {
            OpenCopy();
            AddPipeAndReferencePoint();
            // Taken before the save so that the reopened part can be compared with what was
            // placed, not only with the fixed text.
            string[] placed = Connectors();

            Assert.Contains("opened " + Path.GetFileNameWithoutExtension(file), host.Do("save", "close", "open " + file));

            Assert.Equal(new[]
            {
                "ConnectionPoint_1 \"Outlet\" " + Pipe + " (CaCircularConnector) at (30 5 6) along (0 0 1) " + Healthy,
                "ConnectionPoint_2 \"Origin\" " + Reference + " (CaPointConnector) at (10 5 14) along (1 0 0) " + Healthy,
            }, Connectors());
            Assert.Equal(placed, Connectors());
        }

        [Fact]
        public void GeometryReplaced_ConnectorsFollowTheirFacesTurnSickWhenTheFaceIsGoneAndTheUiIsRefreshed()
        {
            host.OpenInEnvironment();
            AddPipeAndReferencePoint();

            // The moved sample lifts Face8, so Outlet goes from z 6 to z 8 while Origin stays at
            // (10 5 14).
            host.Do("replace-geometry " + HostFixture.Sample("sample-part-moved.xml"));
            Assert.Equal(new[]
            {
                "ConnectionPoint_1 \"Outlet\" " + Pipe + " (CaCircularConnector) at (30 5 8) along (0 0 1) " + Healthy,
                "ConnectionPoint_2 \"Origin\" " + Reference + " (CaPointConnector) at (10 5 14) along (1 0 0) " + Healthy,
            }, Connectors());

            // The removed sample drops Face8: Outlet turns sick, and Origin, which rests on a work
            // point, stays healthy.
            host.Do("replace-geometry " + HostFixture.Sample("sample-part-removed.xml"));
            string[] connectors = Connectors();
            Assert.EndsWith("kGreyRedDisplayState sick", connectors[0]);
            Assert.EndsWith("at (10 5 14) along (1 0 0) " + Healthy, connectors[1]);
            string pane = host.Do("print panes");
            Assert.Contains("Outlet [missing reference]", pane);
            Assert.DoesNotContain("Origin [", pane);
            string graphics = host.Do("print graphics");
            // The graphics text is split at the Origin node, so red may appear only in the part
            // before it, which holds Outlet's graphics.
            Assert.Contains("color 255,0,0", graphics.Substring(0, graphics.IndexOf("\"Origin\"")));
            Assert.DoesNotContain("color 255,0,0", graphics.Substring(graphics.IndexOf("\"Origin\"")));
        }

        [Fact]
        public void ConnectorOnSeveralPicks_KeepsEveryKeyAndTurnsSickWhenOneEntityIsGone()
        {
            OpenCopy();
            // Three faces picked together give one point connector that keeps a key for each of
            // them.
            Add(id => new CaPointConnector(id, ConnectorType.Point), "Corner", "Face1+Face4+Face8");
            // Reopened and in the environment before geometry changes, so the keys read back from
            // the file are what bind.
            host.Do("save", "close", "open " + file, "env ContentBuilderEnv");

            host.Do("replace-geometry " + HostFixture.Sample("sample-part-moved.xml"));
            Assert.EndsWith("at (20 0 8) along (0 -1 0) " + Healthy, Connectors().Single());
            host.Do("replace-geometry " + HostFixture.Sample("sample-part-removed.xml"));
            // The last position stored with the document is kept.
            Assert.EndsWith("at (20 0 6) along (0 -1 0) kGreyRedDisplayState sick", Connectors().Single());
        }

        [Fact]
        public void DuringAssemblyGeneration_AGeometryChangeLeavesTheConnectorsAlone()
        {
            host.OpenInEnvironment();
            AddPipeAndReferencePoint();
            string[] placed = Connectors();

            // With this flag set, a geometry change must touch no connector: the same lines as
            // before, and no missing-reference label in the pane.
            CaAddInGlobals.IsAssemblyGeneration = true;
            host.Do("replace-geometry " + HostFixture.Sample("sample-part-removed.xml"));

            Assert.Equal(placed, Connectors());
            Assert.DoesNotContain("[missing reference]", host.Do("print panes"));
        }

        [Fact]
        public void NewPartSaved_WritesItsRecordAsAnOpenedOneDoes()
        {
            host.Do("new part", "saveas " + file);
            Assert.Contains("ContentBuilderAttributeSets", host.Do("print attributes"));
        }

        [Fact]
        public void UnreadableConnectorSet_MarksThatConnectorAndStillBindsTheNextOne()
        {
            XDocument saved = XDocument.Load(HostFixture.Sample("sample-part-connectors.xml"));
            // Changing the type of ConnectionPoint_1's RefEntityContextData to "string" makes that
            // set unreadable; P1 must still bind.
            saved.Root.Elements("AttributeSet").Single(e => (string)e.Attribute("name") == "ConnectionPoint_1").Elements("Attribute")
                .Single(e => (string)e.Attribute("name") == "RefEntityContextData").Attribute("type").Value = "string";
            saved.Save(file);

            host.Do("open " + file, "env ContentBuilderEnv", "replace-geometry " + HostFixture.Sample("sample-part-moved.xml"));
            string[] connectors = Connectors();
            Assert.Contains(" kGreyRedDisplayState", connectors[0]);
            Assert.EndsWith("\"P1\" " + ConnectorType.eZeroPoint + " (CaPointConnector) at (10 0 14) along (0 0 1) kActiveState", connectors[1]);
        }

        [Fact]
        public void UnreadableStoredRecord_GivesAFreshEmptyRecordThatKeepsNewConnectors()
        {
            OpenCopy();
            // Closed first, so the saved file can be rewritten while no document holds it.
            host.Do("close");
            XDocument saved = XDocument.Load(file);
            saved.Root.Elements("AttributeSet").Single(e => (string)e.Attribute("name") == "ContentBuilderAttributeSets")
                .Element("Attribute").Value = "<PartDocument><ConnectorManager>";
            saved.Save(file);

            // ": 0" is the count line of the listing: the fresh record holds no connector.
            Assert.EndsWith(": 0", host.Do("open " + file, "print connectors").Trim());
            Add(id => new CaCircularConnector(id, ConnectorType.CAPipeConnectorType), "Outlet", "Face8");
            host.Do("save", "close", "open " + file);
            // Numbering restarts at ConnectionPoint_1, because the fresh record starts empty.
            Assert.Equal(new[] { "ConnectionPoint_1 \"Outlet\" " + Pipe + " (CaCircularConnector) at (30 5 6) along (0 0 1) " + Healthy }, Connectors());
        }
    }
}

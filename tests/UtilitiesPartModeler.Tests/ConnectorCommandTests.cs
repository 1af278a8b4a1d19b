/*
 * Drives the add-in's connector commands through the scripted host: each test makes its own
 * HostFixture, opens the sample part in the add-in's environment, sends commands, picks and dialog
 * input as text steps through Do, and checks what the host prints for the pane, graphics,
 * attributes, transactions and dialogs. AddTwo, Pane and SaveAndReopen are shared step sequences.
 * No state passes between tests, because each host is disposed at the end of its using block. The
 * order of steps matters: a name typed before a pick is treated differently from one typed after
 * it.
 */
using System.IO;
using Xunit;

namespace UtilitiesPartModeler.Tests
{
    /// <summary>Issue 5: adding, editing, suppressing, renaming and deleting connectors, with undo and redo.</summary>
    public class ConnectorCommandTests
    {
        /// <summary>Adds assembly connector P1 on the boss top and pipe connector Pipe1 on the bottom face, each by OK.</summary>
        private static void AddTwo(HostFixture host) =>
            host.Do("exec ContentBuilderConnectorAssemblyCommand", "pick Face8", "type PortName P1", "press OK",
                "exec ContentBuilderConnectorPipeCommand", "pick Face3", "type PortName Pipe1", "press OK");

        /// <summary>The add-in's pane as printed, from its line on.</summary>
        private static string Pane(HostFixture host)
        {
            // Everything before the add-in's pane line is dropped, so the assertions only see
            // connector nodes. If that line is missing, IndexOf gives -1 and Substring throws,
            // which fails the test.
            string panes = host.Do("print panes");
            return panes.Substring(panes.IndexOf("pane ContentBuilderPane"));
        }

        /// <summary>Saves the part under a new name, closes it and opens it again in the environment.</summary>
        private static void SaveAndReopen(HostFixture host, string file) =>
            host.Do("saveas \"" + file + "\"", "close", "open \"" + file + "\"", "env ContentBuilderEnv");

        /// <summary>
        /// Covers two ways of adding a connector and the name check, then saves and reopens to show
        /// the connectors survive.
        /// </summary>
        [Fact]
        public void AddAssemblyConnector_ByApplyAndByOk_RefusesAUsedName_KeepsThemAfterSaveAndReopen()
        {
            // The same fixed temp path is used on every run. It is deleted after the using block,
            // once the host is disposed.
            string file = Path.Combine(Path.GetTempPath(), "connectors-assembly.xml");
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                host.Do("exec ContentBuilderConnectorAssemblyCommand", "pick Face8");
                // The face pick alone already produces a one-node preview, before any name is
                // given.
                Assert.Contains("InteractionPreview (1 nodes)", host.Do("print graphics"));
                // Apply adds P1 but keeps the dialog open. The name box is cleared, ready for the
                // next connector.
                host.Do("type PortName P1", "press Apply");
                Assert.Contains("PortName TextBox \"\"", host.Do("dialogs"));

                // Switches to a point shape with a vertex and a direction edge, then types "p1".
                // This differs from the existing P1 only by case, so it counts as used.
                host.Do("choose ShapeCmboBox Point", "pick Vertex1", "press DirectionBtn", "pick Edge1", "type PortName p1");
                string refused = host.Do("dialogs");
                Assert.Contains("PortName TextBox \"p1\" color=Red", refused);
                Assert.Contains("OKBtn Button \"OK\" disabled", refused);
                // A free name with OK adds the second connector and closes the dialog.
                host.Do("type PortName P2", "press OK");
                Assert.Equal("no dialogs\n", host.Do("dialogs"));

                // Reopening rebuilds the pane and graphics from the saved part. Both names
                // reappear under Assemblies and both are drawn.
                SaveAndReopen(host, file);
                Assert.Contains("      Assemblies\n        P1\n        P2\n", Pane(host));
                string graphics = host.Do("print graphics");
                Assert.Contains("\"P1\" visible", graphics);
                Assert.Contains("\"P2\" visible", graphics);
            }
            File.Delete(file);
        }

        [Fact]
        public void AddPipeConnector_Flipped_ListsItUnderPipes_KeptAfterSaveAndReopen()
        {
            string file = Path.Combine(Path.GetTempPath(), "connectors-pipe.xml");
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                // DirectionFlipBtn is what makes ReverseNormal true in the stored attributes.
                host.Do("exec ContentBuilderConnectorPipeCommand", "pick Face3", "press DirectionFlipBtn", "type PortName Pipe1", "press OK");
                SaveAndReopen(host, file);
                // Pipe1 is listed under Pipes, and Pipes comes before Assemblies.
                Assert.Contains("      Pipes\n        Pipe1\n      Assemblies\n", Pane(host));
                Assert.Contains("\"Pipe1\" visible", host.Do("print graphics"));
                string attributes = host.Do("print attributes");
                Assert.Contains("<ConnectorType>ePipeConnector</ConnectorType><ConnectorName>Pipe1</ConnectorName>", attributes);
                Assert.Contains("<ReverseNormal>true</ReverseNormal>", attributes);
                Assert.Contains("<Z>1</Z></Direction>", attributes); // the bottom face's normal points down
            }
            File.Delete(file);
        }

        [Fact]
        public void AddConnectorOnAGroupNode_StartsThatGroupsCommand()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                // Selecting a group node makes its context menu offer the add command.
                host.Do("select-node Groups/Pipes");
                Assert.Contains("ContentBuilderAddConnectorCmd", host.Do("rightclick"));
                // Running the add command from the Pipes node creates a pipe connector. Its name
                // then shows in the Pipes group, directly above Assemblies.
                host.Do("exec ContentBuilderAddConnectorCmd", "pick Face8", "type PortName Pipe1", "press OK");
                Assert.Contains("\n        Pipe1\n      Assemblies\n", Pane(host));
            }
        }

        [Fact]
        public void EditConnector_HidesItsGraphicsWhileEditing_AndMovesItToAnotherFace()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                AddTwo(host);
                // While the edit dialog is open, the edited connector's graphic is hidden and the
                // dialog title names the connector kind.
                host.Do("select-node Assemblies/P1", "exec ContentBuilderEditConnectorCmd");
                Assert.Contains("\"Edit Assembly/Electrical Connector\"", host.Do("dialogs"));
                Assert.Contains("\"P1\" hidden", host.Do("print graphics"));
                // Picking Face4 moves the connector. Its centre becomes (20, 5, 5) and the centre
                // from its first face is no longer stored.
                host.Do("pick Face4", "press OK");
                Assert.Contains("\"P1\" visible", host.Do("print graphics"));
                string attributes = host.Do("print attributes");
                Assert.Contains("<CenterPoint><X>20</X><Y>5</Y><Z>5</Z></CenterPoint>", attributes);
                Assert.DoesNotContain("<CenterPoint><X>30</X><Y>5</Y><Z>6</Z></CenterPoint>", attributes);
                // The second printed line names the edit transaction and the sample part it
                // belongs to.
                Assert.Equal("  \"Edit Connector\" [sample-part]", host.Do("print transactions").Split('\n')[1]);
            }
        }

        [Fact]
        public void SuppressConnector_ShowsItDisabledInThePaneAndHiddenInTheView_AndAgainActive()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                AddTwo(host);
                // The suppress command toggles. Run once, it disables Pipe1 in the pane and hides
                // its graphic.
                host.Do("select-node Pipes/Pipe1", "exec ContentBuilderSuppressConnectorCmd");
                Assert.Contains("        Pipe1 [disabled]", Pane(host));
                Assert.Contains("\"Pipe1\" hidden", host.Do("print graphics"));

                // Running it again on the same node makes Pipe1 active again; the node stays
                // selected and the graphic is shown.
                host.Do("select-node Pipes/Pipe1", "exec ContentBuilderSuppressConnectorCmd");
                Assert.Contains("        Pipe1 [selected]\n", Pane(host));
                Assert.Contains("\"Pipe1\" visible", host.Do("print graphics"));
            }
        }

        [Fact]
        public void DeleteConnector_RemovesItsNodeAndGraphics()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                AddTwo(host);
                // Deleting P1 removes its pane node, its graphic and its stored attributes. An
                // Assemblies heading followed directly by Reference Points means the group is
                // empty.
                host.Do("select-node Assemblies/P1", "exec ContentBuilderDeleteConnectorCmd");
                Assert.Contains("      Assemblies\n    Reference Points", Pane(host));
                Assert.DoesNotContain("\"P1\"", host.Do("print graphics"));
                Assert.DoesNotContain("<ConnectorName>P1<", host.Do("print attributes"));
            }
        }

        [Fact]
        public void RenameConnector_ByEditingItsLabel()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                AddTwo(host);
                // Renaming is done by label edit, with no command. The host echoes the rename, and
                // the pane, graphic and attributes all carry the new name.
                Assert.Contains("renamed Pipes/Pipe1 to Pipe2", host.Do("rename-node Pipes/Pipe1 Pipe2"));
                Assert.Contains("      Pipes\n        Pipe2\n", Pane(host));
                Assert.Contains("\"Pipe2\" visible", host.Do("print graphics"));
                Assert.Contains("<ConnectorName>Pipe2</ConnectorName>", host.Do("print attributes"));
            }
        }

        [Fact]
        public void UndoTakesBackADelete_RedoDoesItAgain()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                AddTwo(host);
                // A single undo brings back both the node and the graphic, so the delete is one
                // undoable step.
                host.Do("select-node Assemblies/P1", "exec ContentBuilderDeleteConnectorCmd", "undo");
                Assert.Contains("      Assemblies\n        P1\n", Pane(host));
                Assert.Contains("\"P1\" visible", host.Do("print graphics"));

                // Redo repeats the delete exactly, with the group emptied and the graphic gone.
                host.Do("redo");
                Assert.Contains("      Assemblies\n    Reference Points", Pane(host));
                Assert.DoesNotContain("\"P1\"", host.Do("print graphics"));
            }
        }

        [Fact]
        public void UsedNameTypedBeforeThePick_TakesTheNextFreeNumber()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                AddTwo(host);
                // Here the used name is typed before any pick. The pick replaces "p1" with the
                // next free name, P1_1, instead of marking it red.
                host.Do("exec ContentBuilderConnectorAssemblyCommand", "type PortName p1", "pick Face4");
                string dialog = host.Do("dialogs");
                Assert.Contains("PortName TextBox \"P1_1\"", dialog);
                // The line ending right after "OK" shows the button is enabled.
                Assert.Contains("OKBtn Button \"OK\"\n", dialog);
            }
        }

        [Fact]
        public void RenameToAUsedName_IsRefusedWithTheCodesMessage_AndTheDocumentStaysAsItWas()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                AddTwo(host);
                // Snapshots taken before the refused rename, for comparison afterwards.
                string attributes = host.Do("print attributes"), transactions = host.Do("print transactions"), graphics = host.Do("print graphics");

                host.Do("rename-node Pipes/Pipe1 p1");
                // A name used in another group, "p1" against P1, is refused with a message box.
                Assert.Contains("message \"Can't rename \"{0}\" names are used", host.Do("dialogs"));
                // The message box has to be dismissed before the host accepts further steps.
                host.Do("press OK");

                Assert.Contains("      Pipes\n        Pipe1\n", Pane(host));
                // Equal printouts show the refused rename changed no attribute, added no
                // transaction and left the graphics untouched.
                Assert.Equal(attributes, host.Do("print attributes"));
                Assert.Equal(transactions, host.Do("print transactions"));
                Assert.Equal(graphics, host.Do("print graphics"));
            }
        }

        [Fact]
        public void PicksTheFiltersExclude_AreNotSelected()
        {
            using (HostFixture host = new HostFixture())
            {
                host.OpenInEnvironment();
                host.Do("exec ContentBuilderConnectorAssemblyCommand");
                // With no face picked, the assembly command's filter rejects edges and vertices,
                // and the preview stays empty.
                Assert.Contains("pick refused: Edge1", host.Do("pick Edge1"));
                Assert.Contains("pick refused: Vertex1", host.Do("pick Vertex1"));
                Assert.Contains("InteractionPreview (0 nodes)", host.Do("print graphics"));

                // Once the face is picked, direction mode still rejects a vertex. The stored
                // direction is therefore the face normal, pointing up along Z.
                host.Do("pick Face8", "press DirectionBtn");
                Assert.Contains("pick refused: Vertex1", host.Do("pick Vertex1"));
                Assert.Contains("<Direction><X>0</X><Y>0</Y><Z>1</Z></Direction>", host.Do("type PortName P1", "press OK", "print attributes"));
            }
        }
    }
}

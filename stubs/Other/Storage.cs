// Replacement for the maker's content-tools storage library (namespace Autodesk.Infrastructure.ContentTools.Storage):
// the parameter list written as XML beside a generated template, and the rule records it holds.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.Infrastructure.ContentTools.Storage
{
    public class ArrayOfScript
    {
        public class Script
        {
            public class Rule
            {
                public string Occurrence { get; set; }
                public string Parameter { get; set; }
                public string Expression { get; set; }
            }
        }
    }

    public class ParameterDescription
    {
        public string Name { get; set; }
        public string LDesId { get; set; }
        public int NumPorts { get; set; }
        public string LengthUnit { get; set; }
        public List<ArrayOfScript.Script.Rule> Rules { get; set; } = new List<ArrayOfScript.Script.Rule>();
    }

    [XmlRoot("Parameters")]
    public class ParameterList : List<ParameterDescription>
    {
        /// <summary>Writes the list as XML; false when the file can't be written.</summary>
        public bool ToFile(string path)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(path))
                {
                    new XmlSerializer(typeof(ParameterList)).Serialize(writer, this);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}

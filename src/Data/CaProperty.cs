using System;
using System.Xml.Serialization;

///<summary>
///This class holds onto a 'CaProperty' entity.
///A CaProperty is defined as a 'Property' from a Code Reader XML file.
///<see cref="UtilitiesPartModeler.Common.CaPropertyNames"/>
///</summary>
namespace UtilitiesPartModeler.Data
{
    /// <summary>
    /// One named property from a Code Reader XML file, stored as strings so it can be serialised.
    /// </summary>
    [Serializable]
    public class CaProperty
    {
        /// <summary>
        /// XmlSerializer needs this constructor with no parameters.
        /// </summary>
        public CaProperty() { }

        /// <summary>
        /// A name-only property starts with an empty value, not null, and is not a reference
        /// parameter.
        /// </summary>
        public CaProperty(string name) : this(name, string.Empty) { }

        public CaProperty(string name, string propertyValue, bool isDefRefParameter = false)
        {
            Name = name;
            PropertyValue = propertyValue;
            IsDefRefParameter = isDefRefParameter;
        }

        /// <summary>
        /// Gets or sets the 'Name' of a Property.
        /// </summary>
        [XmlElement]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the 'Property' value of a property.
        /// </summary>
        [XmlElement]
        public string PropertyValue { get; set; }

        /// <summary>
        /// IF True, i.e. this property is a model or drawing Ref parameter property, the PropertyValue/above property stores the reference parameter name.
        /// To get the actual value it needs to be retrieved from Inventor.
        /// </summary>
        [XmlElement]
        public bool IsDefRefParameter { get; set; }

        /// <summary>
        /// IF True, i.e. this property is a model or drawing Ref parameter Value property like Project.Number, the PropertyValue stores the something like PropertiesDesign!Projecct/Number.
        /// To get the actual value it needs to be retrieved from Inventor.
        /// </summary>
        [XmlElement]
        public bool IsRefParameterValue { get; set; }
    }
}

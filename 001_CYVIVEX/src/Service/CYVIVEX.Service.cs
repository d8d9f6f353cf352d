/*
 * Defines an abstract base for default-value holders that carries a format string and requires
 * each subclass to initialize itself from either one string or an array of strings. The attributes
 * on the class register the concrete subclasses, so both the data-contract and XML serializers can
 * write and read them where the declared type is this base.
 */
namespace CYVIVEX.Service {
    using System.Runtime.Serialization;
    
    
    // Each KnownType entry has a matching XmlInclude entry below; a new subclass that must
    // round-trip through either serializer has to be added to both lists.
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CYVIVEX.Service.GeoDefaultValues))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<int?>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<string>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<bool?>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<System.DateTime?>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<double?>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CYVIVEX.Service.GuidDefaultValues))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<PngIconData>))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CYVIVEX.Service.GeoDefaultValues))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<int?>))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<string>))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<bool?>))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<System.DateTime?>))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<double?>))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CYVIVEX.Service.GuidDefaultValues))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CYVIVEX.Service.TypeDefaultValues<PngIconData>))]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public abstract class DefaultValues : object {
        // XmlSerializer picks up this public read-write property, while the Serializable path
        // stores the private field below.
        public string FormatString {
            get {
                return this.FormatStringField;
            }
            set {
                this.FormatStringField = value;
            }
        }
        
        private string FormatStringField;
        
        // How the text is parsed is left to each subclass.
        public abstract void InitValue(string values);
        
        public abstract void InitIndexValues(string[] values);
    }
}

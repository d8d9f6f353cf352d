namespace CYVIVEX.Win8.DataService.CYVIVEXContentServiceReference {
    
    
    /// <summary>
    /// The service's envelope of next-level content definitions, known to the content contract by name.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BCContentDefinition", Namespace="http://schemas.datacontract.org/2004/07/CYVIVEX.Service")]
    public partial class BCContentDefinition : CYVIVEX.Service.BroadcastEnvelope {
    }
}

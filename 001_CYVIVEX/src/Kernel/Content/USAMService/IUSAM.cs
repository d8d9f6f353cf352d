using System.CodeDom.Compiler;
using System.ServiceModel;
using CYVIVEX.Service.DTO.V220;

namespace CYVIVEX.Kernel.Content.USAMService
{
    [ServiceContract(ConfigurationName = "USAMService.IUSAM")]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    internal interface IUSAM
    {
        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/Restart", ReplyAction = "http://tempuri.org/IUSAM_V220/RestartResponse")]
        void Restart();

        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/SessionInformation", ReplyAction = "http://tempuri.org/IUSAM_V220/SessionInformationResponse")]
        SessionInformation[] SessionInformation();

        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/Authenticate", ReplyAction = "http://tempuri.org/IUSAM_V220/AuthenticateResponse")]
        string Authenticate();

        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/InternalAuthenticate", ReplyAction = "http://tempuri.org/IUSAM_V220/InternalAuthenticateResponse")]
        string InternalAuthenticate(string satellite, string login, string password, string appName, string context);

        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/RegisterSession", ReplyAction = "http://tempuri.org/IUSAM_V220/RegisterSessionResponse")]
        RegisterSessionInformation RegisterSession(string satellite, string login, ClientInformation clientInfo);

        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/DeRegisterSession", ReplyAction = "http://tempuri.org/IUSAM_V220/DeRegisterSessionResponse")]
        bool DeRegisterSession(string sessionID);

        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/TokenValidity", ReplyAction = "http://tempuri.org/IUSAM_V220/TokenValidityResponse")]
        SessionInformation TokenValidity(string token);

        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/TerminateSession", ReplyAction = "http://tempuri.org/IUSAM_V220/TerminateSessionResponse")]
        bool TerminateSession(string sessionToken, string authentication);

        [OperationContract(Action = "http://tempuri.org/IUSAM_V220/TerminateAllSession", ReplyAction = "http://tempuri.org/IUSAM_V220/TerminateAllSessionResponse")]
        bool TerminateAllSession(string authentication);

        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/GetVersion", ReplyAction = "http://tempuri.org/IUSAM_V223/GetVersionResponse")]
        int GetVersion();
        
        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/Authenticate_V223", ReplyAction = "http://tempuri.org/IUSAM_V223/Authenticate_V223Response")]
        AuthenticationResult Authenticate_V223();

        [OperationContract(Action = "http://tempuri.org/IUSAM_V223/InternalAuthenticate_V223", ReplyAction = "http://tempuri.org/IUSAM_V223/InternalAuthenticate_V223Response")]
        AuthenticationResult InternalAuthenticate_V223(string satellite, string login, string password, string appName, string context);

        [OperationContract(Action = "http://tempuri.org/IUSAM_V250/RegisterSessionV250", ReplyAction = "http://tempuri.org/IUSAM_V250/RegisterSessionV250Response")]
        RegisterSessionInformation RegisterSessionV250(string satellite, string login, string domain, string tenantUID, ClientInformation clientInfo);

    }
}

/*
 * Push settings with the change events of ISettingsBase; the nullable members can stay unset,
 * which is not the same as false or zero.
 */
namespace CYVIVEX.Library.Interfaces
{
    public interface IPushClientSettings : ISettingsBase
    {
        bool? ActivatePush { get; set; }
        bool? ShowPushMessage { get; set; }
        int? PushPollingIntervalSeconds { get; set; }
        int? PushPort { get; set; }
        string PushProtocol { get; set; }
        string PushServer { get; set; }
        string PushService { get; set; }
    }
}

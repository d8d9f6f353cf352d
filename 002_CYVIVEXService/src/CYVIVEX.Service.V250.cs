/*
 * Extends registration with an explicit domain and a tenant given as a GUID string. The tenant is
 * loaded through the environment's data factory before both are handed to the inherited
 * InternalRegisterSession.
 */
namespace CYVIVEX.Service
{
  using System;
  using System.Runtime.Serialization.Json;

  using System.ServiceModel;
  using System.ServiceModel.Activation;
  using System.ServiceModel.Web;
  using CYVIVEX.Kernel;
  using CYVIVEX.Data;

  using CYVIVEX.Service.DTO.V220;  
  using CYVIVEX.Service.Tool;


  public class USAM_V250 : USAM_V223, IUSAM_V250
  {
    private const int VERSION = 250;

    public USAM_V250() : base ()
    {    
    }

    public override int GetVersion()
    {
      return VERSION;
    }





    private Tenant LoadTenant(string id)
    {
      Guid tenantID;
      // Null for an ID that is not a GUID, when the tenant meta class is missing, or when the
      // loaded object is not a Tenant.
      if(Guid.TryParse(id, out tenantID))
      {
        var tenantMetaClass = Tenant.SystemMetaClass(Environment);
        if(tenantMetaClass != null)
        {
          var tenant = Environment.CYVIVEXDataFactory().GetBaseObject(tenantMetaClass, tenantID);
          if((tenant != null) && (tenant is Tenant))
          {
            return (Tenant)tenant;
          }
        }
      }

      return null;
    }

    public RegisterSessionInformation RegisterSessionV250(string satellite, string login, string domain, string tenantUID, ClientInformation clientInfo)
    {
      Tenant tenant = null;
      if(string.IsNullOrEmpty(tenantUID) == false)
      {
        // An ID that fails to load leaves tenant null, so registration proceeds without a tenant
        // rather than failing.
        tenant = LoadTenant(tenantUID);
      }

      return InternalRegisterSession(satellite, login, domain, tenant, clientInfo);
    }


  }
}

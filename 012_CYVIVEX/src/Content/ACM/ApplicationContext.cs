/*
 * Represents an application in the content model and gives access to the contexts and satellite
 * devices related to it, plus the settings for recycling its application pool. Contexts are read
 * once from the application-contexts relation into a cache that the relation add and remove
 * handlers keep current. Name and UID lookups and the Infrastructure overloads all go through
 * Contexts(). Recycling reads two string properties and sends a request to the content service
 * only when both are set.
 */
using System;
using System.Reflection;
using CYVIVEX.Content;
using CYVIVEX.Kernel;
using CYVIVEX.Service;

namespace CYVIVEX.Content.ACM
{ 
	public class ApplicationContext : ContentClass
	{
		public const string RECYCLE_APP_POOL_METHOD_NAME = "ReycleApplication";

		/// <summary>
		/// Null until the first call to Contexts(). The relation handlers add to it or reset it to
		/// null, which forces a reload on the next call.
		/// </summary>
		private CYVIVEXClassList<Context> m_cachedContexts;

		public static MetaClass SystemMetaClass(CYVIVEXEnvironment environment)
		{
			if (environment != null)
			{
				return environment.GetSystemMetaClass(SystemObjects.APPLICATION);
			}
			return null;
		}

		/// <summary>
		/// Returns a new list holding the cached contexts, so callers can change the result without
		/// touching the cache. The lock keeps the lazy load and the copy from interleaving across
		/// threads.
		/// </summary>
		public virtual CYVIVEXClassList<Context> Contexts()
		{
			CYVIVEXClassList<Context> retVal = new CYVIVEXClassList<Context>();
			lock (this)
			{
				if (m_cachedContexts == null)
				{
					m_cachedContexts = new CYVIVEXClassList<Context>();
					m_cachedContexts.AddRange(RelatesTo(SystemObjects.RELATION_APPLICATION_CONTEXTS).ConvertToContexts());
				}
				retVal.AddRange(m_cachedContexts);
			}
			return retVal;
		}

		/// <summary>
		/// The match is exact and case-sensitive through string.Equals, and the first match wins. A
		/// null or empty name returns null without loading the cache.
		/// </summary>
		public virtual Context Context(string contextName)
		{
			if (!String.IsNullOrEmpty(contextName))
			{
				foreach (Context context in Contexts())
				{
					if (context.Name.Equals(contextName))
					{
						return context;
					}
				}
			}
			return null;
		}

		public virtual Context Context(Guid contextID)
		{
			foreach (Context context in Contexts())
			{
				if (context.UID.Equals(contextID))
				{
					return context;
				}
			}
			return null;
		}

		public virtual CYVIVEXClassList<ContentClass> Infrastructure(SatelliteDevice devices, Context context)
		{
			return Infrastructure(context);
		}

		public virtual CYVIVEXClassList<ContentClass> Infrastructure(SatelliteDevice devices, string contextName)
		{
			return Infrastructure(Context(contextName));
		}

		/// <summary>
		/// Returns the infrastructure only when the context's UID is found among this application's
		/// contexts. A context from another application therefore yields an empty list. A null
		/// context raises assertion 13000 and also yields an empty list.
		/// </summary>
		public virtual CYVIVEXClassList<ContentClass> Infrastructure(Context context)
		{
			if (context == null)
			{
				CYVIVEXKernel.ThrowAssertion(MethodBase.GetCurrentMethod(), 13000, this);
				return new CYVIVEXClassList<ContentClass>();
			}
			return (Context(context.UID) != null) ? context.Infrastructure(null) : new CYVIVEXClassList<ContentClass>();
		}

		public virtual CYVIVEXClassList<ContentClass> Infrastructure(string contextName)
		{
			Context context = Context(contextName);
			if (context != null)
			{
				return context.Infrastructure(null);
			}
			return new CYVIVEXClassList<ContentClass>();
		}

		public virtual CYVIVEXClassList<SatelliteDevice> Satellites()
		{
			return RelatesTo(SystemObjects.RELATION_SATELLITE).ConvertToSatelliteDevices();
		}

		/// <summary>
		/// New contexts are added to the cache only if it has already been loaded. While the cache
		/// is null, the next load reads the relation anyway. AddUnique prevents a context from
		/// being listed twice.
		/// </summary>
		protected override void OnRelationAdded(Relationship relation, RelationalObject newChild)
		{
			if ((m_cachedContexts != null) && (newChild != null) && (newChild is Context) && (relation != null))
			{
				Relationship relationship = Environment.GetSystemRelation(SystemObjects.RELATION_APPLICATION_CONTEXTS);
				if ((relationship != null) && relationship.Equals(relation))
				{
					m_cachedContexts.AddUnique((Context)newChild);
				}
			}
			base.OnRelationAdded(relation, newChild);
		}

		/// <summary>
		/// Removal resets the whole cache instead of removing a single entry, so Contexts()
		/// rebuilds it from the relation on its next call.
		/// </summary>
		protected override void OnRelationRemoved(Relationship relation, RelationalObject newChild)
		{
			if ((relation != null) && (newChild != null))
			{
				Relationship relationship = Environment.GetSystemRelation(SystemObjects.RELATION_APPLICATION_CONTEXTS);
				if ((relationship != null) && relationship.Equals(relation))
				{
					m_cachedContexts = null;
				}
			}
			base.OnRelationRemoved(relation, newChild);
		}

		internal virtual void Preload()
		{
			foreach (Context context in Contexts())
			{
				context.Preload();
			}
		}

		/// <summary>
		/// The getter returns null when the property is absent, and the setter then does nothing.
		/// </summary>
		public virtual String APPLICATION_POOL_NAME
		{
			get
			{
				BaseProperty prty = null;
				if (TryGetProperty("APPLICATION_POOL_NAME", typeof(String), out prty))
					return ((Property<string>)prty).Value;
				else
					return null;
			}
			set
			{
				BaseProperty prty = null;
				if (TryGetProperty("APPLICATION_POOL_NAME", typeof(String), out prty))
					((Property<string>)prty).Value = value;
			}
		}

		public virtual String CONTENT_SERVICE_URL
		{
			get
			{
				BaseProperty prty = null;
				if (TryGetProperty("CONTENT_SERVICE_URL", typeof(String), out prty))
					return ((Property<string>)prty).Value;
				else
					return null;
			}
			set
			{
				BaseProperty prty = null;
				if (TryGetProperty("CONTENT_SERVICE_URL", typeof(String), out prty))
					((Property<string>)prty).Value = value;
			}
		}

		/// <summary>
		/// Both properties must be non-empty. For example, a pool name set with no service URL
		/// gives false.
		/// </summary>
		public virtual bool RecycleApplicationPoolEnabled()
		{
			return !String.IsNullOrEmpty(APPLICATION_POOL_NAME) && !String.IsNullOrEmpty(CONTENT_SERVICE_URL);
		}

		public virtual bool RecycleApplicationPool()
		{
			// The token is requested even when recycling is disabled. In that case the method
			// returns false without sending anything.
			String token = AuthenticationManager.Instance().GetTemporaryToken();
			bool retVal = false;
			if (RecycleApplicationPoolEnabled())
			{
				retVal = ExecuteRecycleApplicationPool(token, APPLICATION_POOL_NAME, CONTENT_SERVICE_URL);
			}
			return retVal;
		}


		internal virtual bool ExecuteRecycleApplicationPool(string token, string applicationPoolName, string contentSeriveUrl)
		{
			CyvivexWebRequest client = new CyvivexWebRequest(contentSeriveUrl);
			// The service receives the method name with two positional parameters: the pool name
			// first, then the token.
			CyvivexWebRequest.ServiceMethodParameter sp = new CyvivexWebRequest.ServiceMethodParameter()
			{
				Name = RECYCLE_APP_POOL_METHOD_NAME,
				Parameters = new string[] { applicationPoolName, token }
			};
			string response;
			string ex;
			// The result comes from client.Get, and any error text returned in ex is passed on to
			// the log under code 6200.
			bool retVal = client.Get(sp, out response, out ex);
			CYVIVEXKernel.LogError(6200, this, MethodInfo.GetCurrentMethod(), ex);
			return retVal;
		}
	}
}

/*
 * Caches which logins belong to which user groups, and uses the cache to reduce an object's group
 * rights to one effective right for a login. The constructor gathers group, login and relation
 * metaclasses: the built-in ones, the one with RIGHTS_RELATION_MC_UID, and each relationship data
 * metaclass linking a user-group type on the left to a login type on the right. A load reads all
 * their instances and swaps new dictionaries in under m_initLock. The first load runs on the
 * caller's thread; later reloads are flagged for a worker thread that polls every second until
 * Terminate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using CYVIVEX.Service.DTO.V240;

namespace CYVIVEX.Kernel
{
	public class GroupRightsEvaluator
	{
		private Dictionary<Guid, UserGroup> m_groups;
		/// <summary>
		/// Group UID mapped to the logins joined to that group by non-deleted relation data.
		/// </summary>
		private Dictionary<Guid, List<Login>> m_logins;

		private CYVIVEXClassList<MetaClass> m_loginMetaClasses;
		private CYVIVEXClassList<MetaClass> m_userGroupMetaClasses;
		private CYVIVEXClassList<MetaClass> m_relationMetaClasses;

		public static Guid RIGHTS_RELATION_MC_UID = Guid.Parse("b40ae5b0-037b-4ccb-8983-cefe0696724e");

		/// <summary>
		/// Keeps the worker loop running; m_executeInit is the reload request the loop polls for.
		/// </summary>
		private bool m_runThread = false;
		private Thread m_workerThread = null;

		private const int SLEEP = 1000;
		private const int TIMEOUT = 10000;
		private bool m_executeInit = false;

		/// <summary>
		/// Null until the first load finishes, which is why Initialized tests it.
		/// </summary>
		private Nullable<DateTime> m_lastUpdateTimeStamp { get; set; }
		/// <summary>
		/// Interval in seconds; a negative value means time never triggers a reload, only a forced
		/// call does.
		/// </summary>
		private int m_updateIntervall { get; set; }

		private object m_initLock = new object();
		private object m_threadStateLock = new object();

		public GroupRightsEvaluator(CYVIVEXEnvironment environment, int updateIntervall = -1)
		{
			if (environment == null)
			{
				throw new ArgumentNullException("Environment must not be null!");
			}
			Environment = environment;
			m_updateIntervall = updateIntervall;
			m_lastUpdateTimeStamp = null;
			ScanForAllRelatedMetaClasses();
		}

		protected CYVIVEXEnvironment Environment
		{
			get; set;
		}

		/// <summary>
		/// For example, with an interval of 60 and the last load 90 seconds ago, this returns true.
		/// </summary>
		private bool TimeElapsed()
		{
			if (m_lastUpdateTimeStamp == null)
			{
				return true;
			}
			else if (m_updateIntervall >= 0)
			{
				var ts = DateTime.Now - m_lastUpdateTimeStamp.Value;
				return ts.TotalSeconds > m_updateIntervall;
			}
			return false;
		}

		public void SetUpdateIntervall(int value)
		{
			m_updateIntervall = value;
		}

		protected virtual bool Initialized
		{
			get
			{
				return m_lastUpdateTimeStamp != null;
			}
		}

		protected virtual void ScanForAllRelatedMetaClasses()
		{
			m_userGroupMetaClasses = new CYVIVEXClassList<MetaClass>();
			m_loginMetaClasses = new CYVIVEXClassList<MetaClass>();
			m_relationMetaClasses = new CYVIVEXClassList<MetaClass>();

			var relMetaClass = Relationship.SystemMetaClass(Environment);

			// Without the relationship metaclass, all three lists stay empty, so loads produce
			// empty caches and any non-null rights list evaluates to NoRight.
			if (relMetaClass == null)
			{
				return;
			}

			m_userGroupMetaClasses.Add(UserGroup.SystemMetaClass(Environment));
			m_loginMetaClasses.Add(Login.SystemMetaClass(Environment));

			var ruleMetaClass = Environment.CYVIVEXDataFactory().MetaClass(RIGHTS_RELATION_MC_UID);
			if (ruleMetaClass != null)
			{
				m_relationMetaClasses.Add(ruleMetaClass);
			}

			// Only relationships with a user-group type on the left and a login type on the right
			// contribute; AddUnique keeps each metaclass once.
			foreach (var rel in relMetaClass.AllInstances().OfType<Relationship>())
			{
				MetaClass usrLgnMetaClass = null;
				MetaClass usrGrpMetaClass = null;

				if (rel.TargetTypeLeft != null)
				{
					if (rel.TargetTypeLeft.InheritedClassType == MetaClassTypes.UserGruop)
					{
						usrGrpMetaClass = rel.TargetTypeLeft;
					}
				}
				if (rel.TargetTypeRight != null)
				{
					if (rel.TargetTypeRight.InheritedClassType == MetaClassTypes.Login)
					{
						usrLgnMetaClass = rel.TargetTypeRight;
					}
				}
				if (usrGrpMetaClass != null && usrLgnMetaClass != null)
				{
					m_userGroupMetaClasses.AddUnique(usrGrpMetaClass);
					m_loginMetaClasses.AddUnique(usrLgnMetaClass);
					m_relationMetaClasses.AddUnique(rel.DataMetaClass);
				}
			}
		}

		private void EvaluateGroupsAndLoginsAsync()
		{
			if (!m_runThread)
			{
				this.StartWorkerThread();
			}
			// The flag is set after the thread starts; the worker picks it up within about one
			// SLEEP period.
			m_executeInit = true;
		}

		protected virtual void EvaluateGroupsAndLogins()
		{
			// Built in local dictionaries so readers keep using the previous complete cache until
			// SetGroupAndLoginData swaps them in.
			Dictionary<Guid, UserGroup> groups = new Dictionary<Guid, UserGroup>();
			Dictionary<Guid, List<Login>> logins = new Dictionary<Guid, List<Login>>();

			//Read groups
			foreach (var m in m_userGroupMetaClasses)
			{
				foreach (var i in m.AllInstances("*").OfType<UserGroup>())
				{
					// When the same UID appears under several metaclasses, the first instance read
					// is kept.
					if (!groups.ContainsKey(i.UID))
					{
						groups.Add(i.UID, i);
					}
				}
			}

			//Read all logins in all metaclasses
			Dictionary<Guid, Login> usrLgnDict = new Dictionary<Guid, Login>();
			foreach (var m in m_loginMetaClasses)
			{
				foreach (var l in m.AllInstances("*").OfType<Login>())
				{
					if (!usrLgnDict.ContainsKey(l.UID))
					{
						usrLgnDict.Add(l.UID, l);
					}
				}
			}

			//Read all relations
			var relations = new CYVIVEXClassList<RelationData>();
			foreach (var m in m_relationMetaClasses)
			{
				relations.AddRangeUnique(m.AllInstances("*").OfType<RelationData>());
			}

			foreach (var rel in relations)
			{
				if (!rel.IsDeleted)
				{
					if (rel.Owner != null && rel.Child != null)
					{
						Guid ownerUID = rel.Owner.UID;
						Guid childUID = rel.Child.UID;
						UserGroup ug = null;
						Login l = null;
						// A relation counts only if its owner is a known group and its child a
						// known login; two relations for the same pair add that login twice.
						if (groups.TryGetValue(ownerUID, out ug) && usrLgnDict.TryGetValue(childUID, out l))
						{
							List<Login> l2 = null;
							if (!logins.TryGetValue(ownerUID, out l2))
							{
								l2 = new List<Login>();
								logins.Add(ownerUID, l2);
							}
							l2.Add(l);
						}
					}
				}
			}


			SetGroupAndLoginData(groups, logins);

		}

		protected void SetGroupAndLoginData(Dictionary<Guid, UserGroup> groups, Dictionary<Guid, List<Login>> logins)
		{
			lock (m_initLock)
			{
				m_groups = groups;
				m_logins = logins;
				// The timestamp is set under the same lock as the dictionaries, so Initialized
				// never turns true before data exists.
				m_lastUpdateTimeStamp = DateTime.Now;
			}
		}

		/// <summary>
		/// The first call loads synchronously so callers have data. Later reloads run in the
		/// background while the old cache keeps answering.
		/// </summary>
		public void ReloadIfNecessary(bool force)
		{
			if (!Initialized)
			{
				this.EvaluateGroupsAndLogins();
			}
			else if (force || TimeElapsed())
			{
				this.EvaluateGroupsAndLoginsAsync();
			}
		}

		public void Refresh()
		{
			ReloadIfNecessary(false);
		}

		private UserRights Convert(int right)
		{
			// Integers that are not UserRights members map to NoRight.
			if (System.Enum.IsDefined(typeof(UserRights), right))
			{
				return (UserRights)right;
			}
			return UserRights.NoRight;
		}

		private Dictionary<Guid, List<Login>> GetCachedLogins()
		{
			// The dictionary is copied under the lock so a concurrent swap cannot disturb
			// iteration; the login lists themselves are not copied.
			Dictionary<Guid, List<Login>> ret = new Dictionary<Guid, List<Login>>();
			lock (m_initLock)
			{
				foreach (var kvp in m_logins)
				{
					ret.Add(kvp.Key, kvp.Value);
				}
			}
			return ret;
		}

		/// <summary>
		/// Only groups containing the login count. Any RestrictiveNoRight returns NoRight at once.
		/// Otherwise RestrictiveRead caps the result at Read even alongside Write, Write beats
		/// Read, and no matching group gives NoRight. For example, Write plus RestrictiveRead
		/// yields Read.
		/// </summary>
		private UserRights EvaluateHighestRight(GroupRight[] groupRights, Login login)
		{
			if (groupRights != null && login != null)
			{
				bool restrictiveRead = false;
				bool read = false;
				bool write = false;

				var cache = this.GetCachedLogins();

				foreach (var gr in groupRights)
				{
					List<Login> logins = null;
					if (cache.TryGetValue(gr.GroupID, out logins))
					{
						if (logins.Contains(login))
						{
							UserRights tmpRight = this.Convert(gr.Right);
							if (tmpRight == UserRights.RestrictiveNoRight)
							{
								return UserRights.NoRight;
							}
							else
							{
								restrictiveRead |= tmpRight == UserRights.RestrictiveRead;
								read |= tmpRight == UserRights.Read;
								write |= tmpRight == UserRights.Write;
							}
						}
					}
				}

				if (restrictiveRead)
				{
					return UserRights.Read;
				}
				else if (write)
				{
					return UserRights.Write;
				}
				else if (read)
				{
					return UserRights.Read;
				}
			}
			return UserRights.NoRight;
		}

		public virtual UserRights EvaluateRight(IRightsRestrictable cyvivexObject, Login login)
		{
			if (cyvivexObject == null)
			{
				throw new ArgumentNullException("");
			}
			return EvaluateRight(cyvivexObject.InternalGroupRights, login);
		}

		internal virtual UserRights EvaluateRight(GroupRight[] rights, Login login)
		{
			// The lock stops two first callers from both loading. Monitor locks are reentrant, so
			// the nested lock in SetGroupAndLoginData does not deadlock.
			lock (m_initLock)
			{
				if (!Initialized)
				{
					this.EvaluateGroupsAndLogins();
				}
			}

			if (rights == null)
			{
				// A null rights list means the object is unrestricted.
				return UserRights.Write;
			}
			if (login != null)
			{
				return this.EvaluateHighestRight(rights, login);
			}
			else
			{
				return UserRights.NoRight;
			}
		}

		private void StartWorkerThread()
		{
			lock (m_threadStateLock)
			{
				m_runThread = true;
				if (m_workerThread == null)
				{
					m_workerThread = new Thread(DoWork);
				}
				if (!m_workerThread.IsAlive)
				{
					m_workerThread.Start();
				}
			}
		}

		private void DoWork()
		{
			// m_executeInit is cleared before loading, so a request raised during a load is served
			// on the next pass.
			while (m_runThread)
			{
				if (m_executeInit)
				{
					m_executeInit = false;
					this.EvaluateGroupsAndLogins();
				}
				Thread.Sleep(SLEEP);
			}
		}

		public virtual void Terminate()
		{
			// Clearing the flag first lets the loop exit after its current sleep or load; Join
			// then waits at most TIMEOUT milliseconds.
			m_runThread = false;
			lock (m_threadStateLock)
			{
				if (m_workerThread != null && m_workerThread.IsAlive)
				{
					m_workerThread.Join(TIMEOUT);
					m_workerThread = null;
				}
			}
		}

	}
}

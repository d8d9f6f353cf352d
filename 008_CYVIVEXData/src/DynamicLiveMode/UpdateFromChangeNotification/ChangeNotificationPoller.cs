/*
 * Polls the database for change notifications of the current session and hands each distinct one
 * to a second worker, which reloads the affected objects from the database. The poller works as a
 * self-renewing queue: every PerformTask enqueues the next polling parameters, carrying forward
 * the NNR of the batch's last notification, or the same task again when nothing arrived. Until the
 * first notification only a timestamp exists, so the first queries select by time and later ones
 * by NNR. Both workers start only when memory synchronizing is enabled in system settings.
 */
using System;
using System.Linq;
using System.Threading;
using CYVIVEX.Data.DynamicLiveMode.DAO.DTO;
using CYVIVEX.Kernel;
using CYVIVEX.Utility;

namespace CYVIVEX.Data.DynamicLiveMode.UpdateFromChangeNotification
{
	public class ChangeNotificationPollingParameters
	{
		/// <summary>
		/// Sequence number of the last notification in the latest batch; null until the first batch
		/// arrives.
		/// </summary>
		public long? LastNNR { get; set; }

		/// <summary>
		/// Lower bound used only while LastNNR is null.
		/// </summary>
		public DateTime LastCheck { get; set; }
	}

	public class ChangeNotificationPoller : TaskWorker<ChangeNotificationPollingParameters>
	{
		UpdateWorker updateWorker;
		CYVIVEXEnvironment environment;

		public ChangeNotificationPoller(CYVIVEXEnvironment environment)
		{
			this.environment = environment;
			updateWorker = new UpdateWorker(environment);
		}

		public void Initialize()
		{
			// Nothing is queued or started unless the setting exists and equals "1"; otherwise
			// both workers stay idle.
			if (environment.TryGetSystemSetting(SystemSettings.MEMORY_SYNCHRONIZING_ENABLED, out string syncString) && syncString == "1")
			{
				SleepAfterAudit = true;
				SleepDurationMillis = 2000;
				updateWorker.SleepAfterAudit = false;
				updateWorker.SleepDurationMillis = 200;

				// Seeds the polling chain with the start time; PerformTask keeps the chain going
				// by queueing its own successor.
				AddTask(new ChangeNotificationPollingParameters { LastCheck = DateTime.UtcNow });

				Start();
				updateWorker.Start();
			}
		}

		public void Deinitialize()
		{
			// Both workers are stopped before their queues are cleared.
			updateWorker.Stop(true);
			Stop(true);

			Clear();
			updateWorker.Clear();
		}

		protected override void PerformTask(ChangeNotificationPollingParameters task)
		{
			System.Collections.Generic.List<ChangeNotification> notifications = null;
			CYVIVEXSession cs = environment?.CurrentSession();
			if (cs != null)
			{
				Guid connectionGuid = Guid.NewGuid();
				var sqlConnection = environment.DataFactory.DataProvider.GetConnection(connectionGuid);

				try
				{
					// After the first batch, selection continues from the last NNR; before that it
					// uses the start time.
					if (task.LastNNR.HasValue)
					{
						notifications = DynamicLiveModeProvider.GetInstance(environment)?.ChangeNotificationDAO?.SelectNewer(cs.UID, task.LastNNR.Value, sqlConnection);
					}
					else
					{
						notifications = DynamicLiveModeProvider.GetInstance(environment)?.ChangeNotificationDAO?.SelectSince(cs.UID, task.LastCheck, sqlConnection);
					}
				}
				catch (Exception ex)
				{
					// A failed query is logged and leaves notifications null, so the same task is
					// queued again below and retried.
					CYVIVEXKernel.LogException(6002, this, ex);
				}
				finally
				{
					environment?.DataFactory?.DataProvider?.ReleaseConnection(connectionGuid);
				}
			}
			else
			{
				// No session available yet
				Thread.Sleep(500);
			}

			if (notifications != null && notifications.Count > 0)
			{
				// Distinct with ChangeNotificationDuplicateDetector drops notifications it treats
				// as equal before they are queued.
				foreach (var audit in notifications.Distinct(ChangeNotificationDuplicateDetector.Instance))
				{
					updateWorker.AddTask(audit);
				}

				// The next poll continues from the NNR of the batch's last element. For example, a
				// batch ending with NNR 42 gives LastNNR = 42 for the following query.
				var lastNotification = notifications.Last();
				AddTask(new ChangeNotificationPollingParameters { LastNNR = lastNotification.NNR });

			}
			else
			{
				// Queues the unchanged task again, so a poll with no result, no session or a
				// failed query repeats with the same bound.
				AddTask(task);
			}

		}
	}

	public class UpdateWorker : TaskWorker<ChangeNotification>
	{
		CYVIVEXEnvironment environment;

		public UpdateWorker(CYVIVEXEnvironment environment)
		{
			this.environment = environment;
		}

		/// <summary>
		/// Looks up the changed object in the pool. Only relation data and meta classes are loaded
		/// from the database when not pooled, so changes to other unpooled objects are ignored.
		/// </summary>
		protected override void PerformTask(ChangeNotification audit)
		{
			MetaClass mc = environment.CYVIVEXDataFactory().MetaClass(audit.META_ID);
			MetaClass mmc = environment.GetSystemMetaClass(SystemObjects.MetaClass);
			MetaClass rmmc = environment.GetSystemMetaClass(SystemObjects.MetaProperty);

			BaseClass instance = environment.CYVIVEXDataFactory().GetObjectFromPool(mc, audit.ID, out _);
			if ((mc.IsRelationData || mc.IsAssignableTo(mmc)) && instance == null)
			{
				instance = environment.CYVIVEXDataFactory().GetBaseObject(mc, audit.ID);
			}

			if (instance != null)
			{
				if (mc.IsAssignableTo(mmc))
				{
					ReloadMetaClass(mmc, (MetaClass)instance);
				}
				else
				{
					ReloadInstance(mc, instance);

					// After reloading relation data, its owner is marked updated. After reloading
					// a meta property, every meta class using it is reloaded too.
					if (mc.IsRelationData)
					{
						RelationData relationData = (RelationData)instance;
						BaseClass owner = relationData?.Owner;
						owner?.Updated();
					}
					else if (mc.IsAssignableTo(rmmc))
					{
						foreach (MetaClass propertyMC in ((MetaProperty)instance).UsedByMetaClasses())
						{
							ReloadMetaClass(mmc, propertyMC);
						}
					}
				}
			}
		}

		protected void ReloadInstance(MetaClass metaClass, BaseClass instance)
		{
			instance.FireBeforeUpdateByChangeNotification();
			environment.CYVIVEXDataFactory().LoadBaseObjectFromDB(metaClass, instance.UID);
			instance.FireAfterUpdateByChangeNotification();
		}

		/// <summary>
		/// Unlike ReloadInstance, this also clears pooled instances of the reloaded class so they
		/// are fetched again, and it calls Updated before the after-event.
		/// </summary>
		protected void ReloadMetaClass(MetaClass mmc, MetaClass instance)
		{
			instance.FireBeforeUpdateByChangeNotification();
			environment.CYVIVEXDataFactory().LoadBaseObjectFromDB(mmc, instance.UID);
			environment.CYVIVEXDataFactory().ClearInstancesFromPool(instance.UID);
			instance.Updated();
			instance.FireAfterUpdateByChangeNotification();
		}
	}
}

/*
 * Decides whether content or a property may be edited, and republishes lock changes from the data
 * provider, MRO manager and unlock manager as one LockStateUpdated event. Content is locked when
 * any of five sources says so: provider initialization, MRO status, the unlock manager, a
 * read-only user right, or a non-editable template. Collaborators are looked up from the kernel on
 * each access. Initialize must be called to start forwarding events and Deinitialize to stop. The
 * extension methods route IsLocked calls through the kernel's registered manager and report
 * unlocked when none is registered.
 */
using System;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Interfaces;
using CYVIVEX.Kernel.Classification;


namespace CYVIVEX.Utility
{
    public class LockStateManager : ILockStateManager
    {
        /// <summary>
        /// Sentinel UID sent with LockStateUpdated when a change affects every object rather than
        /// one.
        /// </summary>
        public static readonly Guid AllObjectsUid = new Guid("AAAAAAAA-AAAA-AAAA-AAAA-AAAAAAAAAAAA");

        public event LockEventHandler LockStateUpdated;

        public LockStateManager(string sessionId)
        {
            SessionId = sessionId;
        }

        protected string SessionId { get; private set; }

        public bool IsLocked(IWinXContent content)
        {
            // Short-circuits in this order, so later checks, including the template lookups, run
            // only while earlier ones report unlocked.
            return IsDataProviderLocked(content) ||
                IsMROManagerLocked(content) || 
                IsUnlockManagerLocked(content) ||
                IsUserRightLocked(content) || 
                IsTemplatableDataLocked(content);
        }

        public bool IsLocked(IProperty property)
        {
            return IsReadOnly(property) || IsUserRightLocked(property as IHasRightDefinition);
        }

        private bool IsReadOnly(IProperty property)
        {
            if(property == null)
            {
                return false;
            }

            // A missing meta property yields null, which is not equal to Undefined, so the
            // property is treated as writable.
            return property.MetaProperty?.Lockstatus == LockStatus.Undefined;
        }

        private bool IsUserRightLocked(IProperty property)
        {
            return IsUserRightLocked(property as IHasRightDefinition);
        }

        private bool IsUserRightLocked(IHasRightDefinition hasRightDefinition)
        {
            // No right assigned means not locked; Invalid and read-only R lock, and any other
            // right leaves it open.
            if(hasRightDefinition != null)
            {
                if(!hasRightDefinition.Right.HasValue)
                {
                    return false;
                }
                else if(hasRightDefinition.Right.Value == UserRights.Invalid)
                {
                    return true;
                }
                else  
                {
                    return hasRightDefinition.Right.Value == UserRights.R;
                }
            }

            return false;
        }

        private bool IsDataProviderLocked(IWinXContent content)
        {
            // Ignores the content: while the provider is initializing every object is locked.
            return DataProvider != null ? DataProvider.Initializing : false;
        }

        private bool IsMROManagerLocked(IWinXContent content)
        {
            var mroStatus = MROManager?.GetMROStatus(content);
            return mroStatus != null ? mroStatus.IsLocked : false;
        }

        private bool IsUnlockManagerLocked(IWinXContent content)
        {
            return UnlockManager != null ? UnlockManager.IsLocked(content) : false;
        }    

        private bool IsUserRightLocked(IWinXContent content)
        {
            return IsUserRightLocked(content as IHasRightDefinition);
        }

        private bool IsTemplatableDataLocked(IWinXContent content)
        {
            var isTemplate = TemplatableDataClassification?.GetIsTemplate(content);
            // Only template content can be locked here; null means there is no classification or
            // no template flag.
            if(isTemplate == null || !isTemplate.Value)
            {
                return false;
            }

            // Locked when the template is not editable; if the classification is gone by this
            // call, the result falls back to unlocked.
            return !TemplatableDataClassification?.IsEditable(content) ?? false;
        }

        /// <summary>
        /// Resolved from the kernel on every access rather than cached, so Initialize and
        /// Deinitialize attach and detach on whichever instances exist at that moment.
        /// </summary>
        private IDataProvider DataProvider 
        {
            get 
            {
                return Kernel.Kernel.GetDataProvider(SessionId);
            }
        }

        private IMROManager MROManager 
        {
            get 
            {
                return Kernel.Kernel.MROManager;
            }
        }

        private IUnlockManager UnlockManager 
        {
            get 
            {
                return Kernel.Kernel.UnlockManager;
            }
        }

        private ITemplatableDataClassification TemplatableDataClassification 
        {
            get 
            {
                return DataProvider?.GetClassificationManager()?.GetTemplatableDataClassification();
            }
        }

        public void Initialize()
        {
            if(DataProvider != null)
            {
                DataProvider.InitializationChanged += Provider_InitializationChanged;
            }

            if(MROManager != null)
            {
                MROManager.LockStateChanged += MROManager_LockStateChanged;
            }

            if(UnlockManager != null)
            {
                UnlockManager.LockStateChanged += UnlockManager_LockStateChanged;
            }
        }

        public void Deinitialize()
        {
            if(DataProvider != null)
            {
                DataProvider.InitializationChanged -= Provider_InitializationChanged;
            }

            if(MROManager != null)
            {
                MROManager.LockStateChanged -= MROManager_LockStateChanged;
            }

            if(UnlockManager != null)
            {
                UnlockManager.LockStateChanged -= UnlockManager_LockStateChanged;
            }
        }

        private void UnlockManager_LockStateChanged(object sender, Guid uid)
        {
            OnLockStateUpdated(uid);
        }

        private void MROManager_LockStateChanged(object sender, Guid uid)
        {
            OnLockStateUpdated(uid);
        }

        private void Provider_InitializationChanged(object sender, bool isInitializing)
        {
            // Initialization state locks all content at once, so the isInitializing flag is
            // dropped and the broadcast sentinel is sent.
            OnLockStateUpdated(AllObjectsUid);
        }

        private void OnLockStateUpdated(Guid uid)
        {
            LockStateUpdated?.Invoke(this, uid);
        }
    }

    public static class LockStateExtensions
    {
        private static ILockStateManager LockStateManager
        {
            get
            {
                return Kernel.Kernel.LockStateManager;
            }
        }

        public static bool IsLocked(this IWinXContent content)
        {
            return LockStateManager != null ? LockStateManager.IsLocked(content) : false;
        }

        public static bool IsLocked(this IProperty property)
        {
            return LockStateManager != null ? LockStateManager.IsLocked(property) : false;
        }
    }
}

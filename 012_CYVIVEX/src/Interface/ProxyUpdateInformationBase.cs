/*
 * Holds the result of updating one proxy: a success flag, an error code, per-value details and a
 * deletion flag. CyvivexInstance is read from the proxy's Target on each access and is null when
 * no proxy is set.
 */
using System.Collections.Generic;

namespace CYVIVEX.Interface
{
    public abstract class ProxyUpdateInformationBase
    {
        public virtual bool Successfull
        {
            get;
            set;
        }

        public virtual Proxy ProxyInstance
        {
            get;
            set;
        }

        public virtual CYVIVEX.Kernel.BaseClass CyvivexInstance
        {
            get
            {
                if (ProxyInstance != null)
                {
                    return ProxyInstance.Target;
                }

                return null;
            }
        }

        public virtual ProxyUpdateErrorCode ErrorCode
        {
            get;
            set;
        }

        public virtual IEnumerable<ProxySyncValueInformation> DetailValueInformation
        {
            get;
            set;
        }

        public virtual bool InterfaceDeleted
        {
            get;
            set;
        }
    }
}

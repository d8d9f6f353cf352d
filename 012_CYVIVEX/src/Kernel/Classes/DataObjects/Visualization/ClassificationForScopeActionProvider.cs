/*
 * Hands out the two scope classification actions, which are built once into a static list shared
 * by every instance of this provider.
 */
using System.Collections.Generic;
using CYVIVEX.Controls;

namespace CYVIVEX.Kernel.Classes.DataObjects.Visualization
{
    class ClassificationForScopeActionProvider : IUIActionProvider
    {
		static object systemUILock = new object();
		static List<IUIAction> m_actions = null;

        public List<IUIAction> GetActions()
        {
			// The lock guards the one-time creation. Each call then copies the cached actions into
			// a fresh list for the caller.
			lock (systemUILock)
			{
				if (m_actions == null)
				{
					m_actions = new List<IUIAction>();

                   m_actions.Add(new AddAndImplementClassificationForScope());
                   m_actions.Add(new ImplementClassificationForScope());
				}
			}

            List<IUIAction> actions = new List<IUIAction>();

            actions.AddRange(m_actions);

			return actions;
		}
    }
}

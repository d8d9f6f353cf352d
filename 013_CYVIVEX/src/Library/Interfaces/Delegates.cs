/*
 * Declares the callback signatures for events about infrastructure and root objects becoming
 * available, initialization state, outdated local meta definitions, the start of redlining, state
 * changes and user list updates.
 */
using System.Collections.Generic;
using CYVIVEX.Abstract.Content;
using CYVIVEX.Library.Classes;

namespace CYVIVEX.Library.Interfaces
{
    public delegate void InfrastructureAndRootObjectsAvailableHandler(object sender);

    public delegate void InitializationChangedHandler(object sender, bool isInitializing);

    public delegate void LocalMetaDefinitionsOutdatedHandler(object sender, IList<IMetaDefinition> newMetaDefinitions);

    public delegate void RedliningStartedHandler(object sender, DataProviderStartRedliningResult r);

    public delegate void StateChangedHandler();

    public delegate void UserListUpdatedHandler();
}

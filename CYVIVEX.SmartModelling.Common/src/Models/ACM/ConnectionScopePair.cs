namespace CYVIVEX.SmartModelling.Common.Models.ACM
{
    /// <summary>
    /// A scope of a context together with the scoped connection that leads to it. Two pairs are
    /// equal when both their connections and their scopes stand for the same models.
    /// </summary>
    public class ConnectionScopePair
    {
        public ConnectionScopePair(SMScopedConnection connection, ISMContextScope scope)
        {
            Connection = connection;
            Scope = scope;
        }

        public SMScopedConnection Connection { get; private set; }

        public ISMContextScope Scope { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as ConnectionScopePair;
            if (other == null) return false;
            bool sameConnection = Connection == null ? other.Connection == null : Connection.SoftEquals(other.Connection);
            bool sameScope = Scope == null ? other.Scope == null : Scope.SoftEquals(other.Scope);
            return sameConnection && sameScope;
        }

        public override int GetHashCode()
        {
            return (Connection?.UBIKID.GetHashCode() ?? 0) ^ ((Scope as SMObject)?.UBIKID.GetHashCode() ?? 0);
        }
    }
}

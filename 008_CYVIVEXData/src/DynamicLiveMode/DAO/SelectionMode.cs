/*
 * Two selection modes, READ and COUNT; READ is the default zero value.
 */
namespace CYVIVEX.Data.DynamicLiveMode.DAO {
    public enum SelectionMode {
        READ,
        COUNT
    }
}

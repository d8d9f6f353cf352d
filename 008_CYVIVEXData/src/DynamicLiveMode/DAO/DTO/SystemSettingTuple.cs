namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// One row of the system settings table: a SystemSettings key and its text value.
    /// </summary>
    public class SystemSettingTuple
    {
        public int Key { get; set; }

        public string Value { get; set; }
    }
}

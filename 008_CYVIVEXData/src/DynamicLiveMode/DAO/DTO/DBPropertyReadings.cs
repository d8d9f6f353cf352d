using System.Collections.Generic;
using System.Linq;

namespace CYVIVEX.Data.DynamicLiveMode.DAO.DTO
{
    /// <summary>
    /// The column values read for one instance, grouped by property name; a property has one
    /// reading per value index (-1 for the scalar value).
    /// </summary>
    public class DBPropertyReadings
    {
        private readonly Dictionary<string, List<DBPropertyInfo>> _readings = new Dictionary<string, List<DBPropertyInfo>>();

        /// <summary>
        /// The names of the properties read.
        /// </summary>
        public ICollection<string> Keys => _readings.Keys;

        /// <summary>
        /// Adds a reading; a second reading of the same name and index replaces the first.
        /// </summary>
        public void Add(DBPropertyInfo info)
        {
            List<DBPropertyInfo> infos;
            if (!_readings.TryGetValue(info.Name, out infos))
            {
                infos = new List<DBPropertyInfo>();
                _readings.Add(info.Name, infos);
            }
            infos.RemoveAll(i => i.Index == info.Index);
            infos.Add(info);
        }

        /// <summary>
        /// The reading of the property at the index; one that was not read comes back as a DB
        /// null reading.
        /// </summary>
        public DBPropertyInfo Get(string name, int index)
        {
            List<DBPropertyInfo> infos;
            if (_readings.TryGetValue(name, out infos))
            {
                foreach (DBPropertyInfo info in infos)
                {
                    if (info.Index == index)
                        return info;
                }
            }
            return new DBPropertyInfo(name) { Index = index, Value = null };
        }

        /// <summary>
        /// Every reading of the property, in ascending index order; empty when it was not read.
        /// </summary>
        public ICollection<DBPropertyInfo> GetAll(string name)
        {
            List<DBPropertyInfo> infos;
            if (_readings.TryGetValue(name, out infos))
            {
                return infos.OrderBy(i => i.Index).ToList();
            }
            return new List<DBPropertyInfo>();
        }
    }
}

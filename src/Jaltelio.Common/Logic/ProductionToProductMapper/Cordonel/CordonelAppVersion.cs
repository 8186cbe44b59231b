/*
 * Holds an app version string with its id and an updateable flag; the constructor sets all three,
 * and isUpdateable is true when omitted.
 */
using System;

namespace Logic.ProductionToProductMapper.Cordonel
{
    public class CordonelAppVersion
    {
        public int Id { get; set; }
        public string Version { get; set; }
        public bool IsUpdateable { get; set; }
        /// <summary>
        /// Versions count as updateable unless the caller passes false.
        /// </summary>
        public CordonelAppVersion(int id, string version, bool isUpdateable = true)
        {
            Id = id;
            Version = version;
            IsUpdateable = isUpdateable;
        }
    }
}

/*
 * Data contract reporting CPU load as an int percentage, and RAM and Windows partition space as
 * available/total pairs. The pairs are long, so values past the int range fit.
 */
using System.Runtime.Serialization;

namespace VisuNetServiceContracts.DataContracts
{
    [DataContract()]
    public class PerformanceDataContract
    {
        [DataMember()]
        public int CPUPercentage { get; set; }

        [DataMember()]
        public long RAMAvailable { get; set; }

        [DataMember()]
        public long RAMTotal { get; set; }

        [DataMember()]
        public long WindowsPartitionAvailable { get; set; }

        [DataMember()]
        public long WindowsPartitionTotal { get; set; }
    }
}

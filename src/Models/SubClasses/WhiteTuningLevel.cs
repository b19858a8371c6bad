namespace BradeMex.NET.Models.SubClasses
{
    /// <summary>
    /// Class for WhiteTuningLevel
    /// </summary>
    public class WhiteTuningLevel
    {
        /// <summary>
        /// u16 Kelvin (i.e. 2500)
        /// </summary>
        public ushort Kelvin { get; set; }
    }
}

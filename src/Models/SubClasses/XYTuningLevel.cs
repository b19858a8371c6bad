namespace BradeMex.NET.Models.SubClasses
{
    /// <summary>
    /// XYTuningLevel class
    /// </summary>
    public class XYTuningLevel
    {
        /// <summary>
        /// 0.00-1.00 float (i.e. 0.4201)
        /// </summary>
        public float X { get; set; }
        /// <summary>
        /// 0.00-1.00 float (i.e. 0.5201)
        /// </summary>
        public float Y { get; set; }
    }
}

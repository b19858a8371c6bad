/*
 * Converts between booleans and the 1/0 ushort values used for Crestron signals.
 */
namespace BradeMex.NET.Helpers
{
    public class CrestronConverter
    {
        public static bool FromCrestronBool(ushort state) {
            // Only exactly 1 counts as true, so 2 or any other nonzero value reads as false.
            return state == 1;
        }

        public static ushort ToCrestronBool(bool state) {
            return (ushort)(state ? 1 : 0);
        }

        public static ushort ToCrestronBool(bool? state) {
            // Null is treated the same as false.
            return (ushort)(state == true ? 1 : 0);
        }
    }
}

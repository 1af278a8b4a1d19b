using System;

namespace UtilitiesPartModeler.Common
{
    internal static class DoubleExtender
    {
        /// <summary>
        /// C# % keeps the sign of the dividend, so negative sums stay negative: 350 + 20 gives 10,
        /// while -30 + 0 gives -30, not 330.
        /// </summary>
        public static double addAngle(this double baseAngle, double addAngle)
        {
            return (baseAngle + addAngle) % 360.0;
        }
        /// <summary>
        /// transform is only Degrees VALUE-> Radiants.:  Integer Angle * PI / 180.
        /// </summary>
        /// <param name="angle"></param>
        public static double asRadiants(this double angle)
        {
            // The input is a double, not only an integer; for example, 90 becomes about 1.5708.
            return Math.PI * angle / 180;
        }

        /// <summary>
        /// transform is only Rad VALUE-> Degrees:  Integer Angle * 180 / PI  
        /// </summary>
        /// <param name="angle"></param>
        public static double asDegrees(this double angle)
        {
            // For example, Math.PI becomes 180 and 1 becomes about 57.2958.
            return 180.0 * angle / Math.PI;
        }
    }
}

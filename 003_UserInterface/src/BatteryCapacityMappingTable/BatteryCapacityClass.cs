/*
 * Converts a battery voltage reading into a whole-number percentage by lookup. Each method rounds
 * its input and walks an if/else chain from the top value down, returning the first matching
 * percentage. The two methods use separate scales, one stepping by 0.1 and one by 0.01. Both clamp
 * to 100 above their table and to 0 below it. The class holds no state, so calls can come in any
 * order.
 */
using System;
namespace BatteryCapacityMappingTable
{
    /// <summary>
    /// Static lookup holder. Neither method depends on the other, and both return float percentages
    /// from 0 to 100.
    /// </summary>
    public static class BatteryCapacityClass//電池容量對照表
    {
        //離線電池容量
        public static float OffLineBatteryCapacity(double BatteryCapacityParameter)
        {
            // Rounds to one decimal with Math.Round, whose default rounds exact midpoints to the
            // even digit, then compares the rounded value against each step. Example: 12.84 rounds
            // to 12.8 and returns 77, while 13.46 rounds to 13.5, hits the first test and returns
            // 100. Readings of 13.4 and 13.3 both map to 90, so the result can't tell those two
            // steps apart. Anything rounding to 10.0 or less returns 0. A value matching no
            // branch, such as NaN, falls to the final else and also returns 0.
            if (Math.Round(BatteryCapacityParameter, 1) >= 13.5) return 100F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 13.4) return 90F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 13.3) return 90F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 13.2) return 88F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 13.1) return 86F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 13.0) return 83F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.9) return 80F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.8) return 77F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.7) return 74F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.6) return 72F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.5) return 69F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.4) return 66F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.3) return 63F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.2) return 61F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12.1) return 58F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 12) return 55F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.9) return 52F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.8) return 49F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.7) return 47F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.6) return 44F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.5) return 41F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.4) return 38F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.3) return 36F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.2) return 33F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11.1) return 30F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 11) return 27F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.9)  return 24F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.8) return 22F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.7) return 19F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.6) return 16F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.5) return 13F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.4) return 11F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.3) return 8F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.2) return 5F;
            else if (Math.Round(BatteryCapacityParameter, 1) == 10.1) return 2F;
            else if (Math.Round(BatteryCapacityParameter, 1) <= 10) return 0F;
            else return 0F;
        }

        //在線電池容量
        public static float OnLineBatteryCapacity(double BatteryCapacityParameter)
        {
           // Same lookup on a finer scale: the input is rounded to two decimals and matched in
           // 0.01 steps from 2.22 down to 1.68. Example: 2.004 rounds to 2.00 and returns 55, the
           // same as 2.01. Several neighbouring steps share a value: 2.07 and 2.06 give 65, 2.05
           // and 2.04 give 62, and 2.03 and 2.02 give 58. The top step jumps from 90 at 2.21 to
           // 100 at 2.22 and above. At or below 1.67 the result is 0, as it is for any input
           // matching no branch.
           if (Math.Round(BatteryCapacityParameter, 2) >= 2.22) return 100F;
           else if (Math.Round(BatteryCapacityParameter, 2) == 2.21) return 90F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.20) return 88F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.19) return 87F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.18) return 85F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.17) return 83F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.16) return 82F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.15) return 80F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.14) return 78F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.13) return 77F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.12) return 75F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.11) return 73F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.10) return 72F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.09) return 70F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.08) return 68F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.07) return 65F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.06) return 65F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.05) return 62F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.04) return 62F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.03) return 58F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.02) return 58F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2.01) return 55F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 2) return 55F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.99)  return 53F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.98) return 52F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.97) return 50F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.96) return 48F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.95) return 47F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.94) return 45F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.93) return 43F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.92) return 42F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.91) return 40F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.90) return 38F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.89) return 37F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.88) return 35F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.87) return 33F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.86) return 32F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.85) return 30F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.84) return 28F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.83) return 27F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.82) return 25F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.81) return 23F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.80) return 22F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.79) return 20F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.78) return 18F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.77) return 17F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.76) return 15F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.75) return 13F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.74) return 12F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.73) return 10F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.72) return 8F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.71) return 7F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.70) return 5F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.69) return 3F;
            else if (Math.Round(BatteryCapacityParameter, 2) == 1.68) return 2F;
            else if (Math.Round(BatteryCapacityParameter, 2) <= 1.67) return 0F;
            else return 0F;
        }
    }
}

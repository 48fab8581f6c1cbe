/*
 * Cleans and reformats UPS reply strings for the rest of the monitor. The Q1 noise methods parse
 * fixed-width fields and only accept a new value after it has held for three readings in a row.
 * They keep the last accepted values and their counters in class fields, so each call depends on
 * the calls before it. The other methods rescale F and Q1 readings between decimal and integer
 * text, and turn Q5 byte replies into numbers or hex text. The rest act on AllSettingData entries
 * by fixed index, and ConvertUPSString's FData branch relies on iUpsType, which only its Q1Data
 * branch sets.
 */
using System;
using System.IO;
using System.Globalization;
using System.Timers;
using ConnectOBJ;
using Net;

namespace UPSConsoleApplication
{
    partial class MainThread
    {
        #region 噪音处理

        /// <summary>
        /// 处理UPS某种品牌Q1格式的噪音
        /// </summary>
        /// <param name="Q1data">UPS返回的Q1格式数据</param>
        /// <returns>处理后Q1格式数据</returns>
        private string Q1NoiseCheck(string Q1data)
        {
            string ResultData = "";

            // A zero first buffered value is taken to mean nothing has been accepted yet, so this
            // reply seeds the buffers directly and is returned without filtering. A real input
            // reading of 0 also takes this path on every call.
            if (Q1dataBuffer[0].ToString() == "0")
            {
                // Fixed-width layout after the leading character: fields at 1–5, 7–11 and 13–17, a
                // 3-character field at 19–21, then 4-character fields at 23–26, 28–31 and 33–36.
                // The input must therefore have at least 46 characters or Substring throws.
                Q1dataBuffer[0] = float.Parse(Q1data.Substring(1, 5), CultureInfo.InvariantCulture);
                Q1dataBuffer[1] = float.Parse(Q1data.Substring(7, 5), CultureInfo.InvariantCulture);
                Q1dataBuffer[2] = float.Parse(Q1data.Substring(13, 5), CultureInfo.InvariantCulture);
                Q1dataBuffer[3] = float.Parse(Q1data.Substring(19, 3), CultureInfo.InvariantCulture);
                Q1dataBuffer[4] = float.Parse(Q1data.Substring(23, 4), CultureInfo.InvariantCulture);
                Q1dataBuffer[5] = float.Parse(Q1data.Substring(28, 4), CultureInfo.InvariantCulture);
                Q1dataBuffer[6] = float.Parse(Q1data.Substring(33, 4), CultureInfo.InvariantCulture);

                // Eight single-character status flags follow at positions 38 to 45. They are
                // compared as strings, not parsed.
                Q1FlagBuffer[0] = Q1data.Substring(38, 1);
                Q1FlagBuffer[1] = Q1data.Substring(39, 1);
                Q1FlagBuffer[2] = Q1data.Substring(40, 1);
                Q1FlagBuffer[3] = Q1data.Substring(41, 1);
                Q1FlagBuffer[4] = Q1data.Substring(42, 1);
                Q1FlagBuffer[5] = Q1data.Substring(43, 1);
                Q1FlagBuffer[6] = Q1data.Substring(44, 1);
                Q1FlagBuffer[7] = Q1data.Substring(45, 1);

                // Keeps the sixth field four characters wide whatever its size: 13.6 gives "13.6"
                // and 2.27 gives "2.27".
                string temp = "";
                if (Q1dataBuffer[5] >= 10)
                    temp = Q1dataBuffer[5].ToString("00.0");
                else
                    temp = Q1dataBuffer[5].ToString("0.00");

                // Rebuilds the reply from the buffered values with fixed widths, e.g. "(230.0
                // 229.5 000.0 023 50.0 2.27 25.0 00001000" followed by a carriage return.
                ResultData = Q1dataBuffer[0].ToString("000.0") + " "
                            + Q1dataBuffer[1].ToString("000.0") + " "
                            + Q1dataBuffer[2].ToString("000.0") + " "
                            + Q1dataBuffer[3].ToString("000") + " "
                            + Q1dataBuffer[4].ToString("00.0") + " "
                            + temp + " "
                            + Q1dataBuffer[6].ToString("00.0") + " "
                            + Q1FlagBuffer[0]
                            + Q1FlagBuffer[1]
                            + Q1FlagBuffer[2]
                            + Q1FlagBuffer[3]
                            + Q1FlagBuffer[4]
                            + Q1FlagBuffer[5]
                            + Q1FlagBuffer[6]
                            + Q1FlagBuffer[7];

                return "(" + ResultData + "\r";
            }
            else
            {
                // Later replies are parsed into the Q1NewData and Q1NewFlag scratch fields first,
                // so the buffers still hold the last accepted values for the comparison below.
                Q1NewData[0] = float.Parse(Q1data.Substring(1, 5), CultureInfo.InvariantCulture);
                Q1NewData[1] = float.Parse(Q1data.Substring(7, 5), CultureInfo.InvariantCulture);
                Q1NewData[2] = float.Parse(Q1data.Substring(13, 5), CultureInfo.InvariantCulture);
                Q1NewData[3] = float.Parse(Q1data.Substring(19, 3), CultureInfo.InvariantCulture);
                Q1NewData[4] = float.Parse(Q1data.Substring(23, 4), CultureInfo.InvariantCulture);
                Q1NewData[5] = float.Parse(Q1data.Substring(28, 4), CultureInfo.InvariantCulture);
                Q1NewData[6] = float.Parse(Q1data.Substring(33, 4), CultureInfo.InvariantCulture);

                Q1NewFlag[0] = Q1data.Substring(38, 1);
                Q1NewFlag[1] = Q1data.Substring(39, 1);
                Q1NewFlag[2] = Q1data.Substring(40, 1);
                Q1NewFlag[3] = Q1data.Substring(41, 1);
                Q1NewFlag[4] = Q1data.Substring(42, 1);
                Q1NewFlag[5] = Q1data.Substring(43, 1);
                Q1NewFlag[6] = Q1data.Substring(44, 1);
                Q1NewFlag[7] = Q1data.Substring(45, 1);

                // A value that moved more than 5% from the accepted one is held back. With 230.0
                // buffered, a new 245.0 gives 15 / 230 × 100 ≈ 6.5 > 5, so it increments that
                // field's counter and 230.0 is still output.
                for (int n1 = 0; n1 < 7; n1++)
                {
                    if (Math.Abs(Q1NewData[n1] - Q1dataBuffer[n1]) / Q1dataBuffer[n1] * 100 > 5)
                    {
                        ChangeCount[n1]++;
                        // The new value is taken only on the third deviating reply in a row. It is
                        // whichever value arrived on that third reply, even if the three deviating
                        // values differed.
                        if (ChangeCount[n1] == 3)
                        {
                            Q1dataBuffer[n1] = Q1NewData[n1];
                            ChangeCount[n1] = 0;
                        }
                    }
                    else
                    {
                        // A reading within 5% is accepted at once and clears any pending count, so
                        // a single in-range reply cancels two earlier outliers.
                        Q1dataBuffer[n1] = Q1NewData[n1];
                        ChangeCount[n1] = 0;
                    }
                }
                // Flags share the ChangeCount array with the values at offset 7, so slots 0–6
                // count values and 7–14 count flags. A changed flag must also repeat three times
                // before it replaces the stored one.
                for (int n2 = 0; n2 < 8; n2++)
                {
                    if (Q1NewFlag[n2] != Q1FlagBuffer[n2])
                    {
                        ChangeCount[n2 + 7]++;
                        if (ChangeCount[n2 + 7] == 3)
                        {
                            Q1FlagBuffer[n2] = Q1NewFlag[n2];
                            ChangeCount[n2 + 7] = 0;
                        }
                    }
                    else
                    {
                        Q1FlagBuffer[n2] = Q1NewFlag[n2];
                        ChangeCount[n2 + 7] = 0;
                    }
                }

                string temp = "";
                if (Q1dataBuffer[5] >= 10)
                    temp = Q1dataBuffer[5].ToString("00.0");
                else
                    temp = Q1dataBuffer[5].ToString("0.00");

                ResultData = Q1dataBuffer[0].ToString("000.0") + " "
                            + Q1dataBuffer[1].ToString("000.0") + " "
                            + Q1dataBuffer[2].ToString("000.0") + " "
                            + Q1dataBuffer[3].ToString("000") + " "
                            + Q1dataBuffer[4].ToString("00.0") + " "
                            + temp + " "
                            + Q1dataBuffer[6].ToString("00.0") + " "
                            + Q1FlagBuffer[0]
                            + Q1FlagBuffer[1]
                            + Q1FlagBuffer[2]
                            + Q1FlagBuffer[3]
                            + Q1FlagBuffer[4]
                            + Q1FlagBuffer[5]
                            + Q1FlagBuffer[6]
                            + Q1FlagBuffer[7];

                return "(" + ResultData + "\r";
            }
        }

        /// <summary>
        /// 处理UPS某种品牌Q1UI格式的噪音
        /// </summary>
        /// <param name="Q1data">UPS返回的Q1格式数据</param>
        /// <param name="number">要处理的Q1格式数据编号</param>
        /// <returns>处理后Q1格式数据</returns>
        private string Q1MultiToUI(string Q1data, int number)
        {
            string ResultData = "";

            // Same filter as Q1NoiseCheck, but kept per device in row number − 1, so number is
            // 1-based. The buffers hold the scaled integers built here, not the raw decimals.
            if (Q1MultidataToUIBuffer[number - 1, 0] == 0)
            {
                // The flag at position 42 picks the scale for the sixth field: "0" multiplies by
                // 100 ("2.27" → 227), anything else by 10 ("13.6" → 136).
                if (Q1data.Substring(42, 1) == "0")
                {
                    Q1MultidataToUIBuffer[number - 1, 5] = float.Parse(Q1data.Substring(28, 4), CultureInfo.InvariantCulture) * 100;
                }
                else
                {
                    Q1MultidataToUIBuffer[number - 1, 5] = float.Parse(Q1data.Substring(28, 4), CultureInfo.InvariantCulture) * 10;
                }
                // Decimal readings are multiplied by 10 so they can be written as integers, e.g.
                // 230.0 → 2300, 50.0 → 500. The 3-character field is kept unscaled.
                Q1MultidataToUIBuffer[number - 1, 0] = float.Parse(Q1data.Substring(1, 5), CultureInfo.InvariantCulture) * 10;
                Q1MultidataToUIBuffer[number - 1, 1] = float.Parse(Q1data.Substring(7, 5), CultureInfo.InvariantCulture) * 10;
                Q1MultidataToUIBuffer[number - 1, 2] = float.Parse(Q1data.Substring(13, 5), CultureInfo.InvariantCulture) * 10;
                Q1MultidataToUIBuffer[number - 1, 3] = float.Parse(Q1data.Substring(19, 3), CultureInfo.InvariantCulture);
                Q1MultidataToUIBuffer[number - 1, 4] = float.Parse(Q1data.Substring(23, 4), CultureInfo.InvariantCulture) * 10;
                Q1MultidataToUIBuffer[number - 1, 6] = float.Parse(Q1data.Substring(33, 4), CultureInfo.InvariantCulture) * 10;

                Q1MultiFlagToUIBuffer[number - 1, 0] = Q1data.Substring(38, 1);
                Q1MultiFlagToUIBuffer[number - 1, 1] = Q1data.Substring(39, 1);
                Q1MultiFlagToUIBuffer[number - 1, 2] = Q1data.Substring(40, 1);
                Q1MultiFlagToUIBuffer[number - 1, 3] = Q1data.Substring(41, 1);
                Q1MultiFlagToUIBuffer[number - 1, 4] = Q1data.Substring(42, 1);
                Q1MultiFlagToUIBuffer[number - 1, 5] = Q1data.Substring(43, 1);
                Q1MultiFlagToUIBuffer[number - 1, 6] = Q1data.Substring(44, 1);
                Q1MultiFlagToUIBuffer[number - 1, 7] = Q1data.Substring(45, 1);

                // Output widths are four digits for the first three fields and three for the rest.
                // Values are rounded by the format, so 226.99998 from float scaling still prints
                // "227".
                ResultData = Q1MultidataToUIBuffer[number - 1, 0].ToString("0000") + " "
                            + Q1MultidataToUIBuffer[number - 1, 1].ToString("0000") + " "
                            + Q1MultidataToUIBuffer[number - 1, 2].ToString("0000") + " "
                            + Q1MultidataToUIBuffer[number - 1, 3].ToString("000") + " "
                            + Q1MultidataToUIBuffer[number - 1, 4].ToString("000") + " "
                            + Q1MultidataToUIBuffer[number - 1, 5].ToString("000") + " "
                            + Q1MultidataToUIBuffer[number - 1, 6].ToString("000") + " "
                            + Q1MultiFlagToUIBuffer[number - 1, 0]
                            + Q1MultiFlagToUIBuffer[number - 1, 1]
                            + Q1MultiFlagToUIBuffer[number - 1, 2]
                            + Q1MultiFlagToUIBuffer[number - 1, 3]
                            + Q1MultiFlagToUIBuffer[number - 1, 4]
                            + Q1MultiFlagToUIBuffer[number - 1, 5]
                            + Q1MultiFlagToUIBuffer[number - 1, 6]
                            + Q1MultiFlagToUIBuffer[number - 1, 7];

                return "(" + ResultData + "\r";
            }
            else
            {
                // New readings get the same scaling as the stored row, so the 5% test compares
                // like with like. A ratio is unchanged by scaling.
                if (Q1data.Substring(42, 1) == "0")
                {
                    Q1MultiNewToUIData[5] = float.Parse(Q1data.Substring(28, 4), CultureInfo.InvariantCulture) * 100;
                }
                else
                {
                    Q1MultiNewToUIData[5] = float.Parse(Q1data.Substring(28, 4), CultureInfo.InvariantCulture) * 10;
                }
                Q1MultiNewToUIData[0] = float.Parse(Q1data.Substring(1, 5), CultureInfo.InvariantCulture) * 10;
                Q1MultiNewToUIData[1] = float.Parse(Q1data.Substring(7, 5), CultureInfo.InvariantCulture) * 10;
                Q1MultiNewToUIData[2] = float.Parse(Q1data.Substring(13, 5), CultureInfo.InvariantCulture) * 10;
                Q1MultiNewToUIData[3] = float.Parse(Q1data.Substring(19, 3), CultureInfo.InvariantCulture);
                Q1MultiNewToUIData[4] = float.Parse(Q1data.Substring(23, 4), CultureInfo.InvariantCulture) * 10;
                Q1MultiNewToUIData[6] = float.Parse(Q1data.Substring(33, 4), CultureInfo.InvariantCulture) * 10;

                Q1MultiNewToUIFlag[0] = Q1data.Substring(38, 1);
                Q1MultiNewToUIFlag[1] = Q1data.Substring(39, 1);
                Q1MultiNewToUIFlag[2] = Q1data.Substring(40, 1);
                Q1MultiNewToUIFlag[3] = Q1data.Substring(41, 1);
                Q1MultiNewToUIFlag[4] = Q1data.Substring(42, 1);
                Q1MultiNewToUIFlag[5] = Q1data.Substring(43, 1);
                Q1MultiNewToUIFlag[6] = Q1data.Substring(44, 1);
                Q1MultiNewToUIFlag[7] = Q1data.Substring(45, 1);

                // Each device has its own counters in MultiToUIChangeCount, so a noisy reading on
                // one device does not delay another.
                for (int n1 = 0; n1 < 7; n1++)
                {
                    if (Math.Abs(Q1MultiNewToUIData[n1] - Q1MultidataToUIBuffer[number - 1, n1]) / Q1MultidataToUIBuffer[number - 1, n1] * 100 > 5)
                    {
                        MultiToUIChangeCount[number - 1, n1]++;
                        if (MultiToUIChangeCount[number - 1, n1] == 3)
                        {
                            Q1MultidataToUIBuffer[number - 1, n1] = Q1MultiNewToUIData[n1];
                            MultiToUIChangeCount[number - 1, n1] = 0;
                        }
                    }
                    else
                    {
                        Q1MultidataToUIBuffer[number - 1, n1] = Q1MultiNewToUIData[n1];
                        MultiToUIChangeCount[number - 1, n1] = 0;
                    }
                }
                // Flag counters sit at columns 7–14 of the device's row, after the seven value
                // counters.
                for (int n2 = 0; n2 < 8; n2++)
                {
                    if (Q1MultiNewToUIFlag[n2] != Q1MultiFlagToUIBuffer[number - 1, n2])
                    {
                        MultiToUIChangeCount[number - 1, n2 + 7]++;
                        if (MultiToUIChangeCount[number - 1, n2 + 7] == 3)
                        {
                            Q1MultiFlagToUIBuffer[number - 1, n2] = Q1MultiNewToUIFlag[n2];
                            MultiToUIChangeCount[number - 1, n2 + 7] = 0;
                        }
                    }
                    else
                    {
                        Q1MultiFlagToUIBuffer[number - 1, n2] = Q1MultiNewToUIFlag[n2];
                        MultiToUIChangeCount[number - 1, n2 + 7] = 0;
                    }
                }
                ResultData = Q1MultidataToUIBuffer[number - 1, 0].ToString("0000") + " "
                             + Q1MultidataToUIBuffer[number - 1, 1].ToString("0000") + " "
                             + Q1MultidataToUIBuffer[number - 1, 2].ToString("0000") + " "
                             + Q1MultidataToUIBuffer[number - 1, 3].ToString("000") + " "
                             + Q1MultidataToUIBuffer[number - 1, 4].ToString("000") + " "
                             + Q1MultidataToUIBuffer[number - 1, 5].ToString("000") + " "
                             + Q1MultidataToUIBuffer[number - 1, 6].ToString("000") + " "
                             + Q1MultiFlagToUIBuffer[number - 1, 0]
                             + Q1MultiFlagToUIBuffer[number - 1, 1]
                             + Q1MultiFlagToUIBuffer[number - 1, 2]
                             + Q1MultiFlagToUIBuffer[number - 1, 3]
                             + Q1MultiFlagToUIBuffer[number - 1, 4]
                             + Q1MultiFlagToUIBuffer[number - 1, 5]
                             + Q1MultiFlagToUIBuffer[number - 1, 6]
                             + Q1MultiFlagToUIBuffer[number - 1, 7];

                return "(" + ResultData + "\r";
            }
        }

        /// <summary>
        /// 处理UPS某种品牌Q1Muti格式的噪音
        /// </summary>
        /// <param name="Q1data">UPS返回的Q1格式数据</param>
        /// <param name="number">要处理的Q1格式数据编号</param>
        /// <returns>处理后Q1格式数据</returns>
        private string Q1MultiNoiseCheck(string Q1data, int number)
        {
            string ResultData = "";

            // Per-device version of Q1NoiseCheck that keeps the decimal form. Row number − 1 is
            // seeded when its first value is still 0.
            if (Q1MultidataBuffer[number - 1, 0] == 0)
            {
                Q1MultidataBuffer[number - 1, 0] = float.Parse(Q1data.Substring(1, 5), CultureInfo.InvariantCulture);
                Q1MultidataBuffer[number - 1, 1] = float.Parse(Q1data.Substring(7, 5), CultureInfo.InvariantCulture);
                Q1MultidataBuffer[number - 1, 2] = float.Parse(Q1data.Substring(13, 5), CultureInfo.InvariantCulture);
                Q1MultidataBuffer[number - 1, 3] = float.Parse(Q1data.Substring(19, 3), CultureInfo.InvariantCulture);
                Q1MultidataBuffer[number - 1, 4] = float.Parse(Q1data.Substring(23, 4), CultureInfo.InvariantCulture);
                Q1MultidataBuffer[number - 1, 5] = float.Parse(Q1data.Substring(28, 4), CultureInfo.InvariantCulture);
                Q1MultidataBuffer[number - 1, 6] = float.Parse(Q1data.Substring(33, 4), CultureInfo.InvariantCulture);

                Q1MultiFlagBuffer[number - 1, 0] = Q1data.Substring(38, 1);
                Q1MultiFlagBuffer[number - 1, 1] = Q1data.Substring(39, 1);
                Q1MultiFlagBuffer[number - 1, 2] = Q1data.Substring(40, 1);
                Q1MultiFlagBuffer[number - 1, 3] = Q1data.Substring(41, 1);
                Q1MultiFlagBuffer[number - 1, 4] = Q1data.Substring(42, 1);
                Q1MultiFlagBuffer[number - 1, 5] = Q1data.Substring(43, 1);
                Q1MultiFlagBuffer[number - 1, 6] = Q1data.Substring(44, 1);
                Q1MultiFlagBuffer[number - 1, 7] = Q1data.Substring(45, 1);

                string temp = "";
                if (Q1MultidataBuffer[number - 1, 5] >= 10)
                    temp = Q1MultidataBuffer[number - 1, 5].ToString("00.0");
                else
                    temp = Q1MultidataBuffer[number - 1, 5].ToString("0.00");

                ResultData = Q1MultidataBuffer[number - 1, 0].ToString("000.0") + " "
                            + Q1MultidataBuffer[number - 1, 1].ToString("000.0") + " "
                            + Q1MultidataBuffer[number - 1, 2].ToString("000.0") + " "
                            + Q1MultidataBuffer[number - 1, 3].ToString("000") + " "
                            + Q1MultidataBuffer[number - 1, 4].ToString("00.0") + " "
                            + temp + " "
                            + Q1MultidataBuffer[number - 1, 6].ToString("00.0") + " "
                            + Q1MultiFlagBuffer[number - 1, 0]
                            + Q1MultiFlagBuffer[number - 1, 1]
                            + Q1MultiFlagBuffer[number - 1, 2]
                            + Q1MultiFlagBuffer[number - 1, 3]
                            + Q1MultiFlagBuffer[number - 1, 4]
                            + Q1MultiFlagBuffer[number - 1, 5]
                            + Q1MultiFlagBuffer[number - 1, 6]
                            + Q1MultiFlagBuffer[number - 1, 7];

                return "(" + ResultData + "\r";
            }
            else
            {
                // Q1MultiNewData and Q1MultiNewFlag are single shared scratch arrays, overwritten
                // on every call whatever the device number.
                Q1MultiNewData[0] = float.Parse(Q1data.Substring(1, 5), CultureInfo.InvariantCulture);
                Q1MultiNewData[1] = float.Parse(Q1data.Substring(7, 5), CultureInfo.InvariantCulture);
                Q1MultiNewData[2] = float.Parse(Q1data.Substring(13, 5), CultureInfo.InvariantCulture);
                Q1MultiNewData[3] = float.Parse(Q1data.Substring(19, 3), CultureInfo.InvariantCulture);
                Q1MultiNewData[4] = float.Parse(Q1data.Substring(23, 4), CultureInfo.InvariantCulture);
                Q1MultiNewData[5] = float.Parse(Q1data.Substring(28, 4), CultureInfo.InvariantCulture);
                Q1MultiNewData[6] = float.Parse(Q1data.Substring(33, 4), CultureInfo.InvariantCulture);

                Q1MultiNewFlag[0] = Q1data.Substring(38, 1);
                Q1MultiNewFlag[1] = Q1data.Substring(39, 1);
                Q1MultiNewFlag[2] = Q1data.Substring(40, 1);
                Q1MultiNewFlag[3] = Q1data.Substring(41, 1);
                Q1MultiNewFlag[4] = Q1data.Substring(42, 1);
                Q1MultiNewFlag[5] = Q1data.Substring(43, 1);
                Q1MultiNewFlag[6] = Q1data.Substring(44, 1);
                Q1MultiNewFlag[7] = Q1data.Substring(45, 1);

                // Same three-in-a-row rule as above, counted in MultiChangeCount for this device
                // only.
                for (int n1 = 0; n1 < 7; n1++)
                {
                    if (Math.Abs(Q1MultiNewData[n1] - Q1MultidataBuffer[number - 1, n1]) / Q1MultidataBuffer[number - 1, n1] * 100 > 5)
                    {
                        MultiChangeCount[number - 1, n1]++;
                        if (MultiChangeCount[number - 1, n1] == 3)
                        {
                            Q1MultidataBuffer[number - 1, n1] = Q1MultiNewData[n1];
                            MultiChangeCount[number - 1, n1] = 0;
                        }
                    }
                    else
                    {
                        Q1MultidataBuffer[number - 1, n1] = Q1MultiNewData[n1];
                        MultiChangeCount[number - 1, n1] = 0;
                    }
                }
                // Flag counters use columns 7–14 of the same device row.
                for (int n2 = 0; n2 < 8; n2++)
                {
                    if (Q1MultiNewFlag[n2] != Q1MultiFlagBuffer[number - 1, n2])
                    {
                        MultiChangeCount[number - 1, n2 + 7]++;
                        if (MultiChangeCount[number - 1, n2 + 7] == 3)
                        {
                            Q1MultiFlagBuffer[number - 1, n2] = Q1MultiNewFlag[n2];
                            MultiChangeCount[number - 1, n2 + 7] = 0;
                        }
                    }
                    else
                    {
                        Q1MultiFlagBuffer[number - 1, n2] = Q1MultiNewFlag[n2];
                        MultiChangeCount[number - 1, n2 + 7] = 0;
                    }
                }

                // Same width rule as Q1NoiseCheck: two decimals below 10, one decimal from 10 up.
                string temp = "";
                if (Q1MultidataBuffer[number - 1, 5] >= 10)
                    temp = Q1MultidataBuffer[number - 1, 5].ToString("00.0");
                else
                    temp = Q1MultidataBuffer[number - 1, 5].ToString("0.00");

                ResultData = Q1MultidataBuffer[number - 1, 0].ToString("000.0") + " "
                            + Q1MultidataBuffer[number - 1, 1].ToString("000.0") + " "
                            + Q1MultidataBuffer[number - 1, 2].ToString("000.0") + " "
                            + Q1MultidataBuffer[number - 1, 3].ToString("000") + " "
                            + Q1MultidataBuffer[number - 1, 4].ToString("00.0") + " "
                            + temp + " "
                            + Q1MultidataBuffer[number - 1, 6].ToString("00.0") + " "
                            + Q1MultiFlagBuffer[number - 1, 0]
                            + Q1MultiFlagBuffer[number - 1, 1]
                            + Q1MultiFlagBuffer[number - 1, 2]
                            + Q1MultiFlagBuffer[number - 1, 3]
                            + Q1MultiFlagBuffer[number - 1, 4]
                            + Q1MultiFlagBuffer[number - 1, 5]
                            + Q1MultiFlagBuffer[number - 1, 6]
                            + Q1MultiFlagBuffer[number - 1, 7];

                return "(" + ResultData + "\r";
            }
        }

        /// <summary>
        /// 处理F格式的噪音
        /// </summary>
        /// <param name="Fdata">UPS返回的F格式数据</param>
        /// <returns>处理后F格式数据</returns>
        private string FtoUI(string Fdata)
        {
            // Drops the first character of the reply. The remainder must be exactly four
            // space-separated numbers, or the split yields extra or empty entries and parsing
            // fails.
            Fdata = Fdata.Substring(1, Fdata.Length - 1);
            string[] data = Fdata.Split(" ".ToCharArray());
            float[] newdata = new float[4];
            // Every field except the second is multiplied by 10 for integer output. "230.0 013
            // 13.60 50.0" becomes 2300, 13, 136 and 500.
            newdata[0] = float.Parse(data[0], CultureInfo.InvariantCulture) * 10;
            newdata[1] = float.Parse(data[1], CultureInfo.InvariantCulture);
            newdata[2] = float.Parse(data[2], CultureInfo.InvariantCulture) * 10;
            newdata[3] = float.Parse(data[3], CultureInfo.InvariantCulture) * 10;
            // Widths are 4, 3, 4 and 3 digits, giving "2300 013 0136 500".
            string strTemp = newdata[0].ToString("0000") + " "
                                           + newdata[1].ToString("000") + " "
                                           + newdata[2].ToString("0000") + " "
                                           + newdata[3].ToString("000");
            // The result starts with "#" and ends with a carriage return, like the input.
            return "#" + strTemp + "\r"; 
        }

        /// <summary>
        /// 处理Multi格式的噪音
        /// </summary>
        /// <param name="Fdata">UPS返回的F格式数据</param>
        /// <returns>处理后F格式数据</returns>
        private string FtoMuiltLan(string Fdata)
        {
            // Same parsing as FtoUI, but the values stay unscaled and are only re-padded.
            Fdata = Fdata.Substring(1, Fdata.Length - 1);
            string[] data = Fdata.Split(" ".ToCharArray());
            float[] newdata = new float[4];
            newdata[0] = float.Parse(data[0], CultureInfo.InvariantCulture);
            newdata[1] = float.Parse(data[1], CultureInfo.InvariantCulture);
            newdata[2] = float.Parse(data[2], CultureInfo.InvariantCulture);
            newdata[3] = float.Parse(data[3], CultureInfo.InvariantCulture);
            string batterTemp = "";
            // Keeps the third field five characters wide: 13.6 → "13.60", 120 → "120.0".
            if (newdata[2] < 100)
                batterTemp = newdata[2].ToString("00.00");
            else
                batterTemp = newdata[2].ToString("000.0");
            string stringTemp = newdata[0].ToString("000.0") + " "
                                           + newdata[1].ToString("000") + " "
                                           + batterTemp + " "
                                           + newdata[3].ToString("00.0");
            // For "230.0 13 13.6 50" this returns "#230.0 013 13.60 50.0" and a carriage return.
            return "#" + stringTemp + "\r"; 
        }

        #endregion

        #region 数据格式转换

        /// <summary>
        /// 数据转换,规定的命令格式：
        /// </summary>
        /// <param name="Q5data">需要转换的Q5格式数据</param>
        /// <returns>转换后可读字符串数组</returns>
        private string[] Q5toStringArr(byte[] Q5data)
        {
            // Holds at most 10 values; slots with no data stay null.
            string[] str = new string[10];
            int strLen = 0;

            // Skips the first and last byte and reads the rest as big-endian pairs starting at
            // index 1. A reply of 22 bytes fills all 10 slots, and a longer one would index past
            // the array.
            for (int dataLen = 1; dataLen < Q5data.Length - 1; dataLen++)
            {
                if (dataLen % 2 == 1)
                {
                    // High byte times 256 plus low byte: bytes 0x01, 0x2C give 256 + 44 = 300.
                    str[strLen] = (Q5data[dataLen] * 256 + Q5data[dataLen + 1]).ToString();
                    strLen += 1;
                }
            }
            return str;
        }

        /// <summary>
        /// 数据转换,把查询状态的码发送远程主机
        /// </summary>
        /// <param name="bQ5Data">查询状态的码</param>
        /// <returns>最终发送到远程端的字符串</returns>
        private string SendQ5DataToRemote(byte[] bQ5Data)
        {
            System.Text.StringBuilder sbRemoteString = new System.Text.StringBuilder();

            //Q5 头 ( 0X28
            sbRemoteString.Append("(");

            // Each pair becomes four lowercase hex digits and a space, skipping the first and last
            // byte. {0x28, 0x01, 0x2C, 0x0D} yields "(012c " and then the suffix below.
            for (int k = 1; k < bQ5Data.Length - 1; k += 2)
            {
                //把值从byte转换成string
                string strTemp = Convert.ToString(bQ5Data[k], 16).PadLeft(2, '0') + Convert.ToString(bQ5Data[k + 1], 16).PadLeft(2, '0');
                sbRemoteString.Append(strTemp);
                sbRemoteString.Append(" ");
            }

            // The terminator is appended as the literal text "0x0d", not as a carriage-return
            // character.
            sbRemoteString.Append("0x0d");

            return sbRemoteString.ToString();
        }

        #endregion

        #region
        /// <summary>
        /// Polls capacity until it falls to TargetCap, then sends the cancel command once.
        /// </summary>
        private void TestCancelTimer_Tick(object sender, System.EventArgs s)
        {
            // The timer is switched off before the check, so it stays off once the command is sent
            // and only the else branch turns it back on.
            TestCancelTimer.Enabled = false;
            // Capacity equal to the target counts as reached, because only a value strictly above
            // TargetCap keeps polling.
            if (!(Hub.calCap() > TargetCap))
            {
                byte[] TestCancel = new byte[] { (byte)'C', (byte)'T', 0x0D };
                // Sends 'C', 'T' and a carriage return through ConnOBJ. The second argument is
                // passed as true.
                ConnOBJ.SetCommand(TestCancel, true);
                                       
            }
            else
            {
                // Capacity is still above the target, so the next tick checks again.
                TestCancelTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true when capacity is at or below the configured minimum. Setting 59 must hold
        /// at least three comma-separated fields with a whole number first.
        /// </summary>
        private bool countCap()
        {
            // The third field is stored as text in OSShutBatLowCapMin and the first becomes
            // SetCap. With "30,x,5", SetCap is 30.
            string[] argv = AllSettingData[59].Split(',');
            OSShutBatLowCapMin = argv[2];
            SetCap = System.Convert.ToInt32(argv[0]);
            // With SetCap 30, a capacity of 25 or 30 returns true and 40 returns false.
            if (!(Hub.calCap() > SetCap))
            {
                return true;
            }
            else
            {
                // Only the above-threshold path clears IsOnceBatteryCapacityLow. A low reading
                // leaves it as it was.
                IsOnceBatteryCapacityLow = false;
                return false;
            }
        }
        #endregion



        #region 格式转换
        /// <summary>
        /// Expects "prefix,type,payload", where the payload is space-separated integer readings. It
        /// undoes the ×10 and ×100 scaling of the display format, and any other type passes through
        /// unchanged.
        /// </summary>
        private string ConvertUPSString(string RemoteString)
        {
            try
            {
                // Any failure below (too few commas or fields, short substrings, non-numeric text)
                // lands in the catch and returns the input unchanged.
                string[] tmpString = RemoteString.Split(',');
                string[] Q1Tmp = tmpString[2].Split(' ');
                if (tmpString[1] == "Q1Data")
                {
                    // The first field has a leading character that Substring(1) drops. "(2300" →
                    // 230.0 → "230.0 ".
                    string strVin = (Convert.ToDouble(Q1Tmp[0].Substring(1)) / 10).ToString("000.0") + " ";
                    string strVout = (Convert.ToDouble(Q1Tmp[1]) / 10).ToString("000.0") + " ";
                    string strFault = (Convert.ToDouble(Q1Tmp[2]) / 10).ToString("000.0") + " ";
                    // The fourth field is written as a whole number without rescaling, padded to
                    // three digits.
                    string strOutputPercentage = (Convert.ToDouble(Q1Tmp[3])).ToString("000") + " ";
                    string strFrequency = (Convert.ToDouble(Q1Tmp[4]) / 10).ToString("00.0") + " ";
                    string strVbattery;
                    // Index 4 of the status field picks the battery scale, as in the display
                    // conversion. The result is kept in iUpsType, which the FData branch depends
                    // on, so a Q1Data message must have been converted first for FData to scale
                    // correctly.
                    if (Q1Tmp[7].Substring(4, 1) == "0")
                    {
                        // With the scale flag at "0" the field was ×100, so 227 → "2.27";
                        // otherwise ×10, so 136 → "13.6".
                        Q1Tmp[5] = (Convert.ToDouble(Q1Tmp[5]) / 100).ToString("0.00") + " ";
                        iUpsType = 0;
                    }
                    else
                    {
                        Q1Tmp[5] = (Convert.ToDouble(Q1Tmp[5]) / 10).ToString("00.0") + " ";
                        iUpsType = 1;
                    }
                    strVbattery = Q1Tmp[5];
                    string strTemperture = (Convert.ToDouble(Q1Tmp[6]) / 10).ToString("00.0") + " ";
                    // Copies the first 9 characters of the status field unchanged, so that field
                    // must have at least 9.
                    string strStatus = Q1Tmp[7].Substring(0, 9);
                    // Result is prefix, type and "(" with the rebuilt fields, e.g.
                    // "x,Q1Data,(230.0 229.5 000.0 023 50.0 2.27 25.0 …".
                    return RemoteString = tmpString[0] + "," + tmpString[1] + ",(" + strVin + strVout + strFault + strOutputPercentage + strFrequency + strVbattery + strTemperture + strStatus;
                }
                else if (tmpString[1] == "FData")
                {
                    // Same first-field handling as Q1Data: leading character dropped, then divided
                    // by 10.
                    string strVin = (Convert.ToDouble(Q1Tmp[0].Substring(1)) / 10).ToString("000.0") + " ";
                    string strVout, strFault;
                    // iUpsType 0 divides the third field by 10 ("1360" → "136.0 "), and 1 divides
                    // by 100 ("1360" → "13.60 ").
                    if (iUpsType == 0)
                    {
                        Q1Tmp[2] = (Convert.ToDouble(Q1Tmp[2]) / 10).ToString("000.0") + " ";
                    }
                    else
                    {
                        Q1Tmp[2] = (Convert.ToDouble(Q1Tmp[2]) / 100).ToString("00.00") + " ";
                    }
                    strVout = Q1Tmp[2];
                    // The fourth field is divided by 10 and gets the closing carriage return:
                    // "500" → "50.0\r".
                    strFault = (Convert.ToDouble(Q1Tmp[3]) / 10).ToString("00.0") + "\r";

                    // The second field is copied as received. With iUpsType 0, "x,FData,#2300 013
                    // 1360 500" becomes "x,FData,#230.0 013 136.0 50.0\r".
                    return RemoteString = tmpString[0] + "," + tmpString[1] + ",#" + strVin + Q1Tmp[1] + " " + Q1Tmp[2] + strFault;
                }
                else
                {
                    return RemoteString;
                }
            }
            catch (Exception)
            {
                // On any exception the caller gets its own string back, so a bad message is
                // forwarded unconverted rather than dropped.
                return RemoteString;
            }
        }
        #endregion

        #region 发送
        /// <summary>
        /// Sends the pre-OS-shutdown alerts; email and SMS are checked and sent independently.
        /// </summary>
        private void BeforeOSShutdownSend()
        {
            // Setting 15 is "flag,message". Because it is split on every comma, only the text up
            // to the next comma after the flag is sent as the email body.
            if (AllSettingData[15].Split(',')[0] == "True")
            {
                // Settings 8, 9 and 10 are each split on commas into arrays before being passed to
                // SendMail, together with PrePath.
                EmailFunction.Email.SendMail(AllSettingData[8].Split(','), AllSettingData[9].Split(','), AllSettingData[10].Split(','), AllSettingData[15].Split(',')[1], PrePath);
            }
            // Split with a limit of 2, so everything after the first comma, commas included, is
            // kept as the SMS text.
            if (AllSettingData[31].Split(new[] { ',' }, 2)[0] == "True")
            {
                // When the first field of setting 24 matches this fixed provider URL, the field
                // after it is passed as an extra argument; otherwise an empty string goes in that
                // slot.
                if (AllSettingData[24].Split(',')[0].Equals("http://www.clickatell.com/"))
                {
                    // Setting 25 supplies two comma-separated values, and setting 26 is passed
                    // whole.
                    SMSFuntion.SMS.SendSMS(AllSettingData[24].Split(',')[0], AllSettingData[25].Split(',')[0], AllSettingData[25].Split(',')[1], AllSettingData[31].Split(new[] { ',' }, 2)[1], AllSettingData[26], AllSettingData[24].Split(',')[1], "", "", PrePath);
                }
                else
                {
                    SMSFuntion.SMS.SendSMS(AllSettingData[24].Split(',')[0], AllSettingData[25].Split(',')[0], AllSettingData[25].Split(',')[1], AllSettingData[31].Split(new[] { ',' }, 2)[1], AllSettingData[26], "", "", "", PrePath);
                }
            }
        }

        /// <summary>
        /// Same as BeforeOSShutdownSend, but for the UPS-shutdown alerts, with the email setting at
        /// index 19 and the SMS setting at index 35.
        /// </summary>
        private void BeforeUPSShutdownSend()
        {
            if (AllSettingData[19].Split(',')[0] == "True")
            {
                EmailFunction.Email.SendMail(AllSettingData[8].Split(','), AllSettingData[9].Split(','), AllSettingData[10].Split(','), AllSettingData[19].Split(',')[1], PrePath);
            }
            if (AllSettingData[35].Split(new[] { ',' }, 2)[0] == "True")
            {
                if (AllSettingData[24].Split(',')[0].Equals("http://www.clickatell.com/"))
                {
                    SMSFuntion.SMS.SendSMS(AllSettingData[24].Split(',')[0], AllSettingData[25].Split(',')[0], AllSettingData[25].Split(',')[1], AllSettingData[35].Split(new[] { ',' }, 2)[1], AllSettingData[26], AllSettingData[24].Split(',')[1], "", "", PrePath);
                }
                else
                {
                    SMSFuntion.SMS.SendSMS(AllSettingData[24].Split(',')[0], AllSettingData[25].Split(',')[0], AllSettingData[25].Split(',')[1], AllSettingData[35].Split(new[] { ',' }, 2)[1], AllSettingData[26], "", "", "", PrePath);
                }
            }
        }
        #endregion

        #region 程式路徑是否清空
        /// <summary>
        /// Blanks one entry of the encrypted config file when setting 62 asks for it.
        /// </summary>
        private void IsProgramPathClear()
        {
            // Needs the exact text "ProgramPathClear=True"; any other spelling or spacing leaves
            // the file alone.
            if (AllSettingData[62] == "ProgramPathClear=True")
            {
                // Reads config.co directly under PrePath. Every line is stored encrypted.
                string[] tempAllData = System.IO.File.ReadAllLines(PrePath + "\\config.co");

                // The lines must be decrypted before editing and the whole array re-encrypted
                // before writing, or the file would mix plain and encrypted lines.
                tempAllData = Encryption.AES.DecryptStringArray(tempAllData, Encryption.AES.EncryptionKey.UPSmonitoring);
                tempAllData[42] = " ";
                tempAllData = Encryption.AES.EncryptStringArray(tempAllData, Encryption.AES.EncryptionKey.UPSmonitoring);

                // Overwrites the whole file. AllSettingData in memory is not updated here.
                System.IO.File.WriteAllLines(PrePath + "\\config.co", tempAllData);
                // Sets this static to "General Setting Change" once the file has been written.
                Net.SocketServerOneTcpUser.Getsb = "General Setting Change";
            }
        }
        #endregion
    }
}

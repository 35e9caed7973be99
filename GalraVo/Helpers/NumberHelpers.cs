/*
 * Spells whole money amounts as Vietnamese or English words, and parses and shortens numeric
 * strings for display. The class holds no state, so every method is static and independent.
 * ConvertWholeNumber reads the amount digit by digit with its own lowercase word tables. ones and
 * tens separately give Title-case Vietnamese words for one or two digits. ConvertWholeNumberEn
 * splits off the leading digit group and recurses, using onesEn and tensEn for one- and two-digit
 * pieces. ConvertToDouble is a string extension that ConvertStringToCollapseString uses to parse
 * both its input and the shortened result.
 */
using System;
using System.Globalization;
using GalraVo.Configurations;
using GalraVo.Core;

namespace GalraVo.Helpers
{
    public static class NumberHelpers
    {
        /// <summary>
        /// Vietnamese word for a single digit; 0 or any value above 9 gives an empty string.
        /// </summary>
        private static String ones(String Number)
        {
            // Convert.ToInt32 throws FormatException on non-numeric text such as an empty string,
            // so callers must pass digits; "07" and "7" both give "Bảy".
            int _Number = Convert.ToInt32(Number);
            String name = "";
            switch (_Number)
            {
                case 1:
                    name = "Một";
                    break;
                case 2:
                    name = "Hai";
                    break;
                case 3:
                    name = "Ba";
                    break;
                case 4:
                    name = "Bốn";
                    break;
                case 5:
                    name = "Năm";
                    break;
                case 6:
                    name = "Sáu";
                    break;
                case 7:
                    name = "Bảy";
                    break;
                case 8:
                    name = "Tám";
                    break;
                case 9:
                    name = "Chín";
                    break;
            }

            return name;
        }

        /// <summary>
        /// Two-digit Vietnamese words; other values are built from the tens word plus the ones
        /// word, e.g. "23" gives tens("20") + " " + ones("3").
        /// </summary>
        private static String tens(String Number)
        {
            int _Number = Convert.ToInt32(Number);
            // Starts as null, so "0" or "00" return null rather than an empty string;
            // concatenation in callers then treats it as empty.
            String name = null;
            switch (_Number)
            {
                case 10:
                    name = "Mười";
                    break;
                case 11:
                    name = "Mười Một";
                    break;
                case 12:
                    name = "Mười Hai";
                    break;
                case 13:
                    name = "Mười Ba";
                    break;
                case 14:
                    name = "Mười Bốn";
                    break;
                case 15:
                    name = "Mười Lăm";
                    break;
                case 16:
                    name = "Mười Sáu";
                    break;
                case 17:
                    name = "Mười Bảy";
                    break;
                case 18:
                    name = "Mười Tám";
                    break;
                case 19:
                    name = "Mười Chín";
                    break;
                case 20:
                    name = "Hai Mươi";
                    break;
                case 30:
                    name = "Ba Mươi";
                    break;
                case 40:
                    name = "Bốn Mươi";
                    break;
                case 50:
                    name = "Năm Mươi";
                    break;
                case 60:
                    name = "Sáu Mươi";
                    break;
                case 70:
                    name = "Bảy Mươi";
                    break;
                case 80:
                    name = "Tám Mươi";
                    break;
                case 90:
                    name = "Chín Mươi";
                    break;
                default:
                    // Expects exactly two characters, because Number.Substring(1) must be the
                    // units digit; e.g. "47" gives tens("40") + " " + ones("7") = "Bốn Mươi Bảy".
                    if (_Number > 0)
                    {
                        name = tens(Number.Substring(0, 1) + "0") + " " + ones(Number.Substring(1));
                    }

                    break;
            }

            return name;
        }

        /// <summary>
        /// Spells a money amount in Vietnamese ending with "đồng"; rounds to whole units and
        /// returns an empty string on any parse or index error.
        /// </summary>
        public static string ConvertWholeNumber(String Number)
        {
            try
            {
                string word = "";
                // Parses with the current culture. Decimal Math.Round defaults to banker's
                // rounding, so 2.5 gives 2 and 3.5 gives 4.
                decimal bd = decimal.Parse(Number);
                bd = Math.Round(bd, 0);
                // unit is indexed by digit value. In chuc, index 0 "lẻ" is for a zero tens digit,
                // and indexes 1 "mốt" and 5 "lăm" are for special units digits.
                String[] unit = {"không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín"};
                String[] chuc = {"lẻ", "mốt", "", "", "", "lăm"};
                // Indexed by digit position from the right; groups repeat every three digits, e.g.
                // position 3 is "ngàn", 6 "triệu", 9 "tỷ".
                String[] level = {"", "mươi", "trăm", "ngàn", "", "", "triệu", "", "", "tỷ", "", "", "ngàn", "", "", "triệu"};
                // A negative amount puts "-" into the digit string, and converting it throws, so
                // control goes to the catch and returns "". More than sixteen digits index past
                // level and end there too.
                string str = bd.ToString();
                int[] num = new int[str.Length];
                int nhay = num.Length;
                for (int i = 0; i <= nhay - 1; i++)
                {
                    // Digits are stored reversed so num[i] is the digit at power 10^i.
                    num[nhay - 1 - i] = Convert.ToInt32(str.Substring(i, 1));
                }

                // Walks from the highest digit down, so words are appended in reading order. Each
                // position is handled by its place within its three-digit group (i % 3).
                for (int i = nhay - 1; i >= 0; i--)
                {
                    #region số có 3 chữ số

                    // Hundreds place: an all-zero group is skipped. Otherwise the digit is always
                    // spoken with "trăm", so 1005 reads "không trăm" for its zero hundreds.
                    if (i % 3 == 2)
                    {
                        // xét số có ba số
                        if (num[i] == 0 && num[i - 1] == 0 && num[i - 2] == 0) continue;

                        goto XACLALOW;
                    }

                    #endregion

                    #region số có 2 chữ số

                    if (i % 3 == 1)
                    {
                        // xét số có hai số
                        if (num[i] == 0)
                        {
                            // A zero tens digit before a nonzero unit reads "lẻ", e.g. 105 gives
                            // "một trăm lẻ năm"; when both are zero nothing is written.
                            if (num[i - 1] == 0) continue;
                            word = word + " " + chuc[num[i]];
                            continue;
                        }

                        // A tens digit of 1 reads "mười" with no "mươi" after it. Digits 2 to 9
                        // take the default path and get "mươi".
                        if (num[i] == 1)
                        {
                            word += " mười";
                            continue;
                        }

                        goto XACLALOW;
                    }

                    #endregion

                    #region số có 1 chữ số

                    //xét số có 1 số
                    if (i != nhay - 1)
                    {
                        //chữ số hàng trăm và chữ số hàng chục không có
                        if (num[i] == 0)
                        {
                            // The enclosing check keeps the top digit out of this block, because
                            // these rules read num[i + 1]. A zero unit still writes its group name
                            // unless the two digits above it are also zero. Position 9 is exempt
                            // so "tỷ" survives, e.g. 1000000000000 reads "một ngàn tỷ".
                            if ((i + 2 <= nhay - 1) && num[i + 2] == 0 && num[i + 1] == 0 && i != 9)
                                continue;

                            // At this point i % 3 is always 0, so level[i] is used. Position 0 has
                            // an empty word, leaving a trailing space.
                            word = word + " " + ((i % 3 == 0) ? level[i] : level[i % 3]);
                            continue;
                        }

                        //Chữ số hàng trăm không có, hàng chục là 1
                        if (num[i] == 1)
                        {
                            // A 1 after a tens digit above 1 reads as "mốt"; after 1 or 0 it reads
                            // as "một".
                            word = word + " " + ((num[i + 1] == 1 || num[i + 1] == 0) ? unit[num[i]] : chuc[num[i]]);
                            // E.g. 21 gives "hai mươi mốt", 11 gives "mười một", and 101 gives
                            // "một trăm lẻ một".
                            word = word + " " + ((i % 3 == 0) ? level[i] : level[i % 3]);
                            continue;
                        }

                        // A 5 after a nonzero tens digit reads as "lăm".
                        if (num[i] == 5 && num[i + 1] != 0)
                        {
                            // E.g. 15 gives "mười lăm", while 105 keeps "năm" because its tens
                            // digit is 0.
                            word = word + " " + chuc[num[i]];
                            word = word + " " + ((i % 3 == 0) ? level[i] : level[i % 3]);
                            continue;
                        }
                    }

                    #endregion

                    //Mặc định khi đọc số đều có thêm đơn vị ở cuối
                    XACLALOW:

                    word = word + ((word == "") ? " " : " ") + unit[num[i]];
                    // Default path for every position: the digit word, then the place or group
                    // word, e.g. position 2 adds "trăm" and position 6 adds "triệu".
                    word = word + " " + ((i % 3 == 0) ? level[i] : level[i % 3]);
                }

                // A number ending at the units place leaves a trailing space. E.g. 1005 builds "
                // một ngàn không trăm lẻ năm " and gets "đồng" without a second space.
                if (word[word.Length - 1] != ' ')
                    word = word + " đồng";
                else
                    word = word + "đồng";

                // For input 0 the word is " không đồng", which becomes "Không đồng" after
                // capitalising and trimming.
                if (word.Length > 2)
                {
                    // Capitalises the first two characters because the word starts with a leading
                    // space.
                    string first = word.Substring(0, 2).ToUpper();
                    word = word.Substring(2);
                    word = first + word;
                }

                return word.Trim().Replace("lẻ", "lẻ").Replace("mươi", "mươi").Replace("trăm", "trăm").Replace("mười", "mười");
            }
            catch
            {
                // Also reached when decimal.Parse fails, so null or text like "abc" returns an
                // empty string.
                return "";
            }
        }

        private static string onesEn(String Number)
        {
            int _Number = Convert.ToInt32(Number);
            // 0 gives an empty string, which lets ConvertWholeNumberEn drop a zero units digit.
            String name = "";
            switch (_Number)
            {
                case 1:
                    name = "One";
                    break;
                case 2:
                    name = "Two";
                    break;
                case 3:
                    name = "Three";
                    break;
                case 4:
                    name = "Four";
                    break;
                case 5:
                    name = "Five";
                    break;
                case 6:
                    name = "Six";
                    break;
                case 7:
                    name = "Seven";
                    break;
                case 8:
                    name = "Eight";
                    break;
                case 9:
                    name = "Nine";
                    break;
            }

            return name;
        }

        private static string tensEn(String Number)
        {
            int _Number = Convert.ToInt32(Number);
            // Starts as null, so "0" or "00" return null, which concatenates as empty.
            string name = null;
            switch (_Number)
            {
                case 10:
                    name = "Ten";
                    break;
                case 11:
                    name = "Eleven";
                    break;
                case 12:
                    name = "Twelve";
                    break;
                case 13:
                    name = "Thirteen";
                    break;
                case 14:
                    name = "Fourteen";
                    break;
                case 15:
                    name = "Fifteen";
                    break;
                case 16:
                    name = "Sixteen";
                    break;
                case 17:
                    name = "Seventeen";
                    break;
                case 18:
                    name = "Eighteen";
                    break;
                case 19:
                    name = "Nineteen";
                    break;
                case 20:
                    name = "Twenty";
                    break;
                case 30:
                    name = "Thirty";
                    break;
                case 40:
                    name = "Fourty";
                    break;
                case 50:
                    name = "Fifty";
                    break;
                case 60:
                    name = "Sixty";
                    break;
                case 70:
                    name = "Seventy";
                    break;
                case 80:
                    name = "Eighty";
                    break;
                case 90:
                    name = "Ninety";
                    break;
                default:
                    // Two-digit values off the list are built from their parts, e.g. "41" gives
                    // tensEn("40") + " " + onesEn("1").
                    if (_Number > 0)
                    {
                        name = tensEn(Number.Substring(0, 1) + "0") + " " + onesEn(Number.Substring(1));
                    }

                    break;
            }

            return name;
        }

        /// <summary>
        /// English spelling by splitting off the leading group and recursing, e.g. "1234" gives
        /// count 1, so "One thousand " + words for "234". Zero, negative, over twelve digits or
        /// unparsable input returns an empty string.
        /// </summary>
        public static string ConvertWholeNumberEn(String Number)
        {
            string word = "";
            try
            {
                bool beginsZero = false;
                // Zero, negative or zero-padded groups such as "000" skip everything and return
                // "". This is how an all-zero remainder drops out, e.g. "1000" gives "One thousand
                // ". Parsing uses the current culture.
                if (Convert.ToDouble(Number) > 0)
                {
                    int numberOfChar = Number.Length;
                    int count = 0;
                    string chuoi = "";
                    // count is the length of the leading group. Three digits give 1 with
                    // "hundred", and 4 to 6, 7 to 9 or 10 to 12 digits give 1 to 3 with
                    // "thousand", "million" or "billion". Longer input sets beginsZero and returns
                    // "".
                    switch (numberOfChar)
                    {
                        case 1:
                            word = onesEn(Number);
                            beginsZero = true;
                            break;
                        case 2:
                            word = tensEn(Number);
                            beginsZero = true;
                            break;
                        case 3:
                            count = (numberOfChar % 3) + 1;
                            chuoi = " hundred ";
                            break;
                        case 4:
                        case 5:
                        case 6:
                            count = (numberOfChar % 4) + 1;
                            chuoi = " thousand ";
                            break;
                        case 7:
                        case 8:
                        case 9:
                            count = (numberOfChar % 7) + 1;
                            chuoi = " million ";
                            break;
                        case 10:
                        case 11:
                        case 12:
                            count = (numberOfChar % 10) + 1;
                            chuoi = " billion ";
                            break;
                        default:
                            beginsZero = true;
                            break;
                    }

                    // beginsZero covers one- and two-digit input, which is already spelled, and
                    // lengths over twelve, which are not split.
                    if (!beginsZero)
                    {
                        // When the leading part is exactly "0", as in the remainder "034" of
                        // "1034", both halves are spelled with no scale word, giving "One thousand
                        // " + "Thirty Four".
                        if (Number.Substring(0, count) != "0" && Number.Substring(count) != "0")
                        {
                            try
                            {
                                word = ConvertWholeNumberEn(Number.Substring(0, count)) + chuoi + ConvertWholeNumberEn(Number.Substring(count));
                            }
                            catch
                            {
                            }
                        }
                        else
                            word = ConvertWholeNumberEn(Number.Substring(0, count)) + ConvertWholeNumberEn(Number.Substring(count));
                    }

                    // Drops a result that is only the scale word, as when both halves spell out
                    // empty.
                    if (word.Trim().Equals(chuoi.Trim()))
                        word = "";
                }
            }

            catch
            {
                // ignored
            }

            return word;
        }

        /// <summary>
        /// Parses with the app's English culture, so "," is the thousands separator; null, blank or
        /// unparsable input gives 0.
        /// </summary>
        public static double ConvertToDouble(this string numberString)
        {
            if (numberString == null || String.IsNullOrWhiteSpace(numberString)) return 0;
            var styles = NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent |
                         NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite |
                         NumberStyles.AllowThousands | NumberStyles.AllowTrailingWhite;

            // Tied to this fixed culture rather than the device culture, so the result does not
            // depend on the phone's locale; exponents such as "1e3" also parse, to 1000.
            var provider = AppSettings.EnglishCultureInfo;
            if (Double.TryParse(numberString, styles, provider,
                    out var value))
                return value;

            return 0;
        }

        /// <summary>
        /// Shortens numbers of ten or more characters to billions (or beyond) with a
        /// language-dependent suffix; shorter or empty input is returned unchanged.
        /// </summary>
        public static string ConvertStringToCollapseString(string number, IPropertyService propertyService)
        {
            // ConvertToDouble already maps null to 0, so parsing before the empty check cannot
            // throw.
            double num = ConvertToDouble(number);
            if (string.IsNullOrEmpty(number)) return number;

            try
            {
                // Fractions are dropped before digits are counted, e.g. 1234567890.75 counts as 10
                // digits.
                var convertDou = Math.Truncate(num);
                int countOfConvert = (convertDou.ToString("F0", CultureInfo.InvariantCulture) ?? "").Length;
                // Below ten digits the original text is returned as is, separators and decimals
                // included.
                if (countOfConvert < 10) return number;

                // Without a stored "Language" property the English id is assumed. Only the
                // Vietnamese id gets " tỷ"; every other id gets " bil".
                var langConvert = propertyService.Exists("Language") ? propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageEN.Id;
                string langToString = langConvert == AppSettings.LanguageVI.Id ? " tỷ" : " bil";
                // Drops the last nine characters by Replace, e.g. 12345678901 leaves 12 and gives
                // "12 bil". Replace removes every matching occurrence, not only the tail.
                if (countOfConvert < 19) //biilion
                    return ConvertToDouble((convertDou.ToString("F0", CultureInfo.InvariantCulture) ?? "").Replace((convertDou.ToString("F0", CultureInfo.InvariantCulture) ?? "").Substring(countOfConvert - 9), ""))
                               .ToString("N", AppSettings.EnglishCultureInfo)
                               .Replace(".00", "") + langToString;

                // Nineteen or more digits drop the last eighteen characters but keep the same
                // suffix. In both branches "N" adds group separators and two decimals, and ".00"
                // is then cut, e.g. 1234567890123 leaves 1234 and gives "1,234 bil".
                return ConvertToDouble((convertDou.ToString("F0", CultureInfo.InvariantCulture) ?? "").Replace((convertDou.ToString("F0", CultureInfo.InvariantCulture) ?? "").Substring(countOfConvert - 18), "")) //trillion
                           .ToString("N", AppSettings.EnglishCultureInfo)
                           .Replace(".00", "") + langToString;
            }
            catch (Exception e)
            {
                // Any failure is logged and the input is returned unchanged.
                CrashesHelper.TrackError(e);
                return number;
            }
        }
    }
}

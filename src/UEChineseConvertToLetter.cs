/*
 * Orders strings by the first letter of their leading character and builds a letter code for a
 * whole string. GetCharSpellCode converts one character: if Encoding.Default gives it a single
 * byte it returns that character upper-cased, otherwise it combines the first two bytes into a
 * number and maps it through fixed ranges to a letter, or to ? outside them. UtilIndexCode
 * concatenates these per-character results and reports whether the first character took the
 * multi-byte path, and Sort compares the first letters of two such codes.
 */
using System;
using System.Text;

public class UEChineseConvertToLetter
{
    /// <summary>
    /// 比较字符串大小
    /// </summary>
    public static int Sort(string left, string right)
    {
        // Null or empty input on either side counts as equal rather than throwing.
        if (string.IsNullOrEmpty(left) || string.IsNullOrEmpty(right))
        {
            return 0;
        }
        bool isch1 = false;
        bool isch2 = false;
        string indexCode1 = UtilIndexCode(left, ref isch1);
        string indexCode2 = UtilIndexCode(right, ref isch2);
        // Only the first letter of each code is compared, so "apple" and "Ant" both give 'A' and
        // compare equal.
        char c1 = Convert.ToChar(indexCode1.Substring(0, 1));
        char c2 = Convert.ToChar(indexCode2.Substring(0, 1));
        // Strings whose first character is single-byte sort before those whose first character is
        // multi-byte; within the same kind, the first letters are compared.
        if (!isch1)
        {
            if (!isch2)
            {
                if (c1 > c2)
                {
                    return 1;
                }
                else if (c1 == c2)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }
        }
        else
        {
            if (!isch2)
            {
                return 1;
            }
            if (c1 > c2)
            {
                return 1;
            }
            else if (c1 == c2)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }

    #region 获取汉字的首拼音

    /// <summary> 
    /// 获取汉字的首拼音 
    /// </summary>
    public static string UtilIndexCode(string str, ref bool isch)
    {
        // Starts null; concatenating onto null yields just the appended text, and an empty input
        // returns null with isch left unchanged.
        string strResult = null;
        for (int i = 0; i < str.Length; i++)
        {
            bool ischtemp = false;
            strResult += GetCharSpellCode(str.Substring(i, 1), ref ischtemp);
            if (i == 0)
            {
                // Only the first character decides isch.
                isch = ischtemp;
            }
        }
        return strResult;
    }

    #region 根据单个汉字获取声母

    /// <summary> 
    /// 根据单个汉字获取声母 如果是汉字返回拼音 如果是字母返回大写 其他返回问号(?) 
    /// </summary> 
    private static string GetCharSpellCode(string CnChar, ref bool isch)
    {
        long iCnChar;
        byte[] ZW = System.Text.Encoding.Default.GetBytes(CnChar);
        //如果是字母，则直接返回
        if (ZW.Length == 1)
        {
            isch = false;
            return CnChar.ToUpper();
        }
        else
        {
            isch = true;
        }
        // get the array of byte from the single char
        int i1 = (short)(ZW[0]);
        int i2 = (short)(ZW[1]);
        iCnChar = i1 * 256 + i2;
        // iCnChar match the constant
        if ((iCnChar >= 45217) && (iCnChar <= 45252))
        {
            return "A";
        }

        else if ((iCnChar >= 45253) && (iCnChar <= 45760))
        {
            return "B";
        }

        else if ((iCnChar >= 45761) && (iCnChar <= 46317))
        {
            return "C";
        }

        else if ((iCnChar >= 46318) && (iCnChar <= 46825))
        {
            return "D";
        }

        else if ((iCnChar >= 46826) && (iCnChar <= 47009))
        {
            return "E";
        }

        else if ((iCnChar >= 47010) && (iCnChar <= 47296))
        {
            return "F";
        }

        else if ((iCnChar >= 47297) && (iCnChar <= 47613))
        {
            return "G";
        }

        else if ((iCnChar >= 47614) && (iCnChar <= 48118))
        {
            return "H";
        }

        else if ((iCnChar >= 48119) && (iCnChar <= 49061))
        {
            return "J";
        }

        else if ((iCnChar >= 49062) && (iCnChar <= 49323))
        {
            return "K";
        }

        else if ((iCnChar >= 49324) && (iCnChar <= 49895))
        {
            return "L";
        }

        else if ((iCnChar >= 49896) && (iCnChar <= 50370))
        {
            return "M";
        }

        else if ((iCnChar >= 50371) && (iCnChar <= 50613))
        {
            return "N";
        }

        else if ((iCnChar >= 50614) && (iCnChar <= 50621))
        {
            return "O";
        }

        else if ((iCnChar >= 50622) && (iCnChar <= 50905))
        {
            return "P";
        }

        else if ((iCnChar >= 50906) && (iCnChar <= 51386))
        {
            return "Q";
        }

        else if ((iCnChar >= 51387) && (iCnChar <= 51445))
        {
            return "R";
        }

        else if ((iCnChar >= 51446) && (iCnChar <= 52217))
        {
            return "S";
        }

        else if ((iCnChar >= 52218) && (iCnChar <= 52697))
        {
            return "T";
        }

        else if ((iCnChar >= 52698) && (iCnChar <= 52979))
        {
            return "W";
        }

        else if ((iCnChar >= 52980) && (iCnChar <= 53688))
        {
            return "X";
        }

        else if ((iCnChar >= 53689) && (iCnChar <= 54480))
        {
            return "Y";
        }

        else if ((iCnChar >= 54481) && (iCnChar <= 55289))
        {
            return "Z";
        }
        else
            return ("?");
    }
    #endregion 

    #endregion

}

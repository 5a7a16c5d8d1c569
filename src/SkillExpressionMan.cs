/*
 * Evaluates numeric formulas stored by id, using a recursive-descent parser that reads one shared
 * cursor. GetNumByID looks up the text and stores it, the cursor and the caller's named values in
 * fields. It then calls ReadSum, which calls ReadProduct, which calls ReadFactor, so * and / bind
 * tighter than + and -. Brackets call back into ReadSum. Each call resets the cursor before
 * reading, and any parse failure yields 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The skill expressions: formulas by id (Data/skill_expression, "id&lt;tab&gt;formula" a line)
/// of numbers, + - * /, brackets and named values given by the caller.
/// </summary>
public class SkillExpressionMan
{
    private const string EXPRESSION_PATH = "Data/skill_expression";

    /// <summary>
    /// Created and loaded on the first use of Instance; later calls reuse the loaded table.
    /// </summary>
    private static SkillExpressionMan s_Instance = null;

    private UEStrMap mExpressions = new UEStrMap();

    // the formula being read, and where
    private string mText;
    /// <summary>
    /// Index of the next unread character in mText; each Read method moves it past what it
    /// consumed.
    /// </summary>
    private int mPos;
    /// <summary>
    /// Values for the names in the formula; may be null, in which case every name reads as 0.
    /// </summary>
    private Dictionary<string, float> mValues;

    public static SkillExpressionMan Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new SkillExpressionMan();
                s_Instance.mExpressions.Load(EXPRESSION_PATH);
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// The value of formula id; 0 when there is none or it can't be read.
    /// </summary>
    public float GetNumByID(int id, Dictionary<string, float> values)
    {
        string text = mExpressions.GetString(id.ToString());
        if (string.IsNullOrEmpty(text))
        {
            return 0f;
        }
        // These fields are overwritten on every call, so the Read methods only ever see the
        // formula of the current call.
        mText = text;
        mPos = 0;
        mValues = values;
        try
        {
            // Parse errors such as "3+" or "(2" throw FormatException, and a malformed number like
            // "1.2.3" also ends here through float.Parse; all of them yield 0 after logging.
            return ReadSum();
        }
        catch (FormatException e)
        {
            BelraVex.UELogMan.LogError("skill expression " + id + ": " + e.Message, BelraVex.LoggerFile.LF_DEFAULT);
            return 0f;
        }
    }

    private float ReadSum()
    {
        float value = ReadProduct();
        // Terms are combined left to right, so "8-3-2" is (8-3)-2 = 3; SkipSpace returning false
        // ends the loop at the end of the text.
        while (SkipSpace() && (Peek() == '+' || Peek() == '-'))
        {
            char op = mText[mPos++];
            float rhs = ReadProduct();
            value = op == '+' ? value + rhs : value - rhs;
        }
        return value;
    }

    private float ReadProduct()
    {
        float value = ReadFactor();
        while (SkipSpace() && (Peek() == '*' || Peek() == '/'))
        {
            char op = mText[mPos++];
            float rhs = ReadFactor();
            // Dividing by zero gives 0 instead of infinity, so "5/0" is 0 and "5/0+1" is 1.
            value = op == '*' ? value * rhs : (rhs != 0f ? value / rhs : 0f);
        }
        return value;
    }

    private float ReadFactor()
    {
        SkipSpace();
        // Unary minus recurses, so "--2" is 2, and "-a*b" negates only a before the multiply.
        if (Peek() == '-')
        {
            mPos++;
            return -ReadFactor();
        }
        if (Peek() == '(')
        {
            mPos++;
            float value = ReadSum();
            SkipSpace();
            if (Peek() != ')')
            {
                throw new FormatException("')' expected at " + mPos);
            }
            mPos++;
            return value;
        }
        int start = mPos;
        // A number is a run of digits and dots parsed with the invariant culture, so "2.5" reads
        // the same on every locale.
        if (char.IsDigit(Peek()) || Peek() == '.')
        {
            while (mPos < mText.Length && (char.IsDigit(mText[mPos]) || mText[mPos] == '.'))
            {
                mPos++;
            }
            return float.Parse(mText.Substring(start, mPos - start), CultureInfo.InvariantCulture);
        }
        // Otherwise a name of letters, digits and underscores is read; at the end of the text Peek
        // gives '\0', which matches nothing, so "3*" fails here.
        while (mPos < mText.Length && (char.IsLetterOrDigit(mText[mPos]) || mText[mPos] == '_'))
        {
            mPos++;
        }
        if (mPos == start)
        {
            throw new FormatException("value expected at " + mPos);
        }
        float named = 0f;
        if (mValues != null)
        {
            // A name missing from mValues leaves named at 0.
            mValues.TryGetValue(mText.Substring(start, mPos - start), out named);
        }
        return named;
    }

    // false at the end of the formula
    private bool SkipSpace()
    {
        while (mPos < mText.Length && char.IsWhiteSpace(mText[mPos]))
        {
            mPos++;
        }
        return mPos < mText.Length;
    }

    private char Peek()
    {
        // The '\0' sentinel lets callers test characters without checking the length first.
        return mPos < mText.Length ? mText[mPos] : '\0';
    }
}

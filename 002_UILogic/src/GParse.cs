/*
 * Expands placeholder tokens in text in three fixed passes. First @...@ value tokens become
 * numbers, then the first #...# span is evaluated as integer arithmetic, then %...% tokens become
 * text. Because of that order, numbers produced by @ tokens can feed the arithmetic span, while
 * text from % tokens is never evaluated. Each token pass finds the first delimiter pair, splits an
 * optional key=value inside it into two integers, replaces every identical copy of the token and
 * rescans from the start. Arithmetic resolves parentheses recursively, then * and / left to right,
 * then + and - left to right.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class GParse
{
    #region Parse
    public static string Parsing(string text)
    {
        string resultText = ParseValueString(text);
        resultText        = ParseMathString(resultText);
        return ParseString(resultText);
    }
    #endregion

    #region ParseString
    private static string ParseString(string text, int firstIndex = -1, int secondIndex = -1)
    {
        // With the default arguments secondIndex is -1, so the search starts at index 0. The
        // recursive call also uses the defaults, so each round rescans from the start.
        if (secondIndex > text.Length) return text;

        firstIndex = text.IndexOf('%', secondIndex + 1);
        if (firstIndex == -1) return text;
  
        secondIndex = text.IndexOf('%', firstIndex + 1);
        // A lone delimiter with no partner leaves the text as it is.
        if (secondIndex == -1) return text;


        // 테이블 타입 데이터
        int equalIndex = text.IndexOf('=', firstIndex + 1, secondIndex - (firstIndex + 1));
        // Without '=', the whole inner text is the first number and the second is 0; "%2=7%"
        // splits into 2 and 7.
        int parameter1 = StringUtil.ToInt(text.Substring(firstIndex + 1,
                                          equalIndex != -1 ? equalIndex - (firstIndex + 1) : secondIndex - (firstIndex + 1)));

        int parameter2 = equalIndex != -1 ?
                         StringUtil.ToInt(text.Substring(equalIndex + 1, secondIndex - (equalIndex + 1))) : 0;

        // 값 대입
        string resultText = text.Replace(text.Substring(firstIndex, secondIndex - firstIndex + 1),
                                         GetParseText(parameter1, parameter2));

        // The Replace above swaps every identical copy of the token at once. GetParseText never
        // returns '%', so rescanning ends once no pair remains.
        return ParseString(resultText);
    }

    /// <summary>
    /// Key 1 yields a fixed name text and key 2 formats its value (2 and 7 give "ID: 7"). Any other
    /// key yields an empty string, which deletes the token.
    /// </summary>
    private static string GetParseText(int parameter1, int parameter2)
    {
        switch (parameter1)
        {
            case 1:   return "PlayerName";
            case 2:   return string.Format("ID: {0}", parameter2);
        }

        return string.Empty;
    }
    #endregion

    #region ParseMath
    // 연산처리
    private static string ComputeMath(string text, bool kind)
    {
        // Reduces one binary operation per call and recurses until none is left; kind true handles
        // * and /, kind false handles + and -. firstIndex marks the start of the left operand,
        // secondIndex the operator and splitIndex the last character of the right operand. Example
        // with kind true: "1+2*3" moves firstIndex past '+', finds '*' at 3, reduces "2*3" to 6
        // and yields "1+6", which the kind false pass turns into "7".
        int firstIndex     = 0;
        int secondIndex    = -1;
        int splitIndex     = -1;
        byte mathType      = 0;
       

        for (int i = firstIndex; i < text.Length; ++i)
        {
            // 덧셈
            if (text.Substring(i, 1).Equals("+") ||
                text.Substring(i, 1).Equals("-"))
            {
                // 곱셈 나눗셈이 아니면 합치기 중단
                if (secondIndex != -1)
                {
                    // A second operator ends the right operand, so operations chain left to right:
                    // "10-3-2" becomes "7-2", then "5".
                    splitIndex   = i - 1;
                    break;
                }
                else
                {
                    // A sign at the start of the left operand belongs to the number.
                    if (i == firstIndex) continue;

                    // 곱셈 처리
                    if (kind)
                    {
                        // In the * and / pass, a + or - only separates terms, so the left operand
                        // restarts after it.
                        firstIndex = i + 1;
                        continue;
                    }

                    // 시작 인덱스 값 설정
                    secondIndex = i;     
                    // mathType 1 means + here and * in the other pass; 2 means - or /.
                    mathType    = text.Substring(i, 1).Equals("+") ? (byte)1 : (byte)2;
                }
            }
            // 곱셈 나눗셈
            if (text.Substring(i, 1).Equals("*") ||
                text.Substring(i, 1).Equals("/"))
            {
                if (secondIndex != -1)
                {
                    splitIndex = i - 1;
                    break;
                }
                else
                {
                    // 덧셈 뺄셈 처리
                    if (kind)
                    {
                        secondIndex = i;
                        mathType    = text.Substring(i, 1).Equals("*") ? (byte)1 : (byte)2;
                    }
                    else
                    {
                        // In the + and - pass, a leftover * or / likewise restarts the left
                        // operand.
                        firstIndex = i + 1;
                    }
                }
            }
        }

        // 연산하지 않음
        if (secondIndex == -1) return text;

        if (mathType == 0) return text;
        // With no later operator, the right operand runs to the end of the text.
        if(splitIndex == -1)  splitIndex = text.Length - 1;

        // A leading sign kept by the check above stays in the left operand's text before
        // conversion.
        int parseValue_1 = StringUtil.ToInt(text.Substring(firstIndex, secondIndex - firstIndex));
        int parseValue_2 = StringUtil.ToInt(text.Substring(secondIndex + 1, splitIndex - secondIndex));
        int parseComputeValue = 0;

        if (kind)
        {
            // Integer arithmetic: 7/2 gives 3 because the fraction is truncated, and a zero
            // divisor throws DivideByZeroException.
            if (mathType == 1) parseComputeValue = parseValue_1 * parseValue_2;
            else               parseComputeValue = parseValue_1 / parseValue_2;
        }
        else
        {
            if (mathType == 1) parseComputeValue = parseValue_1 + parseValue_2;
            else               parseComputeValue = parseValue_1 - parseValue_2;
        }

        // Only this occurrence of the subexpression is replaced, so repeated operations like
        // "1+1+1" are reduced one per step.
        string resultText = text.Substring(0, firstIndex) + parseComputeValue.ToString() + text.Substring(splitIndex + 1);
        D.log(resultText);
        // Recursing on the shortened text repeats until no operator of this kind has an operand on
        // each side.
        return ComputeMath(resultText, kind);
    }

    // 수식처리
    private static string ParseMath(string text, int firstIndex = -1, int secondIndex = -1)
    {
        // 수식처리
        while (text.IndexOf('(', secondIndex + 1) != -1)
        {
            // 검색 시작 인덱스부터 연산대상 수식 찾기
            int mathFindIndex = text.IndexOf('(', secondIndex + 1);
            // The search always starts at index 0 because secondIndex is never reassigned, so each
            // loop handles the leftmost remaining '('.
            if (mathFindIndex != -1 && mathFindIndex < text.Length)
            {
                int nestingCount = 0;
                int compareIndex = -1;

                // 유효한 값찾기
                for (int i = mathFindIndex + 1; i < text.Length; ++i)
                {
                    // An inner '(' raises the depth and a ')' lowers it, so the partner is the
                    // first ')' met at depth 0; in "(1+(2*3))" it is the final character.
                    if (text.Substring(i, 1).Equals("("))  nestingCount += 1;
                    else if (text.Substring(i, 1).Equals(")"))
                    {
                        if (nestingCount == 0)
                        {
                            compareIndex = i;
                            break;
                        }
                        nestingCount -= 1;
                    }
                }
                // An unbalanced '(' returns the text as it is and skips both arithmetic passes.
                if (compareIndex == -1) return text;

                // 검색 시작 인덱스 저장
                if (secondIndex == -1 || compareIndex < secondIndex)
                {
                    // The inside is evaluated recursively, then the whole group including its
                    // parentheses is replaced by the result, so "2*(3+4)" becomes "2*7".
                    string resultText = ParseMath(text.Substring(mathFindIndex + 1, compareIndex - mathFindIndex - 1));
                    text = text.Replace(text.Substring(mathFindIndex, compareIndex - mathFindIndex + 1), resultText);
                }
            }    
        }

        // * and / are fully reduced before + and -, which gives the usual precedence.
        string multiplyText = ComputeMath(text, true);
        return ComputeMath(multiplyText, false);
    }

    private static string ParseMathString(string text, int firstIndex = -1, int secondIndex = -1)
    {
        if (secondIndex > text.Length) return text;

        firstIndex = text.IndexOf('#', secondIndex + 1);
        if (firstIndex == -1) return text;

        secondIndex = text.IndexOf('#', firstIndex + 1);
        if (secondIndex == -1) return text;

        string resultText = ParseMath(text.Substring(firstIndex + 1, secondIndex - firstIndex - 1));
        // Only the first #...# pair is evaluated, and the result is not rescanned, so a later pair
        // keeps its delimiters. Every identical copy of that first span is replaced: "#2+3# and
        // #2+3#" becomes "5 and 5".
        return text.Replace(text.Substring(firstIndex, secondIndex - firstIndex + 1), resultText);
    }

    public static int ParseMathValue(string text)
    {
        // Example: "#2*(3+4)#" gives "14", which converts to 14.
        return StringUtil.ToInt(ParseMathString(text));
    }
    #endregion

    #region ParseValue
    // 읽혀진 테이블이 matrix 테이블일 경우
    private static string ParseValueString(string text, int firstIndex = -1, int secondIndex = -1)
    {
        if (secondIndex > text.Length) return text;

        firstIndex = text.IndexOf('@', secondIndex + 1);
        if (firstIndex == -1) return text;

        secondIndex = text.IndexOf('@', firstIndex + 1);
        if (secondIndex == -1) return text;


        // 테이블 타입 데이터
        int equalIndex = text.IndexOf('=', firstIndex + 1, secondIndex - (firstIndex + 1));
        // Same token grammar as the % pass but with '@', and the replacement is always the decimal
        // text of an int.
        int parameter1 = StringUtil.ToInt(text.Substring(firstIndex + 1, equalIndex != -1 ? equalIndex - (firstIndex + 1) : secondIndex - (firstIndex + 1)));
        int parameter2 = equalIndex != -1 ? StringUtil.ToInt(text.Substring(equalIndex + 1, secondIndex - (equalIndex + 1))) : 0;
        int resultValue = GetParseValue(parameter1, parameter2);

        // 값 대입
        string resultText = text.Replace(text.Substring(firstIndex, secondIndex - firstIndex + 1), resultValue.ToString());
        return ParseValueString(resultText);
    }

    public static int GetParseValue(int parameter1, int parameter2)
    {
        switch (parameter1)
        {
            case 1:   return 1;
            case 2:   return parameter2;
        }
        
        return 0;
    }
   

    #endregion

}

/*
 * Splits a string into consecutive chunks of at most m_Section characters, in order, so each piece
 * can be logged on its own; joined back together, the pieces give the input.
 */
using System;
/// <summary>
/// debug工具類別
/// </summary>
public static class DebugTools
{
    /// <summary>
    /// 將非常長的字串切割成指定區段
    /// </summary>
    /// <param name="m_Text">執行的字串</param>
    /// <param name="m_Section">切割的長度</param>
    /// <returns>儲存切割單位的陣列</returns>
    public static string[] Debug_VeryLongString(string m_Text, int m_Section = 10000)
    {
        // The chunk count is rounded up. For example, 25000 characters with the default 10000
        // gives ceil(2.5) = 3. An empty string gives 0, and so an empty array.
        int TmpCaculation = (int)Math.Ceiling(m_Text.Length / (float)m_Section);

        if (TmpCaculation == 1)
            return new string[] { m_Text };

        string[] TmpArray = new string[TmpCaculation];
        for (int i = 0; i < TmpCaculation; i++)
        {
            // The last chunk takes the remainder, which is 5000 in that example. A zero remainder
            // means the text fills the last chunk exactly, so a full section is taken.
            if (i == TmpCaculation - 1)
            {
                int TmpLength = m_Text.Length % m_Section;
                if (TmpLength == 0)
                {
                    TmpArray[i] = m_Text.Substring(i * m_Section, m_Section);
                }
                else
                {
                    TmpArray[i] = m_Text.Substring(i * m_Section, TmpLength);
                }
                break;
            }
            else
            {
                TmpArray[i] = m_Text.Substring(i * m_Section, m_Section);
            }
        }
        return TmpArray;
    }
}

/*
 * Filters each character typed into the attached InputField through a regex and drops any
 * character that does not match.
 */
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(InputField))]
public class InputCharacterValidation : MonoBehaviour
{
	#region 欄位 -------------------------------------------------------------------------------------------------------------------
	[Header("正則表達式")]
	[SerializeField]
	string regular = @"[\s\[\]\(\)\w\u4e00-\u9fa5]+";	// 限制只能輸入：中英文、數字、底線、半形小括號

	InputField inputField = null;
	#endregion


	#region 生命週期 -------------------------------------------------------------------------------------------------------------------
	void Start()
	{
		inputField = GetComponent<InputField>();
		inputField.onValidateInput += CharacterValidation;
	}
	#endregion


	#region 本地驗證
	// 根據字元格式挑選輸入
	private char CharacterValidation(string text, int charIndex, char addedChar)
	{
		// Singleline only changes how '.' treats newlines, so both branches act the same unless
		// the pattern contains '.'.
		if (inputField.lineType == InputField.LineType.SingleLine)
		{
			if (Regex.IsMatch(addedChar.ToString(), regular, RegexOptions.Singleline) == false)
			{
				// Returning '\0' makes InputField discard the character.
				return '\0';
			}
		}
		else
		{
			if (Regex.IsMatch(addedChar.ToString(), regular) == false)
			{
				return '\0';
			}
		}
		return addedChar;
	}
	#endregion
}

/*
 * Renames the Windows top-level window through user32. It finds the window by its current title,
 * starting from Application.productName, sets the new text, then remembers that text so the next
 * call can find the window again.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace M4Editor
{
	public class ModifyWindowTitle
	{
		private static string productName;

		[DllImport("user32.dll", EntryPoint = "SetWindowText", CharSet = CharSet.Auto)]
		public static extern bool SetWindowText(IntPtr hwnd, string lpString);
		[DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Auto)]
		public static extern IntPtr FindWindow(string className, string windowName);

		public static void ReplaceName(string NewName)
		{
			if(string.IsNullOrEmpty(productName))
				productName = Application.productName;
			
			// 抓目前的Name
			IntPtr currWindowPtr = FindWindow(null, productName);

			// 更改成新的Name
			SetWindowText(currWindowPtr, NewName);

			// 紀錄目前Name
			productName = NewName;
		}
	}
}

/*
 * Edits a date and time that is stored as a string, using six RangeIntEditor children for year,
 * month, day, hour, minute and second. SetValue parses the stored string with the en-US culture
 * and fills the children. Any child change builds a DateTime and writes it back as an en-US string
 * through InputValue. The day editor's maximum follows the chosen month and year.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.StringPropertyEditor
{
    public class TimeEditor : PropertyEditor
    {
        [SerializeField]
        private RangeIntEditor[] rangeIntEditors;

        protected DateTime inputValue;
        protected DateTime InputValue
        {
            get
            {
                return inputValue;
            }
            set
            {
                inputValue = value;

                // The same culture is used here and in the TryParse in SetValue, so the written
                // string can be read back.
                CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
                DataValue = value.ToString(culture);
            }
        }

        protected override void InitOverride()
        {
            for (int i = 0; i < 6; i++)
            {
                rangeIntEditors[i].OnValueChangedEvent += OnChildValueChanged;
            }
        }

        protected override void SetValue()
        {
            // An empty or unparsable string falls back to 1 January of year 1 at midnight.
            if (!DateTime.TryParse(DataValue, CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out inputValue))
            {
                inputValue = new DateTime(1, 1, 1, 0, 0, 0);
            }
            
            // The day range is set before the day editor receives its value.
            SetInputRange(inputValue.Year, inputValue.Month);
            rangeIntEditors[0].Init(inputValue.Year.ToString());
            rangeIntEditors[1].Init(inputValue.Month.ToString());
            rangeIntEditors[2].Init(inputValue.Day.ToString());
            rangeIntEditors[3].Init(inputValue.Hour.ToString());
            rangeIntEditors[4].Init(inputValue.Minute.ToString());
            rangeIntEditors[5].Init(inputValue.Second.ToString());
            // Assigning through the property writes the value back to DataValue in the en-US
            // format.
            InputValue = inputValue;
        }

        private void OnChildValueChanged(string value)
        {
            int[] list = new int[6];
            for (int i = 0; i < 6; i++)
            {
                // int.Parse throws if a child's value is not an integer.
                list[i] = int.Parse(rangeIntEditors[i].DataValue);
            }

            SetInputRange(list[0], list[1]);
            // If the day no longer fits the month, no DateTime is built and the day editor is
            // reloaded under its new maximum. For example, day 31 stops fitting when the month
            // changes to 4.
            if (rangeIntEditors[2].max < list[2])
            {
                rangeIntEditors[2].Reload(list[2].ToString());
                return;
            }

            InputValue = new DateTime(list[0], list[1], list[2], list[3], list[4], list[5]);
        }

        /// <summary>
        /// Only months 1 to 12 change the day maximum; any other month leaves it as it was.
        /// </summary>
        private void SetInputRange(int year, int month)
        {
            switch (month)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    {
                        rangeIntEditors[2].max = 31;
                        break;
                    }
                case 4:
                case 6:
                case 9:
                case 11:
                    {
                        rangeIntEditors[2].max = 30;
                        break;
                    }
                case 2:
                    {
                        if (IsLeapYear(year))
                        {
                            rangeIntEditors[2].max = 29;
                        }
                        else
                        {
                            rangeIntEditors[2].max = 28;
                        }
                        break;
                    }
            }
        }

        private bool IsLeapYear(int year)
        {
            // For example, 2024 and 2000 count as leap years and 1900 does not. Years divisible by
            // 3200 are also treated as non-leap.
            if ((year % 4 == 0 && year % 100 != 0) || (year % 400 == 0 && year % 3200 != 0))
            {
                return true;
            }
            return false;
        }
    }
}

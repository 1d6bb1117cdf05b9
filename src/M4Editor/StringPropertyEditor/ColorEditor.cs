/*
 * Edits a color stored as the text "r,g,b,a", each channel a byte from 0 to 255. It shows the
 * color as an opaque swatch plus an alpha bar, and opens a color dialog when the button is
 * clicked. SetValue assigns the inputValue field directly when the text parses, so a valid stored
 * value is not written back. On any parse failure it stores defaultValue through InputValue. The
 * dialog's Select callback updates both the stored text and the preview.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTEditor;
using Battlehub.UIControls;

namespace M4Editor.StringPropertyEditor
{
    public class ColorEditor : PropertyEditor
    {
        [SerializeField]
        protected Color defaultValue = Color.white;
        

        protected Color inputValue = new Color();
        protected Color InputValue
        {

            set
            {
                inputValue = value;
                Color32 colors = value;
                // Converting to Color32 maps each 0–1 channel to a byte, so white is stored as
                // "255,255,255,255".
                DataValue = colors.r + "," + colors.g + "," + colors.b + "," + colors.a;
            }
            get
            {
                return inputValue;

            }
        }


        
        [SerializeField]
        protected Image mainColor;
        [SerializeField]
        protected RectTransform alpha;
        [SerializeField]
        protected Button btnSelect;
        [SerializeField]
        protected SelectColorDialog colorSelectorPrefab;
        protected SelectColorDialog colorSelector;


        protected override void InitOverride()
        {
            btnSelect.onClick.AddListener(OnSelect);
        }


        protected override void SetValue()
        {
            try
            {

                // Fewer than four parts, a part outside 0–255, non-numeric text or a null
                // DataValue all throw and land in the catch. Parts after the fourth are ignored.
                // Example: "255,0,0,128" gives red with alpha 128/255, about 0.5.
                String[] colorUnits = DataValue.Split(',');
                Color32 color = new Color32(Byte.Parse(colorUnits[0]), Byte.Parse(colorUnits[1]), Byte.Parse(colorUnits[2]), Byte.Parse(colorUnits[3]));
                inputValue = color;

            }
            catch
            {
                InputValue = defaultValue;
            }
     
            SetInputField(inputValue);


        }
        protected void SetInputField(Color value)
        {

            Color ColorNoAlpha = value;
            // The swatch is forced opaque so the color stays visible, and transparency is shown
            // separately. Alpha 0.5 scales the alpha bar to half its width.
            ColorNoAlpha.a = 1;
            mainColor.color = ColorNoAlpha;

            alpha.transform.localScale = new Vector3(value.a, 1, 1);

        }

        private void OnSelect()
        {
            // Each click instantiates a new dialog from the prefab, and colorSelector then refers
            // to the latest one, which the Select callback reads.
            colorSelector = Instantiate(colorSelectorPrefab);
            colorSelector.transform.position = Vector3.zero;
            colorSelector.SelectedColor = inputValue;
            PopupWindow.Show("Select " + labal.text, colorSelector.transform, "Select", _ =>
            {
                InputValue = colorSelector.SelectedColor;
                SetInputField(colorSelector.SelectedColor);
            }, "Cancel", _ => { }, null, null, 260);

        }

        private void OnDestroy()
        {
            btnSelect.onClick.RemoveListener(OnSelect);
        }
    }
}

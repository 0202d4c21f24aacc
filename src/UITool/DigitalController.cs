/*
 * Shows a non-negative integer with child Image components, one digit per child, by swapping each
 * child's sprite for the matching digit sprite and laying the visible children out at fixed steps.
 * Awake builds the digit sprite table from the children's starting sprites and the step from the
 * first child's width, so it must run before UpdateValue. The optional _AnOther image is offset by
 * its own width from the units digit.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace MonoEngine.UITool {
    public class DigitalController : MonoBehaviour {
        public List<Image> _Digits;
        public Image _AnOther;
        public bool _IsShowAll;
        public Vector3 _Interval;
        public Vector3 _IntervalOther;
        public List<Sprite> _DigitsSprite;
        public AlignmentType _AlignmentType;
        private int _DigitsLength;
        private int displayCount;
        private int _ExcessiveDigits;
        private int _ValueOperational;
        private int _DigitsImageCount;

        #region U3DFunc
        private void Awake()
        {
            // Children are taken in hierarchy order, so child 0 becomes the units digit, child 1
            // the tens, and so on; each child needs an Image, and at least one child is expected
            // because _Interval reads child 0.
            int ImageCount = transform.childCount;
            _Digits = new List<Image>();
            _DigitsSprite = new List<Sprite>();
            for (int i = 0; i < ImageCount; i++)
            {
                Image image = transform.GetChild(i).GetComponent<Image>();
                _Digits.Add(image);
                _DigitsSprite.Add(image.sprite);
            }
            // Reorders the sprites so index i holds one whose name contains digit i, searching
            // only from i onward and swapping in the first match. For sprites named d3, d0, d1,
            // slot 0 swaps in d0 and slot 1 swaps in d1, giving d0, d1, d3. UpdateValue indexes
            // this list by digit value, so ten such sprites are needed for every digit to show.
            for (int i = 0; i < _DigitsSprite.Count; i++)
            {
                for (int j = i; j < _DigitsSprite.Count; j++)
                {
                    if (_DigitsSprite[j].name.Contains(i.ToString("0")))
                    {
                        if (i == j)
                        {
                            break;  //已经计算位置正确
                        }
                        else//交换元素，位置调整到数字大小相对位置（索引等于对应数）
                        {
                            Sprite tempSprite;
                            tempSprite = _DigitsSprite[i];
                            _DigitsSprite[i] = _DigitsSprite[j];
                            _DigitsSprite[j] = tempSprite;
                            break;
                        }
                    }
                }
            }
            // The step is the first child's width along x only, and that one width is used for
            // every digit.
            _Interval = new Vector3(_Digits[0].rectTransform.sizeDelta.x, 0, 0);
            if (_AnOther != null)
                _IntervalOther = new Vector3(_AnOther.rectTransform.sizeDelta.x, 0, 0);
        }
        #endregion

        #region PublicFunc
        public void UpdateValue(int _Value)
        {
            // Negative values leave the current display unchanged.
            if (_Value < 0)
                return;
            _ValueOperational = _Value;
            _DigitsLength = _Value.ToString().Length;//计算位数
            _DigitsImageCount = _Digits.Count;
            for (int i = 0; i < _DigitsImageCount; i++)
            {
                // Digits are taken lowest first with % 10 and / 10: 407 has length 3 and gives 7
                // to child 0, 0 to child 1 and 4 to child 2.
                if (i < _DigitsLength)
                {
                    _ExcessiveDigits = _ValueOperational % 10;
                    _Digits[i].enabled = true;
                    _Digits[i].sprite = _DigitsSprite[_ExcessiveDigits];
                    _ValueOperational /= 10;
                }
                else
                {
                    // Children past the value's length show a leading zero when _IsShowAll is set
                    // and are disabled otherwise.
                    if (_IsShowAll)
                    {
                        _Digits[i].enabled = true;
                        _Digits[i].sprite = _DigitsSprite[0];
                    }
                    else
                    {
                        _Digits[i].enabled = false;
                    }

                }
            }
            // The layout covers only the shown children: all of them with _IsShowAll, otherwise
            // just the value's digits.
            displayCount = _IsShowAll ? _DigitsImageCount : _DigitsLength;
            switch (_AlignmentType)
            {
                #region Left
                case AlignmentType.Left:
                    // Left puts the highest shown digit at zero and each lower digit one step
                    // further along +x, so with three digits the units digit ends at 2 ×
                    // _Interval.
                    _Digits[displayCount - 1].transform.localPosition = Vector3.zero;
                    for (int i = displayCount - 1; i > 0; i--)
                        _Digits[i - 1].transform.localPosition = _Digits[i].transform.localPosition + _Interval;
                    break;
                #endregion

                #region Center
                case AlignmentType.Center:
                    // Center puts the units digit at count / 2 steps, less half a step for even
                    // counts, then walks back one step per digit: three digits give 1, 0, −1 and
                    // four give 1.5, 0.5, −0.5, −1.5 steps, centred on zero.
                    _Digits[0].transform.localPosition = _Interval * (((displayCount % 2 == 0 ? -0.5f : 0f) + (displayCount / 2)));
                    for (int i = 0; i < displayCount - 1; i++)
                        _Digits[i + 1].transform.localPosition = _Digits[i].transform.localPosition - _Interval;
                    break;
                #endregion

                #region Right
                case AlignmentType.Right:
                    // Right pins the units digit at zero and places the higher digits at negative
                    // steps.
                    _Digits[0].transform.localPosition = Vector3.zero;
                    for (int i = 0; i < displayCount - 1; i++)
                        _Digits[i + 1].transform.localPosition = _Digits[i].transform.localPosition - _Interval;
                    break;
                #endregion
            }
            if (_AnOther != null)
                _AnOther.transform.localPosition = _Digits[0].transform.localPosition + _IntervalOther;
        }
        #endregion

        #region Public member
        public enum AlignmentType
        {
            Left,
            Center,
            Right
        }
        #endregion
    }
}

/*
 * Snaps a ScrollRect to evenly spaced page positions. While no drag is active, Update eases the
 * normalized scroll position toward _targetPos. OnEndDrag chooses the page to settle on, and
 * MoveLeft/MoveRight step one page. _listPageValue holds each page's normalized position and is
 * rebuilt by ListPageValueInit from ListItem.Count and PageCount. Awake and AddScreen each add a
 * Group/ScreenPart object to ListItem and then rebuild the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MonoEngine
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectHelper : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
        public enum Direction {
            Horizontal,
            Vertical
        }
 
        float _beginPos;
        bool _isDrag;
        /// <summary>
        /// Starts with page 0, so index 0 is valid before ListPageValueInit runs.
        /// </summary>
        readonly List<float> _listPageValue = new List<float> { 0f };
        float _pageIndex;
        float _targetPos;
        ScrollRect _srect;
 
        /// <summary>
        /// Used as the Lerp factor times deltaTime. At 60 fps and 5, each frame covers about 8% of
        /// the remaining distance.
        /// </summary>
        public float Smooting = 5;
        public Direction SrectDir = Direction.Horizontal;
        public float NowIndex;
        public int PageCount = 1;
        public List<GameObject> ListItem = new List<GameObject>();
 
 
        protected virtual void Awake() {
            _srect = GetComponent<ScrollRect>();
            ListItem.Add(transform.Find("Group/ScreenPart").gameObject);
            ListPageValueInit();
        }
 
        protected virtual void Update() {
            if (!_isDrag) {
                if (SrectDir == Direction.Horizontal)
                    _srect.horizontalNormalizedPosition = Mathf.Lerp(_srect.horizontalNormalizedPosition, _targetPos, Time.deltaTime * Smooting);
                else _srect.verticalNormalizedPosition = Mathf.Lerp(_srect.verticalNormalizedPosition, _targetPos, Time.deltaTime * Smooting);
            }
        }
 
        public virtual void OnBeginDrag(PointerEventData eventData) {
            _isDrag = true;
            _beginPos = SrectDir == Direction.Horizontal ? eventData.position.x : eventData.position.y;
        }
 
        public virtual void OnEndDrag(PointerEventData eventData) {
            _isDrag = false; 
            float posValue;
            if (SrectDir == Direction.Horizontal)
                posValue = _srect.horizontalNormalizedPosition; 
            else posValue = _srect.verticalNormalizedPosition;
            int i = 0;
            // Compares the pointer position at the end of the drag with its position at the start,
            // along the scroll direction.
            bool isUp = ((SrectDir == Direction.Horizontal ? eventData.position.x : eventData.position.y) - _beginPos > 0) ? true : false;
 
            
            // Page 0 is the first candidate, and the loop replaces it only under the biased test
            // below.
            var offset = Mathf.Abs(_listPageValue[i] - posValue);
 
            
            // When the pointer moved toward positive coordinates, a page wins if it is closer than
            // twice the current best; otherwise it must be closer than half. For example, with
            // position 0.2 and pages 0, 0.5, 1, the first case picks 0.5 (0.3 < 0.4) and the
            // second keeps 0 (0.6 is not < 0.2).
            for (int j = 1; j < _listPageValue.Count; ++j) {
                
                var temp = Mathf.Abs(posValue - _listPageValue[j]);
                if (isUp) {
                    if (temp < offset * 2) {
                        i = j;
                        offset = temp;
                    }
                }
                else {
                    if (temp *2 < offset) {
                        i = j;
                        offset = temp;
                    }
                }
            }
            _targetPos = _listPageValue[i];
            NowIndex = i;
        }
 
        public void ListPageValueInit() {
            _listPageValue.Clear();
            _listPageValue.Add(0f);
            // Integer division and then minus one gives the last page index. Four items with
            // PageCount 1 give 3; six items with PageCount 2 give 2.
            _pageIndex = ListItem.Count/PageCount-1;
            if(ListItem!=null && ListItem.Count!=0) {
                for (float i = 1f; i <= _pageIndex; i++) {
                    // With a last index of 3 the pages are 0, 1/3, 2/3 and 1.
                    _listPageValue.Add(i / _pageIndex);
                }
            }
        }

      
        public virtual GameObject AddScreen() {
            // Clones the template screen and parents it with worldPositionStays false, so it keeps
            // its local layout under Group.
            GameObject temp = Instantiate(transform.Find("Group/ScreenPart").gameObject);
            temp.transform.SetParent(transform.Find("Group"),false);
            ListItem.Add(temp);
            ListPageValueInit();
            return temp;
        }
 
        public virtual void MoveLeft() {
            // Clamps between 0 and the last page index, and Convert.ToInt32 then turns the float
            // index into a list index.
            NowIndex = Mathf.Clamp(NowIndex - 1, 0, _pageIndex);
            Debug.Log(NowIndex + "," + _listPageValue[Convert.ToInt32(NowIndex)]);
            _targetPos = _listPageValue[Convert.ToInt32(NowIndex)];
        }
 
        public virtual void MoveRight() {
            NowIndex = Mathf.Clamp(NowIndex + 1, 0, _pageIndex);
            Debug.Log(NowIndex +","+ _listPageValue[Convert.ToInt32(NowIndex)]);
            _targetPos = _listPageValue[Convert.ToInt32(NowIndex)];
        }
    }
}

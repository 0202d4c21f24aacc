using EasyToucher;
using UnityEngine;
using UnityEngine.UI;

namespace MonoEngine
{

    [RequireComponent(typeof(RectTransform))]
    [ExecuteInEditMode]
    [RequireComponent(typeof(GridLayoutGroup))]
    public class ScrollAutoSelfAdaption : MonoBehaviour
    {

        private RectTransform scrollContentRectTransform;
        private GridLayoutGroup itemLayoutList;
        private RectTransform itemLayoutRectTransform;
        private float itemHeight;
        private int itemCount;
        // Use this for initialization
        void Start()
        {
            // rectTransform() is an extension method from EasyToucher.
            scrollContentRectTransform = transform.rectTransform();
            // GetComponentInChildren also searches this object, so with the required
            // GridLayoutGroup it normally returns this object's own grid.
            itemLayoutList = this.GetComponentInChildren<GridLayoutGroup>();
            itemLayoutRectTransform = this.itemLayoutList.GetComponent<RectTransform>();
            // No count yet, so the first Update sets the height for the items already there.
            itemCount = -1;
            Resetting();
        }

        // Update is called once per frame
        void Update()
        {
            // Height of one row, cell plus spacing; the content height assumes one item per row.
            itemHeight = itemLayoutList.cellSize.y + itemLayoutList.spacing.y;
            if (itemLayoutRectTransform!=null && itemCount != itemLayoutRectTransform.childCount)
            {
                // Runs on the first Update and when the child count changes; anchors are pinned to the top so that
                // growing sizeDelta extends downward.
                Resetting();
                scrollContentRectTransform.anchoredPosition = Vector2.zero;
                itemCount = itemLayoutRectTransform.childCount;
                // For example, cell 100 + spacing 10 with 5 children gives a content height of
                // 550.
                scrollContentRectTransform.sizeDelta = new Vector2(scrollContentRectTransform.sizeDelta.x, itemHeight * itemCount);
            }
        }

        private void Resetting()
        {
            scrollContentRectTransform.anchorMax =new Vector2( 0.5f, 1f);
            scrollContentRectTransform.anchorMin = new Vector2( 0.5f, 1f);
            scrollContentRectTransform.pivot = new Vector2(0.5f, 1f);
            scrollContentRectTransform.anchoredPosition = Vector2.zero;

            itemLayoutRectTransform.anchorMax = new Vector2(0.5f, 1f);
            itemLayoutRectTransform.anchorMin = new Vector2(0.5f, 1f);
            itemLayoutRectTransform.pivot = new Vector2(0.5f, 1f);
            itemLayoutRectTransform.anchoredPosition = new Vector2(itemLayoutRectTransform.anchoredPosition.x, 0);
        }
    }
}

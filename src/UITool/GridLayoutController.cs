/*
 * Lays out the active direct children of this object's RectTransform by setting each one's
 * anchoredPosition, as a single row, a single column or a grid with a fixed number of columns.
 * Each layout method first rebuilds the child list and keeps only active children, in order, along
 * with their scaled sizes. A child with an Image is measured by its own RectTransform; any other
 * child is measured by the descendant found at measureName. The lists are created in Awake, so the
 * layout methods need Awake to have run first.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

namespace MonoEngine.UITool
{
   public class GridLayoutController : MonoBehaviour
   {
      public ArrayType arrayType;
      /// <summary>
      /// Holds every direct child, active or not. It is refilled on each layout call.
      /// </summary>
      List<RectTransform> tranList;
      /// <summary>
      /// Holds the active children in sibling order. Index i matches index i of gridSizeXList,
      /// gridSizeYList or gridVecList.
      /// </summary>
      List<RectTransform> cacheTranList;
      public HorizontalArrayType horizontalArrayType;
      public VerticalArrayType verticalArrayType;
      /// <summary>
      /// Row and column layouts use this as the gap between items. RuleRowArray uses it as the cell
      /// width and height.
      /// </summary>
      public Vector2 gridDistance;
      List<float> gridSizeXList;
      List<float> gridSizeYList;
      List<Vector2> gridVecList;
      public string measureName;
      /// <summary>
      /// After a layout call, this holds the start edge plus every width plus one gap per item.
      /// </summary>
      [HideInInspector]
      public float totalLength;
      [HideInInspector]
      public float totalWide;
      /// <summary>
      /// Sets the number of items per row in RuleRowArray. Row and column come from integer
      /// division and remainder by this value.
      /// </summary>
      public int maxForRow;
      public int maxForList;

      /// <summary>
      /// The lists are allocated here rather than at their declarations. A layout call made before
      /// Awake would meet null lists.
      /// </summary>
      void Awake()
      {
         tranList = new List<RectTransform>();
         cacheTranList = new List<RectTransform>();
         gridSizeXList = new List<float>();
         gridSizeYList = new List<float>();
         gridVecList = new List<Vector2>();
      }

      void Update()
      {
         // Pressing Space re-runs the layout that arrayType selects.
         if (Input.GetKeyDown(KeyCode.Space))
         {
            if (arrayType == ArrayType.Horizontal)
               HorizontalArray();
            else if (arrayType == ArrayType.Vertical)
               VerticalArray();
            else
               RuleRowArray();
         }
      }

      public enum ArrayType
      {
         Horizontal,
         Vertical,
         RuleRow
      }

      public enum HorizontalArrayType
      {
         Left,
         Center,
         Right
      }

      public enum VerticalArrayType
      {
         Up,
         Center,
         Down
      }

      public void HorizontalArray()
      {
         tranList.Clear();
         for (int i = 0; i < transform.childCount; i++)
         {
            tranList.Add(transform.GetChild(i).GetComponent<RectTransform>());
         }

         cacheTranList.Clear();
         gridSizeXList.Clear();

         totalLength = 0;
         for (int i = 0; i < tranList.Count; i++)
         {
            if (tranList[i].gameObject.activeSelf)
            {
               cacheTranList.Add(tranList[i]);
               RectTransform cacheTrans;

               // Sets where the size comes from. Without an Image, a missing measureName child
               // makes Find return null and the size read fails.
               if (tranList[i].GetComponent<Image>() != null)
                  cacheTrans = tranList[i].GetComponent<RectTransform>();
               else
                  cacheTrans = tranList[i].Find(measureName).GetComponent<RectTransform>();

               totalLength += cacheTrans.sizeDelta.x * cacheTrans.localScale.x;
               gridSizeXList.Add(cacheTrans.sizeDelta.x * cacheTrans.localScale.x);
            }
         }

         // N items have N-1 gaps between them. With no active children, only totalLength changes,
         // because the placing loop below does not run.
         totalLength += (cacheTranList.Count - 1) * gridDistance.x;

         // Turns the total length into the left edge of the first item: 0 for Left, minus half the
         // total for Center and minus the total for Right.
         switch (horizontalArrayType)
         {
            case HorizontalArrayType.Left:
               totalLength *= 0;
               break;
            case HorizontalArrayType.Center:
               totalLength *= -0.5f;
               break;
            case HorizontalArrayType.Right:
               totalLength *= -1;
               break;


         }



         for (int i = 0; i < cacheTranList.Count; i++)
         {
            // Positions are item centres, so half the item's own width is added; e.g. widths 100
            // and 50, gap 10, Center: total 160, start -80, centres -30 and 55.
            cacheTranList[i].anchoredPosition = (new Vector2(totalLength + gridSizeXList[i] * 0.5f, 0));
            totalLength += gridSizeXList[i] + gridDistance.x;
         }
      }

      public void VerticalArray()
      {
         tranList.Clear();
         for (int i = 0; i < transform.childCount; i++)
         {
            tranList.Add(transform.GetChild(i).GetComponent<RectTransform>());
         }

         cacheTranList.Clear();
         gridSizeYList.Clear();

         totalWide = 0;
         for (int i = 0; i < tranList.Count; i++)
         {
            if (tranList[i].gameObject.activeSelf)
            {
               cacheTranList.Add(tranList[i]);
               RectTransform cacheTrans;

               if (tranList[i].GetComponent<Image>() != null)
                  cacheTrans = tranList[i].GetComponent<RectTransform>();
               else
                  cacheTrans = tranList[i].Find(measureName).GetComponent<RectTransform>();

               totalWide += cacheTrans.sizeDelta.y * cacheTrans.localScale.y;
               gridSizeYList.Add(cacheTrans.sizeDelta.y * cacheTrans.localScale.y);
            }
         }

         // Adds one gap between each pair of neighbouring items, as in the horizontal layout.
         totalWide += (cacheTranList.Count - 1) * gridDistance.y;

         // Turns the total height into a start offset that is measured downward from y = 0.
         switch (verticalArrayType)
         {
            case VerticalArrayType.Up:
               totalWide *= 0;
               break;
            case VerticalArrayType.Center:
               totalWide *= -0.5f;
               break;
            case VerticalArrayType.Down:
               totalWide *= -1;
               break;
         }

         for (int i = 0; i < cacheTranList.Count; i++)
         {
            // Negating the value makes items stack downward. For example, heights 40 and 20 with
            // gap 10 and Center give a total of 70 and a start of -35, so the centres are 15 and
            // -25.
            cacheTranList[i].anchoredPosition = (new Vector2(0, (totalWide + gridSizeYList[i] * 0.5f) * -1));
            totalWide += gridSizeYList[i] + gridDistance.y;
         }
      }

      public void RuleRowArray()
      {
         tranList.Clear();
         for (int i = 0; i < transform.childCount; i++)
         {
            tranList.Add(transform.GetChild(i).GetComponent<RectTransform>());
         }

         cacheTranList.Clear();
         gridVecList.Clear();

         for (int i = 0; i < tranList.Count; i++)
         {
            if (tranList[i].gameObject.activeSelf)
            {
               cacheTranList.Add(tranList[i]);
               RectTransform cacheTrans;

               if (tranList[i].GetComponent<Image>() != null)
                  cacheTrans = tranList[i].GetComponent<RectTransform>();
               else
                  cacheTrans = tranList[i].Find(measureName).GetComponent<RectTransform>();

               gridVecList.Add(new Vector2(
                  cacheTrans.sizeDelta.x * cacheTrans.localScale.x,
                  cacheTrans.sizeDelta.y * cacheTrans.localScale.y));
            }
         }

         // Carries the current column offset in x and the row offset in y.
         var cacheVec = Vector2.zero;

         for (int i = 0; i < cacheTranList.Count; i++)
         {
            // Starts a new row every maxForRow items. With maxForRow 3, item 3 resets x to 0 and
            // sets y to 1 × gridDistance.y.
            if (i % maxForRow == 0)
               cacheVec = new Vector2(0, i / maxForRow * (gridDistance.y));

            // Places each item at the centre of its cell; the measured sizes in gridVecList are
            // not used here. With gridDistance (100, 50) and maxForRow 3, item 4 lands at (150,
            // -75).
            cacheTranList[i].anchoredPosition = (new Vector2(gridDistance.x * 0.5f + cacheVec.x, gridDistance.y * 0.5f * -1 - cacheVec.y));
            cacheVec += new Vector2(gridDistance.x, 0);
         }
      }
   }
}

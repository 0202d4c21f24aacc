/*
 * Checks the layout helpers by comparing the coordinates and sizes that children and objects end
 * up with. It covers GridLayoutController rows, columns and fixed-width rows, and
 * DigitalController digit display and alignment. It also covers content sizing by
 * ScrollAutoSelfAdaption, screen-ratio sizing by UGUIFullScreen, field-of-view widening by
 * CameraScale, and shader reassignment by EngineTool. The expected numbers come from the sizes and
 * spacing set up here, so changing a setup value means re-deriving them.
 */
using System.Collections.Generic;
using MonoEngine;
using MonoEngine.UITool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MonoEngine.Tests
{
    public class LayoutTests
    {
        public LayoutTests() { Host.Clear(); }

        // Children: an Image 100 wide and high, one measured by its child "size" (25 at scale 2),
        // and an inactive Image.
        GridLayoutController MakeGrid()
        {
            GridLayoutController grid = new GameObject("grid", typeof(RectTransform)).AddComponent<GridLayoutController>();
            Scene.Child(grid.transform, "a", typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            RectTransform size = Scene.Child(Scene.Child(grid.transform, "b", typeof(RectTransform)).transform, "size", typeof(RectTransform)).GetComponent<RectTransform>();
            size.sizeDelta = new Vector2(25, 25);
            size.localScale = Vector3.one * 2;
            Scene.Child(grid.transform, "c", typeof(Image)).SetActive(false);
            grid.measureName = "size";
            grid.gridDistance = new Vector2(10, 10);
            return grid;
        }

        /// <summary>
        /// These read a child's anchored position, the coordinate the grid layouts write.
        /// </summary>
        static float X(GridLayoutController grid, int i) { return ((RectTransform)grid.transform.GetChild(i)).anchoredPosition.x; }
        static float Y(GridLayoutController grid, int i) { return ((RectTransform)grid.transform.GetChild(i)).anchoredPosition.y; }

        [Fact]
        public void GridLayoutCentresARow()
        {
            GridLayoutController grid = MakeGrid();
            grid.horizontalArrayType = GridLayoutController.HorizontalArrayType.Center;
            // Widths 100 and 50 (25 at scale 2) plus the 10 gap make 160, starting at -80. Child a
            // is centred at -80 + 50 = -30 and b at -80 + 100 + 10 + 25 = 55, while the inactive
            // child stays at 0.
            grid.HorizontalArray();
            Assert.Equal(new[] { -30f, 55f, 0f }, new[] { X(grid, 0), X(grid, 1), X(grid, 2) });
        }

        [Fact]
        public void GridLayoutAlignsRowsColumnsAndRuleRows()
        {
            GridLayoutController grid = MakeGrid();
            grid.horizontalArrayType = GridLayoutController.HorizontalArrayType.Left;
            grid.HorizontalArray();
            // Left starts at 0: a at 50, b at 100 + 10 + 25 = 135. Right mirrors this from 0: b at
            // -25 and a at -25 - 25 - 10 - 50 = -110.
            Assert.Equal(new[] { 50f, 135f }, new[] { X(grid, 0), X(grid, 1) });
            grid.horizontalArrayType = GridLayoutController.HorizontalArrayType.Right;
            grid.HorizontalArray();
            Assert.Equal(new[] { -110f, -25f }, new[] { X(grid, 0), X(grid, 1) });

            grid.verticalArrayType = GridLayoutController.VerticalArrayType.Up;
            grid.VerticalArray();
            // Up and Down use the same sums on y, with Up running downward from 0 and Down running
            // upward.
            Assert.Equal(new[] { -50f, -135f }, new[] { Y(grid, 0), Y(grid, 1) });
            grid.verticalArrayType = GridLayoutController.VerticalArrayType.Down;
            grid.VerticalArray();
            Assert.Equal(new[] { 110f, 25f }, new[] { Y(grid, 0), Y(grid, 1) });

            grid.transform.GetChild(2).gameObject.SetActive(true);
            grid.maxForRow = 2;
            grid.gridDistance = new Vector2(100, 60);
            // With the third child active and two per row, gridDistance acts as the cell step:
            // column c sits at x = 100c + 50 and row r at y = -(60r + 30).
            grid.RuleRowArray();
            Assert.Equal(new Vector2(50, -30), ((RectTransform)grid.transform.GetChild(0)).anchoredPosition);
            Assert.Equal(new Vector2(150, -30), ((RectTransform)grid.transform.GetChild(1)).anchoredPosition);
            Assert.Equal(new Vector2(50, -90), ((RectTransform)grid.transform.GetChild(2)).anchoredPosition);
        }

        [Fact]
        public void GridLayoutSpaceRunsTheLayoutThatArrayTypeSelects()
        {
            GridLayoutController grid = MakeGrid();
            grid.arrayType = GridLayoutController.ArrayType.Horizontal;
            // Space, pressed for one frame, runs the layout that arrayType selects. The result
            // matches Left, so Left is the alignment used when none is set.
            Host.SetInput(0, KeyCode.Space);
            Host.Frame();
            Assert.Equal(new[] { 50f, 135f }, new[] { X(grid, 0), X(grid, 1) });

            grid.arrayType = GridLayoutController.ArrayType.RuleRow;
            grid.maxForRow = 1;
            // Without a fresh Space press the frame changes nothing, so child 1 keeps its old x.
            Host.Frame();
            Assert.Equal(135f, X(grid, 1));
            Host.SetInput(0, KeyCode.Space);
            Host.Frame();
            // With one per row and gridDistance 10, child 1 goes to column 0, row 1: x = 5 and y =
            // -(10 + 5) = -15.
            Assert.Equal(new Vector2(5, -15), ((RectTransform)grid.transform.GetChild(1)).anchoredPosition);
        }

        /// <summary>
        /// Makes ten 20 by 30 digit images named num_0 to num_9 in shuffled order. The root stays
        /// inactive until the controller and _AnOther are set, so the controller's activation runs
        /// with both in place.
        /// </summary>
        DigitalController MakeDigits(Image other)
        {
            GameObject root = new GameObject("digits");
            root.SetActive(false);
            foreach (int digit in new[] { 3, 7, 0, 9, 1, 5, 8, 2, 6, 4 })
            {
                Image image = Scene.Child(root.transform, "d", typeof(Image)).GetComponent<Image>();
                image.sprite = new Sprite { name = "num_" + digit };
                image.rectTransform.sizeDelta = new Vector2(20, 30);
            }
            DigitalController digits = root.AddComponent<DigitalController>();
            digits._AnOther = other;
            root.SetActive(true);
            return digits;
        }

        static string Shown(DigitalController digits)
        {
            string shown = "";
            // Reads the digits in _Digits order, giving the text after the num_ prefix, or - when
            // the image is hidden.
            foreach (Image image in digits._Digits) shown += image.enabled ? image.sprite.name.Substring(4) : "-";
            return shown;
        }

        [Fact]
        public void DigitalControllerShowsAValueOnesFirst()
        {
            DigitalController digits = MakeDigits(null);
            digits._AlignmentType = DigitalController.AlignmentType.Right;
            digits.UpdateValue(507);
            // 507 is shown ones first: _Digits[0] holds 7, then 0, then 5, with the other seven
            // hidden. So the digits are ordered by place, whatever the order of the children.
            Assert.Equal("705-------", Shown(digits));
            // Right alignment keeps the ones digit at 0 and steps left by the 20 width, which puts
            // hundreds at -40.
            Assert.Equal(new Vector3(-40, 0, 0), digits._Digits[2].transform.localPosition);
        }

        [Fact]
        public void DigitalControllerAlignsAndShowsAll()
        {
            Image other = new GameObject("unit", typeof(Image)).GetComponent<Image>();
            other.rectTransform.sizeDelta = new Vector2(12, 30);
            DigitalController digits = MakeDigits(other);
            digits._AlignmentType = DigitalController.AlignmentType.Center;
            digits.UpdateValue(507);
            // Centred, the three 20-wide digits sit at 20, 0 and -20, and the unit image sits at
            // 32, beside the ones digit.
            Assert.Equal(new[] { 20f, 0f, -20f }, new[] { digits._Digits[0].transform.localPosition.x, digits._Digits[1].transform.localPosition.x, digits._Digits[2].transform.localPosition.x });
            Assert.Equal(32f, other.transform.localPosition.x);

            digits._AlignmentType = DigitalController.AlignmentType.Left;
            digits.UpdateValue(507);
            // Left alignment puts the hundreds digit at 0 and the ones digit at 40.
            Assert.Equal(new[] { 40f, 20f, 0f }, new[] { digits._Digits[0].transform.localPosition.x, digits._Digits[1].transform.localPosition.x, digits._Digits[2].transform.localPosition.x });

            digits._IsShowAll = true;
            // A negative value leaves the previous display unchanged.
            digits.UpdateValue(-3);
            Assert.Equal("705-------", Shown(digits));
            digits.UpdateValue(42);
            // With _IsShowAll, 42 shows all ten places and fills the unused ones with 0.
            Assert.Equal("2400000000", Shown(digits));
        }

        [Fact]
        public void ScrollAutoSelfAdaptionPinsToTheTopAndFollowsTheItemCount()
        {
            GameObject content = new GameObject("content", typeof(RectTransform));
            for (int i = 0; i < 5; i++) Scene.Child(content.transform, "item", typeof(RectTransform));
            // Adding the component also brings a GridLayoutGroup, which the test then configures.
            content.AddComponent<ScrollAutoSelfAdaption>();
            GridLayoutGroup grid = content.GetComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(100, 100);
            grid.spacing = new Vector2(0, 10);
            RectTransform rect = content.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(300, 0);
            // After a frame the content is anchored and pivoted at top-centre. Its height is count
            // × (cell + spacing) = 5 × 110 = 550.
            Host.Frame();
            Assert.Equal(new Vector2(0.5f, 1), rect.anchorMin);
            Assert.Equal(new Vector2(0.5f, 1), rect.pivot);
            Assert.Equal(550, rect.sizeDelta.y);

            Scene.Child(content.transform, "item", typeof(RectTransform));
            Host.Frame();
            // A sixth item grows the height to 6 × 110 = 660, while the width stays 300.
            Assert.Equal(new Vector2(300, 660), rect.sizeDelta);
        }

        [Fact]
        public void UGUIFullScreenSizesToTheScreenRatio()
        {
            // On a 2340 by 1080 screen the height is 720 and the width keeps the ratio: 720 × 2340
            // / 1080 = 1560. An object without a RectTransform is left without one.
            Host.SetScreen(2340, 1080);
            GameObject wide = new GameObject("wide", typeof(RectTransform), typeof(UGUIFullScreen));
            GameObject plain = new GameObject("plain", typeof(UGUIFullScreen));
            Host.Frame();
            Assert.Equal(new Vector2(1560, 720), wide.GetComponent<RectTransform>().sizeDelta);
            Assert.Null(plain.GetComponent<RectTransform>());

            Host.SetScreen(1280, 1024);
            GameObject tall = new GameObject("tall", typeof(RectTransform), typeof(UGUIFullScreen));
            Host.Frame();
            // On the narrower 1280 by 1024 screen the width is 1280 and the height follows the
            // ratio: 1280 × 1024 / 1280 = 1024.
            Assert.Equal(new Vector2(1280, 1024), tall.GetComponent<RectTransform>().sizeDelta);
        }

        [Fact]
        public void CameraScaleWidensTheViewOnNarrowScreens()
        {
            Host.SetScreen(1280, 960);
            Camera narrow = new GameObject("narrow", typeof(Camera), typeof(CameraScale)).GetComponent<Camera>();
            Host.Frame();
            // A 4:3 screen widens the view to 80. Sending Start again keeps it at 80, so the
            // widening is not applied twice.
            Assert.Equal(80, narrow.fieldOfView, 3);
            Host.SendMessage(narrow.gameObject, "Start");
            Assert.Equal(80, narrow.fieldOfView, 3);

            Host.SetScreen(1920, 1080);
            Camera wide = new GameObject("wide", typeof(Camera), typeof(CameraScale)).GetComponent<Camera>();
            Host.Frame();
            // On a 16:9 screen the view stays at 60.
            Assert.Equal(60, wide.fieldOfView);
        }

        [Fact]
        public void EngineToolResetsShaders()
        {
            Shader spine = Host.AddShader("Spine/Skeleton");
            Shader other = Host.AddShader("Other");
            MeshRenderer mesh = new GameObject("mesh").AddComponent<MeshRenderer>();
            mesh.sharedMaterials = new[] { new Material(null), new Material(other) };
            // ResetShader on a GameObject gives every material the Spine/Skeleton shader,
            // including the material created with no shader.
            EngineTool.ResetShader(mesh.gameObject);
            Assert.All(mesh.sharedMaterials, m => Assert.Same(spine, m.shader));

            // The name form looks the shader up by name. A name with no match leaves every
            // material with a null shader.
            EngineTool.ResetShader(mesh.sharedMaterials, "Other");
            Assert.All(mesh.sharedMaterials, m => Assert.Same(other, m.shader));
            EngineTool.ResetShader(mesh.sharedMaterials, "Missing");
            Assert.All(mesh.sharedMaterials, m => Assert.Null(m.shader));
        }
    }
}
